/*
 * Moves a shot bubble during flight: it keeps the bubble inside the side walls, checks whether its
 * next position touches a placed bubble, and places a new bubble in the top row. CheckShootBubble
 * and CheckSpriteCollision both read the bubble's next local position. CheckSpriteCollision stores
 * that position in localPositionNext and the bubble it hit in collisionBubbleSprite.
 * AddLeaveBubble reads localPositionNext and checkBubble to choose a column, so it relies on a
 * collision check having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// 检测射击的气泡是否靠近两个边框，是的话需要调整角度
        /// </summary>
        private void CheckShootBubble()
        {
            if (checkBubble != null)
            {
                // Bomb bubbles use a width of 48 and other bubbles 44. Integer halving gives 24 or
                // 22, so with offsetDis 0 a normal bubble's right limit is 240 - 22 = 218.
                int halfWidth = checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb ? 48 : 44;

                var position = checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition();

                if (position.x > 240 - halfWidth / 2 - offsetDis)
                {
                    // Clamps x to the wall and shifts y by the overshoot times the tangent of
                    // angle, so the bubble sits where its path met the wall.
                    checkBubble.transform.localPosition = new Vector2(240 - halfWidth / 2 - offsetDis, position.y - (position.x - (240 - halfWidth / 2 - offsetDis)) * (float)Math.Tan(angle));

                    // π minus MoveAngle mirrors the direction about the vertical, so 60° becomes
                    // 120°.
                    checkBubble.GetComponent<BubbleEle>().MoveAngle = Math.Abs(Math.PI - checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
                else if (position.x < -240 + halfWidth / 2 + offsetDis)
                {
                    // Mirror of the right-wall case, with the overshoot measured from the left
                    // limit.
                    checkBubble.transform.localPosition = new Vector2(-240 + halfWidth / 2 + offsetDis, position.y + (-240 + halfWidth / 2 + offsetDis - position.x) * (float)Math.Tan(angle));
                    checkBubble.GetComponent<BubbleEle>().MoveAngle = Math.Abs(Math.PI - checkBubble.GetComponent<BubbleEle>().MoveAngle);
                }
            }
        }

        /// <summary>
        /// 检测气泡是否将要碰撞
        /// </summary>
        /// <param name="Sprite">检测碰撞气泡</param>
        /// <param name="ExistSprite">存在的气泡</param>
        /// <returns>是否碰撞</returns>
        public bool CheckSpriteCollision(GameObject Sprite, List<GameObject> ExistSprite)
        {
            if (Sprite == null) return false;

            // Reset here so an empty list leaves localPositionNext at zero.
            localPositionNext = Vector3.zero;

            for (int i = 0; i < ExistSprite.Count; i++)
            {
                GameObject existSprite = ExistSprite[i];
                localPositionNext = Sprite.GetComponent<BubbleEle>().GetNextMoveLocalPosition();

                // A hit is two radii plus offset apart or closer. The first match in list order
                // wins.
                if (Vector2.Distance(localPositionNext, existSprite.transform.localPosition) <= Radius * 2 + offset)
                {
                    collisionBubbleSprite = existSprite;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 碰撞后，增加实气泡
        /// </summary>
        private void AddLeaveBubble()
        {
            float[] distances = new float[GRID_X_SIZE];

            for (int i = 0; i < GRID_X_SIZE; i++)
            {
                // Column centres are at -197 + i * 44, so column 0 is at -197 and column 1 at
                // -153. Occupied cells get MaxValue so any free column is nearer.
                distances[i] = ExsitBubble[0][i] != null ? float.MaxValue : Vector2.Distance(new Vector2(-197 + i * 44, 0), new Vector2(localPositionNext.x, 0));
            }

            int index = -1;
            float minDistance = 0;

            // Keeps the first smallest distance, so ties go to the lower column.
            for (int i = 0; i < distances.Length; i++)
            {
                if (i == 0)
                {
                    index = 0;
                    minDistance = distances[0];
                }
                else if (distances[i] < minDistance)
                {
                    minDistance = distances[i];
                    index = i;
                }
            }

            // While the chosen cell is occupied, steps to whichever neighbour is nearer
            // localPositionNext.x. It stops at either edge column.
            while (ExsitBubble[0][index] != null)
            {
                if (index >= 1 && index < GRID_X_SIZE - 1)
                {
                    index =  Vector2.Distance(new Vector2(-197 + (index + 1) * 44, 0), new Vector2(localPositionNext.x, 0)) >  Vector2.Distance(new Vector2(-197 +( index - 1) * 44, 0), new Vector2(localPositionNext.x, 0)) ? index - 1 : index + 1;
                }
                else
                {
                    break;
                }
            }

            // The new bubble takes checkBubble's kind and is registered under a key such as "0_3".
            ExsitBubble[0][index] = Instantiate(Res.GameObjects["Bubble"]);

            gameObjContainer.AddGo(ExsitBubble[0][index], 0 + "_" + index);

            ExsitBubble[0][index].GetComponent<BubbleEle>().Initialize(0, index, checkBubble.GetComponent<BubbleEle>().kind);


            newBubble = ExsitBubble[0][index];
            CheckList.Clear();
        }
    }
}
