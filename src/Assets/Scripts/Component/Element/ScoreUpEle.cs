/*
 * Spawns floating number popups. Each Initialize_ variant adds a label to this object, styles it,
 * moves the object to a world position, and then starts two DOTween tweens: one fades the alpha
 * and one raises the object. When the alpha tween finishes, OnComplete deactivates and destroys
 * the whole object, so each instance shows a single popup. The variants differ in font, colors,
 * rise distance, duration, delay and offsets.
 */
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using DG.Tweening.Plugins.Options;
namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 增加或者减少的分数的特效
    /// </summary>
    public class ScoreUpEle : MonoBehaviour
    {
        public GameObject container;
        public UILabel numberLabel;
        // Use this for initialization
        protected void Start()
        {

        }
        public void Initialize_BubbleScore(string numString, Vector3 pos)
        {
            numberLabel = base.gameObject.AddBMLabel("numberLabel", Res.UIFonts["score_1"], 16, new Vector2(0, 0));
            numberLabel.text = numString;
            numberLabel.spacingX = -1;
            // The position is set before the rise tween reads localPosition, so the target is
            // measured from the final start point; for example, a local y of 100 rises to 140.
            base.transform.position = pos;

            // The fade and the rise share one duration, so the object is destroyed just as it
            // reaches the top.
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0, 1.6f).OnComplete(OnComplete);
            base.transform.DOLocalMoveY(base.transform.localPosition.y + 40, 1.6f);
        }
        public void Initialize_CoinAdd(string numString, Vector3 pos)
        {
            numberLabel = base.gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0));
            numberLabel.depth = 120;
            numberLabel.text = numString;
            numberLabel.color = new Color(255 / 255f, 230 / 255f, 0, 255 / 255f);
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Shadow;
            base.transform.position = pos;
            // The world position is applied first, and a 20-unit local shift to the right is then
            // added on top of it.
            base.transform.localPosition += new Vector3(20, 0, 0);
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0, 2f).OnComplete(OnComplete);
            base.transform.DOLocalMoveY(base.transform.localPosition.y + 36, 2f);
        }
        public void Initialize_ToxicScore(string numString, Vector3 pos, float posShiftY = 0)
        {
            numberLabel = base.gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0));
            numberLabel.text = numString;
            numberLabel.color = Color.white;
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Outline8;
            numberLabel.effectColor = Color.red;
            base.transform.position = pos;
            // posShiftY, which defaults to 0, moves the start point vertically in local space
            // after the world placement.
            base.transform.localPosition += new Vector3(0, posShiftY, 0);
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0, 1.6f).OnComplete(OnComplete);
            base.transform.DOLocalMoveY(base.transform.localPosition.y + 40, 1.6f);
        }
        public void Initialize_AddShootNum(string numString, Vector3 pos, float posShiftY = 0)
        {
            numberLabel = base.gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0));
            numberLabel.text = numString;
            numberLabel.color = new Color(222 / 255f, 102 / 255f, 124 / 255f);
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Outline8;
            numberLabel.effectColor = Color.white;
            base.transform.position = pos;
            base.transform.localPosition += new Vector3(0, posShiftY, 0);
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0, 2f).OnComplete(OnComplete);
            base.transform.DOLocalMoveY(base.transform.localPosition.y + 40, 2f);
        }
        public void Initialize_BonusScore(string numString, Vector3 pos, float posShiftY = 0)
        {
            numberLabel = base.gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0));
            numberLabel.text = numString;
            numberLabel.color = new Color(222 / 255f, 102 / 255f, 124 / 255f);
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Outline8;
            numberLabel.effectColor = Color.white;
            base.transform.position = pos;
            base.transform.localPosition += new Vector3(0, posShiftY, 0);
            // Unlike the other variants, this one fades only to 0.8 over 2.4 seconds after a
            // 0.2-second delay, so the label is destroyed while still mostly visible. The rise is
            // delayed by the same amount and climbs 60 units.
            DOTween.To(() => numberLabel.alpha, x => numberLabel.alpha = x, 0.8f, 2.4f).OnComplete(OnComplete).SetDelay(0.2f);
            base.transform.DOLocalMoveY(base.transform.localPosition.y + 60, 2.4f).SetDelay(0.2f);
        }
        public void OnComplete()
        {
            // Deactivating first hides the popup in this frame, because Destroy takes effect only
            // at the end of the frame.
            base.gameObject.SetActive(false);
            Destroy(base.gameObject);
        }
        // Update is called once per frame
        protected void Update()
        {

        }
    }
}
