/*
 * Draws the dotted aiming guide. Intial creates 36 dot sprites stacked straight up from the launch
 * point BubbleEle.curBublePosition. Set re-traces the dots along an aim angle, bouncing them off
 * side walls at x = ±220, and hides dots that come too close to the positions passed in. SetColor
 * tints every dot to match a bubble kind. Intial has to run before Set or SetColor, because it
 * creates linePoint.
 */
using Assets.Scripts.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 大炮线区
    /// </summary>
    public class BatteryPlayLineVEle : MonoBehaviour
    {
        /// <summary>
        /// 距离
        /// </summary>
        private const float distance = 26f;

        /// <summary>
        /// 数量
        /// </summary>
        private const int count = 36;

        /// <summary>
        /// 格子list
        /// </summary>
        private List<GameObject> linePoint;

        /// <summary>
        /// Launch point captured in Intial; every Set traces the line starting from here.
        /// </summary>
        private Vector3 intialPosition;
        /// <summary>
        /// 开始
        /// </summary>
        protected void Start()
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Intial()
        {
            linePoint = new List<GameObject>();
            intialPosition = BubbleEle.curBublePosition;
            // Dots sit 26 units apart, so dot 5 starts at the launch point + (0, 130). Dots 0 to 2
            // are hidden, so the first visible dot is 78 units from the launch point.
            for (int i = 0; i < count; i++)
            {
                UI2DSprite lineV = gameObject.AddUISprite(i.ToString(), "PlayScreen", "xuxian", 22, new Vector2(0, 0));
                lineV.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                GameObject lineObject = lineV.gameObject;
                lineObject.transform.localPosition = intialPosition + new Vector3(0, distance * i);
                linePoint.Add(lineObject);

                //隐藏前3条线
                if (i < 3)
                {
                    lineObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 设置线数据
        /// </summary>
        /// <param name="angle">弧度</param>
        public void Set(double angle, List<GameObject> lineCheckList, float downShift)
        {
            // Multiplier of +1 or -1 on the x step. It flips at each wall hit, so the trace
            // zigzags between the walls.
            int direction = 1;
            for (int i = 0; i < count; i++)
            {
                GameObject lineObject = linePoint[i];

                if (i == 0)
                {
                    lineObject.transform.localPosition = intialPosition;
                }
                else
                {
                    lineObject.transform.localPosition = linePoint[i - 1].transform.localPosition;
                }

                // Each dot is the previous dot plus a 26-unit step along angle, in radians. For
                // example, angle π/3 gives a step of (13, about 22.5).
                lineObject.transform.localPosition = lineObject.transform.localPosition + new Vector3(distance * Convert.ToSingle(Math.Cos(angle)) * direction, distance * Convert.ToSingle(Math.Sin(angle)));
                // Past the right wall, the dot is pulled back to the previous dot and moved to x =
                // 220, and y is raised by the remaining horizontal gap times |tan(angle)| so the
                // dot stays on the ray. For example, a previous x of 215 at π/3 adds 5 × 1.732 ≈
                // 8.7 to y. The dots after it step leftwards.
                if (lineObject.transform.localPosition.x > 220)
                {
                    lineObject.transform.localPosition = linePoint[i - 1].transform.localPosition;
                    lineObject.transform.localPosition = new Vector3(220f, lineObject.transform.localPosition.y + (220f - lineObject.transform.localPosition.x) * Convert.ToSingle(Math.Abs(Math.Tan(angle))), 0);
                    direction = -direction;
                }
                // Mirror of the right-wall case for the left wall at x = -220, with the gap
                // measured as 220 + x.
                if (lineObject.transform.localPosition.x < -220)
                {
                    lineObject.transform.localPosition = linePoint[i - 1].transform.localPosition;
                    lineObject.transform.localPosition = new Vector3(-220, lineObject.transform.localPosition.y + (220 + lineObject.transform.localPosition.x) * Convert.ToSingle(Math.Abs(Math.Tan(angle))), 0);
                    direction = -direction;
                }
            }

            GameObject checkObject;
            Vector3 baseCenter;
            Vector3 baseDirect;
            Vector3 dir;
            bool isCollider = false;

            // Second pass decides visibility. Every dot is shown first, then the first three are
            // hidden, and once isCollider is set every later dot is hidden as well.
            for (int i = 0; i < count; i++)
            {
                GameObject lineObject = linePoint[i];
                lineObject.SetActive(true);
                if (i < 3)
                {
                    lineObject.SetActive(false);
                }
                if (isCollider)
                {
                    lineObject.SetActive(false);
                }

                for (int t = 0; t < lineCheckList.Count; t++)
                {
                    checkObject = lineCheckList[t];
                    if (checkObject == null)
                    {
                        continue;
                    }
                    // Each check position is shifted by downShift in y before the comparisons;
                    // null entries are skipped.
                    baseCenter = checkObject.transform.localPosition + new Vector3(0, downShift);

                    baseDirect = lineObject.transform.localPosition;
                    dir = baseCenter - baseDirect;
                    // If any shifted check position lies above y = 400, isCollider is already set
                    // while dot 0 is checked, so the whole line ends up hidden.
                    if (baseCenter.y > 400) //刚体移动触发器
                    {
                        isCollider = true;
                    }
                    if (isCollider)
                    {
                        break;
                    }
                    // 576 is 24 squared. A dot within 24 units of a shifted check position is
                    // hidden, and isCollider then hides every dot after it.
                    if (dir.x * dir.x + dir.y * dir.y < 576)
                    {
                        isCollider = true;
                        lineObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 设置线颜色对应气泡颜色
        /// </summary>
        /// <param name="BubbleKind"></param>
        public void SetColor(BubbleKind bubbleKind)
        {
            // Dark and any unlisted kind get white, and Bomb gets black. The table is the same as
            // the one in BatteryPlayVEle.SetColor, so keep the two in step when changing colors.
            Color col = Color.white;
            switch (bubbleKind)
            {
                case BubbleKind.LightBlue:
                    col = new Color(0, 0.89f, 0.89f);
                    break;
                case BubbleKind.Blue:
                    col = new Color(0f, 0.67f, 1f);
                    break;
                case BubbleKind.Red:
                    col = new Color(0.83f, 0f, 0f);
                    break;
                case BubbleKind.LightRed:
                    col = new Color(0.92f, 0.03f, 0.85f);
                    break;
                case BubbleKind.Orange:
                    col = new Color(0.88f, 0.62f, 0f);
                    break;
                case BubbleKind.Purple:
                    col = new Color(0.69f, 0.09f, 0.9f);
                    break;
                case BubbleKind.Yellow:
                    col = new Color(0.96f, 0.9f, 0f);
                    break;
                case BubbleKind.Green:
                    col = new Color(0.02f, 0.81f, 0.003f);
                    break;
                case BubbleKind.Dark:
                    col = Color.white;
                    break;
                case BubbleKind.Special:
                    col = new Color(0.698f, 0.09f, 0.909f);
                    break;
                case BubbleKind.Bomb:
                    col = Color.black;
                    break;
                default:
                    col = Color.white;
                    break;
            }
            // The tint goes to every dot, hidden ones included, so a dot that Set shows later
            // already carries the color.
            for (int i = 0; i < linePoint.Count; i++)
            {
                GameObject lineObject = linePoint[i];
                    lineObject.GetComponent<UI2DSprite>().color = col;
            }
        }

        protected void Update()
        {

        }
    }
}
