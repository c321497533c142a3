/*
 * Shows a laser sprite that blinks, fading its alpha down and up while playLineEffect is true, and
 * hides it when the flag is cleared. Initialize creates the hidden sprite and must run before
 * Update.
 */
using UnityEngine;
using Assets.Scripts.Util;
namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 激光行为
    /// </summary>
    public class JiGuangEle : MonoBehaviour
    {
        public bool playLineEffect;
        private GameObject uiGo;
        private UI2DSprite uiSprite;
        /// <summary>
        /// The direction of the fade: true fades out, false fades in.
        /// </summary>
        private bool reduseOp = true;

        // Use this for initialization
        void Start()
        {

        }
        #region Public Method
        //初始化
        public void Initialize()
        {
            playLineEffect = false;
            uiSprite = gameObject.AddUISprite("uiGo", Res.SpriteGet("PlayScreen", "jiguang"), 10, new Vector2(0, 0));
            uiGo = uiSprite.gameObject;
            uiGo.SetActive(false);
        }

        #endregion

        // Update is called once per frame
        void Update()
        {
            if (playLineEffect)
            {
                if (!uiGo.activeSelf)
                {
                    uiGo.SetActive(true);
                    uiSprite.alpha = 1f;
                }
                if (reduseOp)
                {
                    // At 1.8 per second, a full fade from 1 to 0 takes about 0.56 seconds, so one
                    // blink cycle lasts about 1.1 seconds.
                    uiSprite.alpha -= 1.8f * Time.deltaTime;
                    if (uiSprite.alpha <= 0f)
                    {

                        uiSprite.alpha = 0f;
                        reduseOp = false;
                    }

                }
                else
                {
                    uiSprite.alpha += 1.8f * Time.deltaTime;
                    if (uiSprite.alpha >= 1f)
                    {
                        uiSprite.alpha = 1f;
                        reduseOp = true;
                    }
                }

            }
            else
            {
                // Turning the effect off resets alpha to 1 but leaves reduseOp as it was. The next
                // blink may therefore start by fading in from full alpha, which flips the
                // direction on the first frame.
                if (uiGo.activeSelf)
                {
                    uiGo.SetActive(false);
                    uiSprite.alpha = 1f;
                }
            }
        }
    }
}
