/*
 * Shows the aim beam sprite at the launch point BubbleEle.curBublePosition, created with a bottom
 * pivot. It tints the beam by bubble kind using the same color table as BatteryPlayLineVEle and
 * pulses the beam's alpha every frame. Intial has to run before the first Update, because Update
 * reads the sprite that Intial creates.
 */
using UnityEngine;
using Assets.Scripts.Data;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Element
{
    public class BatteryPlayVEle : MonoBehaviour
    {
        private UI2DSprite battery;

        protected void Start()
        {

        }

        public void Intial()
        {
            gameObject.transform.localPosition = BubbleEle.curBublePosition;
            battery = gameObject.AddUISprite("battery", "PlayScreen", "guangshu", 19, new Vector2(0, 0), UIWidget.Pivot.Bottom);
        }

        /// <summary>
        /// Each kind maps to a fixed color; Dark and any unlisted kind give white, and Bomb gives
        /// black.
        /// </summary>
        public void SetColor(BubbleKind bubbleKind)
        {
            switch (bubbleKind)
            {
                case BubbleKind.LightBlue:
                    battery.color = new Color(0, 0.89f, 0.89f);
                    break;
                case BubbleKind.Blue:
                    battery.color = new Color(0f, 0.67f, 1f);
                    break;
                case BubbleKind.Red:
                    battery.color = new Color(0.83f, 0f, 0f);
                    break;
                case BubbleKind.LightRed:
                    battery.color = new Color(0.92f, 0.03f, 0.85f);
                    break;
                case BubbleKind.Orange:
                    battery.color = new Color(0.88f, 0.62f, 0f);
                    break;
                case BubbleKind.Purple:
                    battery.color = new Color(0.69f, 0.09f, 0.9f);
                    break;
                case BubbleKind.Yellow:
                    battery.color = new Color(0.96f, 0.9f, 0f);
                    break;
                case BubbleKind.Green:
                    battery.color = new Color(0.02f, 0.81f, 0.003f);
                    break;
                case BubbleKind.Dark:
                    battery.color = Color.white;
                    break;
                case BubbleKind.Special:
                    battery.color = new Color(0.698f, 0.09f, 0.909f);
                    break;
                case BubbleKind.Bomb:
                    battery.color = Color.black;
                    break;
                default:
                    battery.color = Color.white;
                    break;
            }
        }

        public void SetRotation(Vector2 inVector2)
        {
        }

        /// <summary>
        /// True while the beam fades out, false while it fades in.
        /// </summary>
        private bool BatteryTintColorFlag = false;
        /// <summary>
        /// Alpha moves at 0.6 per second between 0.5 and 1 and changes direction at each end. A
        /// fade from 1 to 0.5 takes about 0.83 s, so one full pulse lasts about 1.67 s. An
        /// overshoot past either bound is clamped back to that bound on the same frame, and the
        /// flag flips there.
        /// </summary>
        private void BatteryTintColor()
        {
            if (battery.alpha <= 1 && BatteryTintColorFlag)
            {
                battery.alpha -= 0.6f * Time.deltaTime;
            }
            else if (battery.alpha <= 1 && !BatteryTintColorFlag)
            {
                battery.alpha += 0.6f * Time.deltaTime;
            }

            if (battery.alpha <= 0.5f && BatteryTintColorFlag)
            {
                battery.alpha = 0.5f;
                BatteryTintColorFlag = false;
            }
            if (battery.alpha >= 1 && !BatteryTintColorFlag)
            {
                battery.alpha = 1;
                BatteryTintColorFlag = true;
            }
        }

        protected void Update()
        {
            BatteryTintColor();
        }
    }
}
