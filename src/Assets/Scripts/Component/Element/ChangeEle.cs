/*
 * Shows one sprite that is tinted to match a bubble kind and pulses its alpha between 0.5 and 1.
 * Intial creates the sprite and must run before the first Update, because tintColor reads
 * uI2DSprite every frame. SetColor can be called at any later time to change the tint without
 * affecting the pulse.
 */
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Element {

    /// <summary> ChangeEle状态类, 用于解锁关卡. </summary>
    public class ChangeEle : MonoBehaviour {

        /// <summary> 用于解锁关卡的UI2DSprite对象. </summary>
        UI2DSprite uI2DSprite;
        /// <summary> 透明度改变的参数. </summary>
        bool tintColorFlag;
        // 使用这个用于初始化 
        protected void Start() {
        }
        /// <summary>初始化ChangeEle对象. </summary>
        /// <param name="name">ChangeEle对象的枚举.</param>
        public void Intial(string name) {
            // Takes the sprite named by the argument from the "PlayScreen" atlas, at depth 19 with
            // a bottom pivot.
            uI2DSprite = this.gameObject.AddUISprite("UISprite", "PlayScreen", name, 19, new Vector2(0, 0), UIWidget.Pivot.Bottom);
        }
        /// <summary>根据泡泡类型设置ChangeEle颜色. </summary>
        /// <param name="bubbleKind">泡泡类型.</param>
        public void SetColor(BubbleKind bubbleKind) {
            // Dark is drawn white. Bomb is drawn black. Any kind not listed, such as Air, Wood or
            // Money, also gets plain white.
            switch (bubbleKind) {
                case BubbleKind.LightBlue:
                    uI2DSprite.color = new Color(0, 0.890f, 0.890f);
                    break;
                case BubbleKind.Blue:
                    uI2DSprite.color = new Color(0, 0.67f, 1);
                    break;
                case BubbleKind.Red:
                    uI2DSprite.color = new Color(0.83f, 0, 0);
                    break;
                case BubbleKind.LightRed:
                    uI2DSprite.color = new Color(0.92f, 0.03f, 0.85f);
                    break;
                case BubbleKind.Orange:
                    uI2DSprite.color = new Color(0.88f, 0.62f, 0);
                    break;
                case BubbleKind.Purple:
                    uI2DSprite.color = new Color(0.690f, 0.090f, 0.9f);
                    break;
                case BubbleKind.Yellow:
                    uI2DSprite.color = new Color(0.96f, 0.9f, 0);
                    break;
                case BubbleKind.Green:
                    uI2DSprite.color = new Color(0.02f, 0.81f, 0.003f);
                    break;
                case BubbleKind.Dark:
                    uI2DSprite.color = Color.white;
                    break;
                case BubbleKind.Special:
                    uI2DSprite.color = new Color(0.698f, 0.090f, 0.909f);
                    break;
                case BubbleKind.Bomb:
                    uI2DSprite.color = new Color(0, 0, 0);
                    break;
                default:
                    uI2DSprite.color = new Color(1, 1, 1);
                    break;
            }
        }

        /// <summary>设置ChangeEle颜色透明度改变. </summary>
        void tintColor() {
            // tintColorFlag true means fading out and false means fading in, at 0.6 alpha per
            // second. Going from 1 down to 0.5 takes about 0.83 s, so a full cycle takes about 1.7
            // s. The flag starts out false, so the first frames fade in.
            if (uI2DSprite.alpha <= 1f && tintColorFlag) {
                uI2DSprite.alpha -= 0.6f * Time.deltaTime;
            } else if (uI2DSprite.alpha <= 1f && !tintColorFlag) {
                uI2DSprite.alpha += 0.6f * Time.deltaTime;
            }
            // Clamps at 0.5 and flips to fade in. Without the clamp, a large deltaTime could push
            // alpha below the floor.
            if (uI2DSprite.alpha <= 0.5f && tintColorFlag) {
                uI2DSprite.alpha = 0.5f;
                tintColorFlag = false;
            }
            // Clamps at 1 and flips to fade out. This also catches the first frame when alpha
            // starts at 1.
            if (uI2DSprite.alpha >= 1f && !tintColorFlag) {
                uI2DSprite.alpha = 1;
                tintColorFlag = true;
            }
        }
        // Update is called once per frame
        protected void Update() {
            tintColor();
        }
    }
}
