/*
 * Grid queries for the endless bubble board stored in ExsitBubble, indexed [newGridX][gridY],
 * where the first index runs over GRID_Y_SIZE rows and the second over GRID_X_SIZE columns.
 * GetNeighbors defines hex adjacency with alternating row offsets, and two depth-first flood fills
 * build on it. The same-kind search tracks visited bubbles with each BubbleEle's destroyChecked
 * flag, and the fall search uses fallChecked. Each search clears its flag across the board before
 * it starts. The flight helpers bounce the moving checkBubble off the side walls and test its next
 * step against existing bubbles, and Correctionbits picks which of the six slots around the hit
 * bubble it lands in. CountBoardBubbles and GetBubbleKind pick a random kind from the ordinary
 * bubbles still on the board below a height limit.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        /// <summary>
        /// Collects the distinct kinds of bubbles whose height, their own local y plus the
        /// container's local y, is at most a limit chosen by num: -1 gives 325, -2 gives 525, and
        /// any other value gives 400. Kinds are listed in the order first found, scanning rows then
        /// columns. ElectricEffect, Bomb, Money, Air and Wood are never returned. An empty board
        /// yields an empty list, and so does a board where every bubble is above the limit.
        /// </summary>
        private List<BubbleKind> CountBoardBubbles(int num)
        {
            List<BubbleKind> kinds = new List<BubbleKind>();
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
                    var bubble = ExsitBubble[i][j];
                    if (bubble != null)
                    {
                        var bubbleEle = bubble.GetComponent<BubbleEle>();
                        // Adding the container offset means that moving the container moves
                        // bubbles across the limit. Example: a bubble at y 300 in a container at y
                        // 50 measures 350, so it is skipped under the 325 limit but kept under
                        // 525.
                        if(bubbleEle.transform.localPosition.y + gameObjContainer.transform.localPosition.y > height)
                        {
                            continue;
                        }
                        if (bubble.GetComponent<BubbleEle>().kind == BubbleKind.ElectricEffect
                            || bubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb
                            || bubble.GetComponent<BubbleEle>().kind == BubbleKind.Money
                            || bubble.GetComponent<BubbleEle>().kind == BubbleKind.Air
                            || bubble.GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                        {
                            continue;
                        }
                        if (!kinds.Contains(bubble.GetComponent<BubbleEle>().kind))
                        {
                            kinds.Add(bubble.GetComponent<BubbleEle>().kind);
                        }
                    }
                }
            }
            return kinds;
        }

        /// <summary>
        /// Tries the stricter 325 limit first and widens to 525 only when that finds nothing. The
        /// integer overload of UnityEngine.Random.Range excludes its upper bound, so the index
        /// stays within 0..Count-1. Returns BubbleKind.Null when neither pass finds a kind.
        /// </summary>
        private BubbleKind GetBubbleKind()
        {
            List<BubbleKind> kinds = CountBoardBubbles(-1);
            if(kinds.Count != 0)
            {
                return kinds[UnityEngine.Random.Range(0, kinds.Count)];
            }
            kinds = CountBoardBubbles(-2);
            if (kinds.Count != 0)
            {
                return kinds[UnityEngine.Random.Range(0, kinds.Count)];
            }
            return BubbleKind.Null;
        }

        /// <summary>
        /// Starts a flood fill from the given bubble, matching on that bubble's own kind. Every
        /// destroyChecked flag is cleared first so that marks left by an earlier search do not
        /// block this one. The start cell is then marked and placed first in the result. The
        /// recursive overload appends the connected bubbles after it.
        /// </summary>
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

        /// <summary>
        /// Works like the public overload, except that the caller supplies the kind to match
        /// instead of it being read from the start bubble.
        /// </summary>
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

        /// <summary>
        /// Depth-first search that relies on the caller having reset destroyChecked. A neighbour is
        /// marked when first seen, whether it matches or not, so no bubble is examined twice in one
        /// search. Matching neighbours are appended and searched from. A Special neighbour is also
        /// appended, and the search continues through it with the original Kind, so Special bubbles
        /// join regions of any kind.
        /// </summary>
        public void GetSameKindNeighbors(List<GameObject> SameKindNeighbors, int newGridX, int gridY, BubbleKind Kind, int OrderIndex)
        {
            var specialOrderIndex = OrderIndex;
            var Neighbors = GetNeighbors(newGridX, gridY);
            for (var i = 0; i < Neighbors.Count; ++i)
            {
                var neighbor = Neighbors[i];
                if (neighbor != null && !neighbor.GetComponent<BubbleEle>().destroyChecked)
                {
                    neighbor.GetComponent<BubbleEle>().destroyChecked = true;
                    // OrderIndex rises after each match, so siblings get consecutive values and a
                    // child's branch starts one past its parent. Example: if the start has
                    // matching neighbours B and C, B gets 0, B's own matches start at 1, and C
                    // gets 1.
                    if (neighbor.GetComponent<BubbleEle>().kind == Kind)
                    {
                        neighbor.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(neighbor);
                        var newGridX1 = neighbor.GetComponent<BubbleEle>().newGridX;
                        var gridY1 = neighbor.GetComponent<BubbleEle>().gridY;
                        ++OrderIndex;
                        GetSameKindNeighbors(SameKindNeighbors, newGridX1, gridY1, neighbor.GetComponent<BubbleEle>().kind, OrderIndex);
                    }
                    else if(neighbor.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                    {
                        neighbor.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(neighbor);
                        var newGridX1 = neighbor.GetComponent<BubbleEle>().newGridX;
                        var gridY1 = neighbor.GetComponent<BubbleEle>().gridY;
                        specialOrderIndex++;
                        GetSameKindNeighbors(SameKindNeighbors, newGridX1, gridY1, Kind, specialOrderIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns only the occupied cells around [newGridX][gridY], so callers never receive null
        /// entries. On even rows the neighbours in the adjacent rows sit at columns gridY-1 and
        /// gridY; on odd rows they sit at gridY and gridY+1. Example, with every cell present: even
        /// cell (2,3) yields (2,2),(1,2),(3,2),(2,4),(1,3),(3,3), and odd cell (1,3) yields
        /// (1,2),(2,3),(0,3),(0,4),(2,4),(1,4). This order sets the visiting order of both flood
        /// fills.
        /// </summary>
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
                    // The first index is checked against GRID_Y_SIZE because it counts rows, not
                    // columns.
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

        /// <summary>
        /// Returns the six centres that touch a bubble at bubblePos in hex packing, each 2 * Radius
        /// away. The constant is π/3 radians, so the diagonal slots lie 60° from horizontal. Order:
        /// 0 upper-left, 1 upper-right, 2 left, 3 right, 4 lower-left, 5 lower-right, with y
        /// growing upward. Example: with Radius 22 and bubblePos (0,0), slot 0 is about (-22, 38.1)
        /// and slot 3 is (44, 0).
        /// </summary>
        private Vector2[] getNearPos(Vector2 bubblePos)
        {
            var nearPositions = new Vector2[6];
            nearPositions[0] = new Vector2((float)(bubblePos.x - (Radius * 2f) * Math.Cos(1.0471975511965976)), (float)(bubblePos.y + (Radius * 2f) * Math.Sin(1.0471975511965976)));
            nearPositions[1] = new Vector2((float)(bubblePos.x + (Radius * 2f) * Math.Cos(1.0471975511965976)), (float)(bubblePos.y + (Radius * 2f) * Math.Sin(1.0471975511965976)));
            nearPositions[2] = new Vector2(bubblePos.x - Radius * 2f, bubblePos.y);
            nearPositions[3] = new Vector2(bubblePos.x + Radius * 2f, bubblePos.y);
            nearPositions[4] = new Vector2((float)(bubblePos.x - (Radius * 2f) * Math.Cos(1.0471975511965976)), (float)(bubblePos.y - (Radius * 2f) * Math.Sin(1.0471975511965976)));
            nearPositions[5] = new Vector2((float)(bubblePos.x + (Radius * 2f) * Math.Cos(1.0471975511965976)), (float)(bubblePos.y - (Radius * 2f) * Math.Sin(1.0471975511965976)));
            return nearPositions;
        }

        /// <summary>
        /// Picks the slot around collBubble that lies nearest to shootBubble's current position.
        /// The comparison is strict, so ties go to the lower index. The result follows the
        /// getNearPos order, 0 to 5. Some upper picks are then replaced by a lower slot, depending
        /// on collBubble's column and row parity.
        /// </summary>
        private int Correctionbits(BubbleEle shootBubble, BubbleEle collBubble)
        {
            var distances = new float[6];
            var nearPositions = getNearPos(collBubble.transform.localPosition);
            for (var index = 0; index < distances.Length; ++index)
            {
                distances[index] = Vector2.Distance(shootBubble.transform.localPosition, nearPositions[index]);
            }
            var nearestIndex = -1;
            float nearestDistance = 0.0f;
            for (var index2 = 0; index2 < distances.Length; ++index2)
            {
                if (index2 == 0)
                {
                    nearestIndex = 0;
                    nearestDistance = distances[0];
                }
                else if (distances[index2] < nearestDistance)
                {
                    nearestDistance = distances[index2];
                    nearestIndex = index2;
                }
            }
            // An upper-left pick beside a bubble in column 0 becomes a lower slot: 5 when newGridX
            // is even, 4 when it is odd.
            if (nearestIndex == 0)
            {
                if (collBubble.gridY == 0)
                {
                    nearestIndex = collBubble.newGridX % 2 == 0 ? 5 : 4;
                }
            }
            else if (nearestIndex == 1)
            {
                // An upper-right pick becomes 4 when collBubble's gridY is 9 and 5 when it is 8;
                // in other columns it stays 1.
                if (collBubble.gridY == 9)
                {
                    nearestIndex = 4;
                }
                else if (collBubble.gridY == 8)
                {
                    nearestIndex = 5;
                }
            }
            return nearestIndex;
        }

        /// <summary>
        /// Lists bubbles that are not connected to row 0. It clears every fallChecked flag, floods
        /// from each occupied cell of row 0, then returns every occupied cell left unmarked,
        /// scanning rows then columns. ExsitBubble itself is not changed. If row 0 is empty, every
        /// bubble on the board is returned.
        /// </summary>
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
                    // Marking each anchor before recursing keeps FallCheck from re-entering it
                    // through a neighbour.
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

        /// <summary>
        /// Marks each unmarked neighbour and recurses into it, so every bubble linked to the start
        /// through occupied cells ends with fallChecked set. GetNeighbors returns only non-null
        /// cells, which is why GetComponent needs no null check. Recursion depth can reach the size
        /// of the connected group.
        /// </summary>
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

        /// <summary>
        /// Keeps checkBubble between side walls at x = ±(240 - width/2 - offsetDis), where width is
        /// 48 for a Bomb and 44 otherwise. It does nothing when checkBubble is null or no wall is
        /// crossed. Example: with width 44 and offsetDis 0, the right wall is at 218; a next x of
        /// 230 overshoots by 12, so the bubble is placed at x 218 with y = next y - 12·tan(angle).
        /// </summary>
        private void CheckShootBubble()
        {
            if (checkBubble != null)
            {
                var width = checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb ? 48 : 44;
                var nextMoveLocalPosition = checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
                if (nextMoveLocalPosition.x > 240 - width / 2 - offsetDis)
                {
                    checkBubble.transform.localPosition = new Vector2(240 - width / 2 - offsetDis, nextMoveLocalPosition.y - ((nextMoveLocalPosition.x - (240 - width / 2 - offsetDis)) * (float)Math.Tan(angle)));
                    // Reflecting as |π - MoveAngle| mirrors the heading about the vertical; a
                    // MoveAngle of π/3 becomes 2π/3.
                    checkBubble.GetComponent<BubbleEle>().MoveAngle = Math.Abs(Math.PI - checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
                else if (nextMoveLocalPosition.x < -240 + width / 2 + offsetDis)
                {
                    // At the left wall the overshoot term is added to y, whereas at the right wall
                    // it is subtracted.
                    checkBubble.transform.localPosition = new Vector2(-240 + width / 2 + offsetDis, nextMoveLocalPosition.y + ((-240 + width / 2 + offsetDis - nextMoveLocalPosition.x) * (float)Math.Tan(angle)));
                    checkBubble.GetComponent<BubbleEle>().MoveAngle = Math.Abs(Math.PI - checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
            }
        }

        /// <summary>
        /// Reports whether Sprite's next step lands within 2 * Radius + offset of any bubble in
        /// ExistSprite. It stops at the first hit in list order and stores that bubble in
        /// collisionBubbleSprite. A miss does not clear collisionBubbleSprite, so read it only
        /// after a true result. localPositionNext keeps the last predicted position, and stays
        /// Vector3.zero when the list is empty.
        /// </summary>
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
                if (Vector2.Distance(localPositionNext, bobbleSprite.transform.localPosition) <= Radius * 2f + offset)
                {
                    collisionBubbleSprite = bobbleSprite;
                    return true;
                }
            }
            return false;
        }
    }
}
