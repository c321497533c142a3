/*
 * Draws a vertical score meter from three stacked sprites at depths 120, 121 and 122: a back
 * frame, a middle bar and a front overlay drawn on top. Initialize builds them and starts the bar
 * empty, and SetFillAmount then sets how much of the bar shows.
 */
using Assets.Scripts.Util;
using UnityEngine;
namespace Assets.Scripts.Component.Element
{
    public class ScoreStarProcessEle : MonoBehaviour
    {
        private UI2DSprite ScoreStarProcessBack;
        public UI2DSprite ScoreStarProcessMiddle;
        private UI2DSprite ScoreStarProcessFront;
        // Use this for initialization
        protected void Start()
        {

        }
        public void Initialize()
        {
            ScoreStarProcessBack = base.gameObject.AddUISprite("ScoreStarProcessBack", "PlayScreen", "star_1", 120, new Vector2(0, 0));
            ScoreStarProcessMiddle = base.gameObject.AddUISprite("ScoreStarProcessMiddle", "PlayScreen", "star_2", 121, new Vector2(0, 0));
            ScoreStarProcessMiddle.height = 137;
            ScoreStarProcessMiddle.pivot = UIWidget.Pivot.Bottom;
            ScoreStarProcessMiddle.transform.localPosition = new Vector3(-4.4f, -69, 0);
            // The filled type with a vertical direction makes fillAmount decide what fraction of
            // the bar's 137-unit height is drawn, so 0.5 draws half of it and 0 draws none.
            ScoreStarProcessMiddle.type = UIBasicSprite.Type.Filled;
            ScoreStarProcessMiddle.flip = UIBasicSprite.Flip.Vertically;
            ScoreStarProcessMiddle.fillDirection = UIBasicSprite.FillDirection.Vertical;
            ScoreStarProcessMiddle.fillAmount = 0;
            ScoreStarProcessFront = base.gameObject.AddUISprite("ScoreStarProcessFront", "PlayScreen", "star_1_1", 122, new Vector2(0, 0));
        }
        public void SetFillAmount(float infillAmount)
        {
            ScoreStarProcessMiddle.fillAmount = infillAmount;
        }
    }
}
