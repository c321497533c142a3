/*
 * Shows a one-shot floating combo popup: a left sprite and an "xN" bitmap label side by side, with
 * a "+N" score label below. Initialize builds these parts in a default style. Set picks one of
 * three matching colour styles at random, fills in the numbers, centres the pair and starts the
 * animation. The animation scales the popup up from zero in 0.4 s, then after a 0.2 s delay raises
 * it 40 units over 1.2 s. When the rise finishes, OnComplete destroys the object, so each instance
 * shows exactly one combo. Initialize must come before Set.
 */
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Element {

    /// <summary> combos连击显示效果状态类. </summary>
    public class ComboUpEle : MonoBehaviour {
        public GameObject comboLeftGo;
        /// <summary> comboLeft UI2DSprite对象. </summary>
        public UI2DSprite comboLeft2DSprite;
        /// <summary> comboRight UILabel对象. </summary>
        public UILabel comboRightLabel;
        /// <summary> comboRight GameObject对象. </summary>
        public GameObject comboRightGo;
        /// <summary> comboScore GameObject对象. </summary>
        public GameObject comboScoreGo;
        /// <summary> comboScore UILabel对象. </summary>
        public UILabel comboScoreLabel;
        // Use this for initialization
        /// <summary>使用这个用于初始化 . </summary>
        protected void Start() {
        }

        /// <summary>ComboUpEle对象初始化. </summary>
        /// <param name="pos">ComboUpEle中心点.</param>
        public void Initialize(Vector3 pos) {
            transform.position = pos;

            // The left pivot makes localPosition the left edge, which the centring in Set relies
            // on.
            comboLeft2DSprite = gameObject.AddUISprite("comboLeftGo", "PlayScreen", "combo_1", 120, new Vector2(0, 0), true);
            comboLeft2DSprite.pivot = UIWidget.Pivot.Left;

            comboLeftGo = comboLeft2DSprite.gameObject;

            // The bitmap font key chooses the style. Set swaps it together with the left sprite,
            // so both always match.
            comboRightLabel = gameObject.AddBMLabel("comboRightGo", Res.UIFonts["combo_1_1"], 26);
            comboRightLabel.text = "x0";
            comboRightLabel.spacingX = -1;
            comboRightLabel.pivot = UIWidget.Pivot.Left;
            comboRightGo = comboRightLabel.gameObject;

            // The score label sits 38 units below the centre line.
            comboScoreLabel = gameObject.AddTTLabel("comboScoreGo", Res.Arial, 26, new Vector2(0, -38));
            comboScoreLabel.depth = 120;
            comboScoreLabel.text = "+0";
            comboScoreLabel.spacingX = 2;
            comboScoreLabel.fontStyle = FontStyle.Bold;
            comboScoreLabel.effectStyle = UILabel.Effect.Outline8;

            comboScoreLabel.color = new Color(0.949f, 0.603f, 0.172f);
            comboScoreLabel.effectColor = new Color(0.937f, 0.992f, 0.882f);

            comboScoreGo = comboScoreLabel.gameObject;
        }

        /// <summary>ComboUpEle设置对应属性. </summary>
        /// <param name="combo">comboRight连击数.</param>
        /// <param name="comboScore">comboScore对当前Combo的加分数.</param>
        public void Set(int combo, int comboScore) {
            // Unity's integer Random.Range leaves out the upper bound, so colorInx is 1, 2 or 3.
            // The default branch repeats style 1.
            var colorInx = Random.Range(1, 4);
            switch (colorInx) {
                case 1:
                    comboLeft2DSprite.sprite2D = Res.SpriteGet("PlayScreen", "combo_1");
                    comboRightLabel.bitmapFont = Res.UIFonts["combo_1_1"];

                    comboScoreLabel.color = new Color(0.949f, 0.603f, 0.172f);
                    comboScoreLabel.effectColor = new Color(0.937f, 0.992f, 0.882f);
                    break;
                case 2:
                    comboLeft2DSprite.sprite2D = Res.SpriteGet("PlayScreen", "combo_2");
                    comboRightLabel.bitmapFont = Res.UIFonts["combo_2_1"];

                    comboScoreLabel.color = new Color(0.529f, 0.796f, 0f);
                    comboScoreLabel.effectColor = new Color(0.937f, 0.992f, 0.882f);
                    break;
                case 3:
                    comboLeft2DSprite.sprite2D = Res.SpriteGet("PlayScreen", "combo_3");
                    comboRightLabel.bitmapFont = Res.UIFonts["combo_3_1"];

                    comboScoreLabel.color = new Color(0.69411f, 0.22353f, 0.61176f);
                    comboScoreLabel.effectColor = new Color(0.996f, 0.956f, 0.956f);
                    break;
                default:
                    comboLeft2DSprite.sprite2D = Res.SpriteGet("PlayScreen", "combo_1");
                    comboRightLabel.bitmapFont = Res.UIFonts["combo_1_1"];

                    comboScoreLabel.color = new Color(0.949f, 0.603f, 0.172f);
                    comboScoreLabel.effectColor = new Color(0.937f, 0.992f, 0.882f);
                    break;
            }
            // The text is set before the widths are read, so the label width below matches the new
            // number.
            comboRightLabel.text = "x" + combo;
            comboScoreLabel.text = "+" + comboScore;

            // Centres the sprite and label as one pair. For example, a 100-wide sprite and a
            // 40-wide label give tWid 140, so the sprite sits at -70 and the label at 34. The
            // 4-unit gap is not counted in tWid.
            var tWid = comboLeft2DSprite.width + comboRightLabel.width;
            comboLeft2DSprite.transform.localPosition = new Vector3(-0.5f * tWid, 0, 0);
            comboRightLabel.transform.localPosition = new Vector3(-0.5f * tWid + comboLeft2DSprite.width + 4, 0, 0);

            // Starts from zero scale, so the popup grows in from nothing.
            transform.localScale = new Vector3(0f, 0f, 1f);
            transform.DOScale(new Vector3(1f, 1f, 1), 0.4f);
            // The rise is relative to the current local y. It starts while the 0.4 s scale-up is
            // still running and fires OnComplete when done.
            transform.DOLocalMoveY(transform.localPosition.y + 40f, 1.2f).SetDelay(0.2f).OnComplete(OnComplete);
        }

        /// <summary> 移动显示的combos对象 动画结束时的回调. </summary>
        public void OnComplete() {
            // Deactivating hides the popup at once, because Destroy only takes effect at the end
            // of the frame. After this the popup cannot be reused.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        // Update is called once per frame
        protected void Update() {
        }
    }
}
