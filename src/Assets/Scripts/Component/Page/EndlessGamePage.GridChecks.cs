using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        private List<BubbleKind> CountBoardBubbles(int num)
        {
            List<BubbleKind> list1 = new List<BubbleKind>();
            var height = 400;
            if (num == -1)
            {
                height = 325;
            }
            else if (num == -2)
            {
                height = 525;
            }
            for (var i = 0; i < GRID_Y_SIZE; i++)
            {
                for (var j = 0; j < GRID_X_SIZE; j++)
                {
                    var gameObject = ExsitBubble[i][j];
                    if (gameObject != null)
                    {
                        var bubbleEle = gameObject.GetComponent<BubbleEle>();
                        if(bubbleEle.transform.localPosition.y + gameObjContainer.transform.localPosition.y > height)
                        {
                            continue;
                        }
                        if (gameObject.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect
                            || gameObject.GetComponent<BubbleEle>().kind == BubbleKind.Bomb
                            || gameObject.GetComponent<BubbleEle>().kind == BubbleKind.Money
                            || gameObject.GetComponent<BubbleEle>().kind == BubbleKind.Air
                            || gameObject.GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                        {
                            continue;
                        }
                        if (!list1.Contains(gameObject.GetComponent<BubbleEle>().kind))
                        {
                            list1.Add(gameObject.GetComponent<BubbleEle>().kind);
                        }
                    }
                }
            }
            return list1;
        }

        private BubbleKind GetBubbleKind()
        {
            List<BubbleKind> CountNum = CountBoardBubbles(-1);
            if(CountNum.Count != 0)
            {
                return CountNum[UnityEngine.Random.Range(0, CountNum.Count)];
            }
            CountNum = CountBoardBubbles(-2);
            if (CountNum.Count != 0)
            {
                return CountNum[UnityEngine.Random.Range(0, CountNum.Count)];
            }
            return BubbleKind.Null;
        }

        public List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite)
        {
            var bobbleSprite = ExsitBubble[ABobbleSprite.GetComponent<BubbleEle>().newGridX][ABobbleSprite.GetComponent < BubbleEle>().gridY];
            var gameObjectList = new List<GameObject>();
            for (var i = 0; i < GRID_Y_SIZE; ++i)
            {
                for (var j = 0; j < GRID_X_SIZE; ++j)
                {
                    bobbleSprite = ExsitBubble[i][j];
                    if (bobbleSprite != null)
                    {
                        bobbleSprite.GetComponent<BubbleEle>().destroyChecked = false;
                        if (i == ABobbleSprite.GetComponent<BubbleEle>().newGridX && j == ABobbleSprite.GetComponent<BubbleEle>().gridY)
                        {
                            bobbleSprite.GetComponent<BubbleEle>().destroyChecked = true;
                            gameObjectList.Add(bobbleSprite);
                        }
                    }
                }
            }
            GetSameKindNeighbors(gameObjectList, ABobbleSprite.GetComponent<BubbleEle>().newGridX, ABobbleSprite.GetComponent<BubbleEle>().gridY, ABobbleSprite.GetComponent<BubbleEle>().kind, 0);
            return gameObjectList;
        }

        private List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite, BubbleKind kind)
        {
            var bobbleSprite = ExsitBubble[ABobbleSprite.GetComponent<BubbleEle>().newGridX][ABobbleSprite.GetComponent<BubbleEle>().gridY];
            var gameObjectList = new List<GameObject>();
            for (var i = 0; i < GRID_Y_SIZE; ++i)
            {
                for (var j = 0; j < GRID_X_SIZE; ++j)
                {
                    bobbleSprite = ExsitBubble[i][j];
                    if (bobbleSprite != null)
                    {
                        bobbleSprite.GetComponent<BubbleEle>().destroyChecked = false;
                        if (i == ABobbleSprite.GetComponent<BubbleEle>().newGridX && j == ABobbleSprite.GetComponent<BubbleEle>().gridY)
                        {
                            bobbleSprite.GetComponent<BubbleEle>().destroyChecked = true;
                            gameObjectList.Add(bobbleSprite);
                        }
                    }
                }
            }
            GetSameKindNeighbors(gameObjectList, ABobbleSprite.GetComponent<BubbleEle>().newGridX, ABobbleSprite.GetComponent<BubbleEle>().gridY, kind, 0);
            return gameObjectList;
        }

        public void GetSameKindNeighbors(List<GameObject> SameKindNeighbors, int newGridX, int gridY, BubbleKind Kind, int OrderIndex)
        {
            var num = OrderIndex;
            var Neighbors = GetNeighbors(newGridX, gridY);
            for (var i = 0; i < Neighbors.Count; ++i)
            {
                var gameObject = Neighbors[i];
                if (gameObject != null && !gameObject.GetComponent<BubbleEle>().destroyChecked)
                {
                    gameObject.GetComponent<BubbleEle>().destroyChecked = true;
                    if (gameObject.GetComponent<BubbleEle>().kind == Kind)
                    {
                        gameObject.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(gameObject);
                        var newGridX1 = (short)gameObject.GetComponent<BubbleEle>().newGridX;
                        var gridY1 = (short)gameObject.GetComponent<BubbleEle>().gridY;
                        ++OrderIndex;
                        GetSameKindNeighbors(SameKindNeighbors, newGridX1, gridY1, gameObject.GetComponent<BubbleEle>().kind, OrderIndex);
                    }
                    else if(gameObject.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                    {
                        gameObject.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(gameObject);
                        var newGridX1 = (short)gameObject.GetComponent<BubbleEle>().newGridX;
                        var gridY1 = (short)gameObject.GetComponent<BubbleEle>().gridY;
                        num++;
                        GetSameKindNeighbors(SameKindNeighbors, newGridX1, gridY1, Kind, num);
                    }
                }
            }
        }

        private List<GameObject> GetNeighbors(int newGridX, int gridY)
        {
            var gameObjectList = new List<GameObject>();
            if (newGridX % 2 == 0)
            {
                if (gridY > 0)
                {
                    if (ExsitBubble[newGridX][gridY - 1] != null)
                    {
                        gameObjectList.Add(ExsitBubble[newGridX][gridY - 1]);
                    }
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY - 1] != null)
                    {
                        gameObjectList.Add(ExsitBubble[newGridX - 1][gridY - 1]);
                    }
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY - 1] != null)
                    {
                        gameObjectList.Add(ExsitBubble[newGridX + 1][gridY - 1]);
                    }
                }
                if (gridY < GRID_X_SIZE - 1)
                {
                    if (ExsitBubble[newGridX][gridY + 1] != null)
                    {
                        gameObjectList.Add(ExsitBubble[newGridX][gridY + 1]);
                    }
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY] != null)
                    {
                        gameObjectList.Add(ExsitBubble[newGridX - 1][gridY]);
                    }
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY] != null)
                    {
                        gameObjectList.Add(ExsitBubble[newGridX + 1][gridY]);
                    }
                }
            }
            else
            {
                if (gridY > 0 && ExsitBubble[newGridX][gridY - 1] != null)
                {
                    gameObjectList.Add(ExsitBubble[newGridX][gridY - 1]);
                }
                if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY] != null)
                {
                    gameObjectList.Add(ExsitBubble[newGridX + 1][gridY]);
                }
                if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY] != null)
                {
                    gameObjectList.Add(ExsitBubble[newGridX - 1][gridY]);
                }
                if (gridY < GRID_X_SIZE - 1)
                {
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY + 1] != null)
                    {
                        gameObjectList.Add(ExsitBubble[newGridX - 1][gridY + 1]);
                    }
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY + 1] != null)
                    {
                        gameObjectList.Add(ExsitBubble[newGridX + 1][gridY + 1]);
                    }
                }
                if (gridY < GRID_X_SIZE - 2 && ExsitBubble[newGridX][gridY + 1] != null)
                {
                    gameObjectList.Add(ExsitBubble[newGridX][gridY + 1]);
                }
            }
            return gameObjectList;
        }

        private Vector2[] getNearPos(Vector2 bubblePos)
        {
            var vectorArray = new Vector2[6];
            vectorArray[0] = new Vector2((float)(bubblePos.x - (double)(Radius * 2f) * Math.Cos(1.0471975511965976)), (float)(bubblePos.y + (double)(Radius * 2f) * Math.Sin(1.0471975511965976)));
            vectorArray[1] = new Vector2((float)(bubblePos.x + (double)(Radius * 2f) * Math.Cos(1.0471975511965976)), (float)(bubblePos.y + (double)(Radius * 2f) * Math.Sin(1.0471975511965976)));
            vectorArray[2] = new Vector2(bubblePos.x - Radius * 2f, bubblePos.y);
            vectorArray[3] = new Vector2(bubblePos.x + Radius * 2f, bubblePos.y);
            vectorArray[4] = new Vector2((float)(bubblePos.x - (double)(Radius * 2f) * Math.Cos(1.0471975511965976)), (float)(bubblePos.y - (double)(Radius * 2f) * Math.Sin(1.0471975511965976)));
            vectorArray[5] = new Vector2((float)(bubblePos.x + (double)(Radius * 2f) * Math.Cos(1.0471975511965976)), (float)(bubblePos.y - (double)(Radius * 2f) * Math.Sin(1.0471975511965976)));
            return vectorArray;
        }

        private int Correctionbits(BubbleEle shootBubble, BubbleEle collBubble)
        {
            var singleArray = new float[6];
            var vector2Array = getNearPos(collBubble.transform.localPosition);
            for (var index = 0; index < singleArray.Length; ++index)
            {
                singleArray[index] = Vector2.Distance(shootBubble.transform.localPosition, vector2Array[index]);
            }
            var index1 = -1;
            float num1 = 0.0f;
            for (var index2 = 0; index2 < singleArray.Length; ++index2)
            {
                if (index2 == 0)
                {
                    index1 = 0;
                    num1 = singleArray[0];
                }
                else if (singleArray[index2] < (double)num1)
                {
                    num1 = singleArray[index2];
                    index1 = index2;
                }
            }
            if (index1 == 0)
            {
                if (collBubble.gridY == 0)
                {
                    index1 = collBubble.newGridX % 2 == 0 ? 5 : 4;
                }
            }
            else if (index1 == 1)
            {
                if (collBubble.gridY == 9)
                {
                    index1 = 4;
                }
                else if (collBubble.gridY == 8)
                {
                    index1 = 5;
                }
            }
            return index1;
        }

        private List<GameObject> CheckFallBobble()
        {
            var gameObjectList = new List<GameObject>();
            for (var i = 0; i < GRID_Y_SIZE; i++)
            {
                for (var j = 0; j < GRID_X_SIZE; j++)
                {
                    var bobbleSprite = ExsitBubble[i][j];
                    if (bobbleSprite != null)
                    {
                        bobbleSprite.GetComponent<BubbleEle>().fallChecked = false;
                    }
                }
            }
            for (var i = 0; i < GRID_X_SIZE; ++i)
            {
                if (ExsitBubble[0][i] != null)
                {
                    ExsitBubble[0][i].GetComponent<BubbleEle>().fallChecked = true;
                    FallCheck(0, i);
                }
            }
            for (var i = 0; i < GRID_Y_SIZE; i++)
            {
                for (var j = 0; j < GRID_X_SIZE; j++)
                {
                    var bobbleSprite = ExsitBubble[i][j];
                    if (bobbleSprite != null && !bobbleSprite.GetComponent<BubbleEle>().fallChecked)
                    {
                        gameObjectList.Add(bobbleSprite);
                    }
                }
            }
            return gameObjectList;
        }

        private void FallCheck(int newGridX, int gridY)
        {
            var Neighbors = GetNeighbors(newGridX, gridY);
            for (var i = 0; i < Neighbors.Count; ++i)
            {
                var bobbleSprite = Neighbors[i];
                var bobbleEle = bobbleSprite.GetComponent<BubbleEle>();
                if (!bobbleEle.fallChecked)
                {
                    bobbleEle.fallChecked = true;
                    FallCheck(bobbleEle.newGridX, bobbleEle.gridY);
                }
            }
        }

        private void CheckShootBubble()
        {
            if (checkBubble != null)
            {
                var width = checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb ? 48 : 44;
                var nextMoveLocalPosition = checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
                if (nextMoveLocalPosition.x > 240 - width / 2 - offsetDis)
                {
                    checkBubble.transform.localPosition = new Vector2(240 - width / 2 - offsetDis, nextMoveLocalPosition.y - ((nextMoveLocalPosition.x - (240 - width / 2 - offsetDis)) * (float)Math.Tan(angle)));
                    checkBubble.GetComponent<BubbleEle>().MoveAngle = Math.Abs(3.141592653589793 - checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
                else if (nextMoveLocalPosition.x < -240 + width / 2 + offsetDis)
                {
                    checkBubble.transform.localPosition = new Vector2(-240 + width / 2 + offsetDis, nextMoveLocalPosition.y + ((-240 + width / 2 + offsetDis - nextMoveLocalPosition.x) * (float)Math.Tan(angle)));
                    checkBubble.GetComponent<BubbleEle>().MoveAngle = Math.Abs(3.141592653589793 - checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
            }
        }

        public bool CheckSpriteCollision(GameObject Sprite, List<GameObject> ExistSprite)
        {
            if (Sprite == null)
            {
                return false;
            }
            localPositionNext = Vector3.zero;
            for (int i = 0; i < ExistSprite.Count; ++i)
            {
                var bobbleSprite = ExistSprite[i];
                localPositionNext = Sprite.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
                if (Vector2.Distance((Vector2)localPositionNext, (Vector2)bobbleSprite.transform.localPosition) <= Radius * 2f + offset)
                {
                    collisionBubbleSprite = bobbleSprite;
                    return true;
                }
            }
            return false;
        }
    }
}
