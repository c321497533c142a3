/*
 * Pulses a sprite's alpha for a glow effect: while IsTintAlpha is true, Update lowers the alpha to
 * 0 and raises it back to 1 at speed units per second, switching direction at each end. Turning
 * the effect off hides the sprite and resets its alpha to 1. reduseOp keeps its value, so the next
 * pulse continues in the direction it last had.
 */
using Assets.Scripts.Util;
using UnityEngine;
namespace Assets.Scripts.Component.Element
{
    public class TintAlphaEle : MonoBehaviour
    {
        private bool isTintAlpha;
        public bool IsTintAlpha
        {
            get
            {
                return isTintAlpha;
            }
            set
            {
                isTintAlpha = value;
                if (isTintAlpha)
                {
                    // The setter uses uiGo, so it must not be used before Initialize.
                    if (!uiGo.activeSelf)
                    {
                        uiGo.SetActive(true);
                    }
                }
                else
                {
                    if (uiGo.activeSelf)
                    {
                        uiGo.SetActive(false);
                        uiSprite.alpha = 1;
                    }
                }
            }
        }

        private bool reduseOp = true;
        private float speed;

        private GameObject uiGo;
        private UI2DSprite uiSprite;
        // Use this for initialization
        protected void Start()
        {

        }
        public void Initialize(Sprite inSprite, int depth, float inSpeed)
        {
            // This assigns the field directly and bypasses the setter, so the new sprite stays
            // visible until the first Update hides it.
            isTintAlpha = false;
            speed = inSpeed;
            uiSprite = base.gameObject.AddUISprite("TintAlphaGo", inSprite, depth, new Vector2(0, 0));
            uiGo = uiSprite.gameObject;
        }
        // Update is called once per frame
        protected void Update()
        {
            if (isTintAlpha)
            {
                if (reduseOp)
                {
                    // With speed 0.6, one fade from 1 to 0 takes about 1.67 seconds.
                    uiSprite.alpha -= speed * Time.deltaTime;
                    if (uiSprite.alpha <= 0.0f)
                    {
                        uiSprite.alpha = 0.0f;
                        reduseOp = false;
                    }
                }
                else
                {
                    uiSprite.alpha += speed * Time.deltaTime;
                    if (uiSprite.alpha >= 1.0f)
                    {
                        uiSprite.alpha = 1f;
                        reduseOp = true;
                    }
                }
            }
            else
            {
                if (uiGo.activeSelf)
                {
                    uiGo.SetActive(false);
                    uiSprite.alpha = 1;
                }
            }
        }
    }
}
