/*
 * Builds eight semi-transparent bubble sprites for the homepage and sets each one bobbing with an
 * UpDownEff. Initialize first creates containerGo on this object and then itemContainerGo on that.
 * It then walks indices 0 to 7, and each switch case reads its own position and scale fields to
 * place, size and animate one bubble. The sixteen public fields are the only inputs and are read
 * once, when Initialize runs. Because Vector2 and Vector3 are structs, editing the fields
 * afterwards leaves bubbles that are already built where they are.
 */
namespace Assets.Scripts.Component.Element
{
    using Assets.Scripts.Component.Effect;
    using Assets.Scripts.Util;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class PaoPaoEle : MonoBehaviour
    {
        /// <summary>
        /// Outer holder created by Initialize; itemContainerGo is added to it, and every bubble
        /// sprite is added to itemContainerGo.
        /// </summary>
        private GameObject containerGo;
        private GameObject itemContainerGo;
        /// <summary>
        /// Each bubble index n has one position field and one scale field. The same position value
        /// is handed both to AddUISprite and to UpDownEff.Intial for that bubble.
        /// </summary>
        public Vector2 goPaoPao_0_RatioPosition = new Vector2(-197.7f, -39.2f);
        /// <summary>
        /// Scale z is 0 in every pair here; only x and y vary, from 0.24 for the smallest bubbles
        /// up to 1 for bubbles 6 and 7.
        /// </summary>
        public Vector3 goPaoPao_0_Scale = new Vector3(0.24f, 0.24f, 0.0f);
        public Vector2 goPaoPao_1_RatioPosition = new Vector2(-156.9f, 110.2f);
        public Vector3 goPaoPao_1_Scale = new Vector3(0.4f, 0.4f, 0.0f);
        public Vector2 goPaoPao_2_RatioPosition = new Vector2(-18f, -6.8f);
        public Vector3 goPaoPao_2_Scale = new Vector3(0.7f, 0.7f, 0.0f);
        public Vector2 goPaoPao_3_RatioPosition = new Vector2(185.8f, -9.8f);
        public Vector3 goPaoPao_3_Scale = new Vector3(0.24f, 0.24f, 0.0f);
        public Vector2 goPaoPao_4_RatioPosition = new Vector2(177.4f, 150f);
        public Vector3 goPaoPao_4_Scale = new Vector3(0.8f, 0.8f, 0.0f);
        public Vector2 goPaoPao_5_RatioPosition = new Vector2(229.9f, 326.5f);
        public Vector3 goPaoPao_5_Scale = new Vector3(0.4f, 0.4f, 0.0f);
        public Vector2 goPaoPao_6_RatioPosition = new Vector2(-104.8f, 217.2f);
        public Vector3 goPaoPao_6_Scale = new Vector3(1f, 1f, 0.0f);
        public Vector2 goPaoPao_7_RatioPosition = new Vector2(24f, 310f);
        public Vector3 goPaoPao_7_Scale = new Vector3(1f, 1f, 0.0f);

        /// <summary>
        /// Call this once after the component is added, since nothing else builds the bubbles. The
        /// loop and switch simply run cases 0 to 7 in order, one bubble per index.
        /// </summary>
        public void Initialize()
        {
            containerGo = gameObject.AddGo("containerGo");
            itemContainerGo = containerGo.AddGo("itemContainerGo");
            //----------
            for (int i = 0; i < 8; i++)
            {
                // Indices 0 to 5 use sprite "paopao" and indices 6 and 7 use "paopao1", all from
                // "homepage" at depth 1 and alpha 0.7. Between cases only the sprite name, the
                // field pair and the effect numbers differ.
                switch (i)
                {
                    case 0:
                        {
                            UI2DSprite uiSprite_PaoPao_0 = itemContainerGo.AddUISprite("PaoPao_0", "homepage", "paopao", 1, goPaoPao_0_RatioPosition);
                            uiSprite_PaoPao_0.alpha = 0.7f;
                            uiSprite_PaoPao_0.transform.localScale = goPaoPao_0_Scale;
                            GameObject go = uiSprite_PaoPao_0.gameObject;
                            UpDownEff upDownEff_PaoPao_0 = go.AddComponent<UpDownEff>();
                            // The fourth argument is drawn per bubble by integer Random.Range,
                            // whose upper bound is exclusive, so (-6, 6) yields a whole number
                            // from -6 to 5. Bubbles with equal settings can therefore get
                            // different values, and each run of Initialize draws them again.
                            upDownEff_PaoPao_0.Intial(goPaoPao_0_RatioPosition, 10, 6, Random.Range(-6, 6), 1);
                            break;
                        }
                    case 1:
                        {
                            UI2DSprite uiSprite_PaoPao_1 = itemContainerGo.AddUISprite("PaoPao_1", "homepage", "paopao", 1, goPaoPao_1_RatioPosition);
                            uiSprite_PaoPao_1.alpha = 0.7f;
                            uiSprite_PaoPao_1.transform.localScale = goPaoPao_1_Scale;
                            GameObject go = uiSprite_PaoPao_1.gameObject;
                            UpDownEff upDownEff_PaoPao_1 = go.AddComponent<UpDownEff>();
                            upDownEff_PaoPao_1.Intial(goPaoPao_1_RatioPosition, 12, 8, Random.Range(-8, 8), 1);
                            break;
                        }
                    case 2:
                        {
                            UI2DSprite uiSprite_PaoPao_2 = itemContainerGo.AddUISprite("PaoPao_2", "homepage", "paopao", 1, goPaoPao_2_RatioPosition);
                            uiSprite_PaoPao_2.alpha = 0.7f;
                            uiSprite_PaoPao_2.transform.localScale = goPaoPao_2_Scale;
                            GameObject go = uiSprite_PaoPao_2.gameObject;
                            UpDownEff upDownEff_PaoPao_2 = go.AddComponent<UpDownEff>();
                            // In every case the random span mirrors the second number, as 6 with
                            // (-6, 6) above, except this bubble, which pairs 8 with (-5, 5) and so
                            // draws -5 to 4.
                            upDownEff_PaoPao_2.Intial(goPaoPao_2_RatioPosition, 10, 8, Random.Range(-5, 5), 1);
                            break;
                        }
                    case 3:
                        {
                            UI2DSprite uiSprite_PaoPao_3 = itemContainerGo.AddUISprite("PaoPao_3", "homepage", "paopao", 1, goPaoPao_3_RatioPosition);
                            uiSprite_PaoPao_3.alpha = 0.7f;
                            uiSprite_PaoPao_3.transform.localScale = goPaoPao_3_Scale;
                            GameObject go = uiSprite_PaoPao_3.gameObject;
                            UpDownEff upDownEff_PaoPao_3 = go.AddComponent<UpDownEff>();
                            // Bubble 3 gets one of the widest random spans: Random.Range(-14, 14)
                            // gives -14 to 13, matched by its second number of 14. Bubble 5 uses
                            // the same span.
                            upDownEff_PaoPao_3.Intial(goPaoPao_3_RatioPosition, 16, 14, Random.Range(-14, 14), 1);
                            break;
                        }
                    case 4:
                        {
                            UI2DSprite uiSprite_PaoPao_4 = itemContainerGo.AddUISprite("PaoPao_4", "homepage", "paopao", 1, goPaoPao_4_RatioPosition);
                            uiSprite_PaoPao_4.alpha = 0.7f;
                            uiSprite_PaoPao_4.transform.localScale = goPaoPao_4_Scale;
                            GameObject go = uiSprite_PaoPao_4.gameObject;
                            UpDownEff upDownEff_PaoPao_4 = go.AddComponent<UpDownEff>();
                            upDownEff_PaoPao_4.Intial(goPaoPao_4_RatioPosition, 20, 12, Random.Range(-12, 12), 1);
                            break;
                        }
                    case 5:
                        {
                            UI2DSprite uiSprite_PaoPao_5 = itemContainerGo.AddUISprite("PaoPao_5", "homepage", "paopao", 1, goPaoPao_5_RatioPosition);
                            uiSprite_PaoPao_5.alpha = 0.7f;
                            uiSprite_PaoPao_5.transform.localScale = goPaoPao_5_Scale;
                            GameObject go = uiSprite_PaoPao_5.gameObject;
                            UpDownEff upDownEff_PaoPao_5 = go.AddComponent<UpDownEff>();
                            upDownEff_PaoPao_5.Intial(goPaoPao_5_RatioPosition, 20, 14, Random.Range(-14, 14), 1);
                            break;
                        }
                    case 6:
                        {
                            // From here on the sprite is "paopao1". Bubbles 6 and 7 also share
                            // scale 1 and the identical effect numbers 20, 6, a draw from -6 to 5,
                            // and 1, differing only in position.
                            UI2DSprite uiSprite_PaoPao_6 = itemContainerGo.AddUISprite("PaoPao_6", "homepage", "paopao1", 1, goPaoPao_6_RatioPosition);
                            uiSprite_PaoPao_6.alpha = 0.7f;
                            uiSprite_PaoPao_6.transform.localScale = goPaoPao_6_Scale;
                            GameObject go = uiSprite_PaoPao_6.gameObject;
                            UpDownEff upDownEff_PaoPao_6 = go.AddComponent<UpDownEff>();
                            upDownEff_PaoPao_6.Intial(goPaoPao_6_RatioPosition, 20, 6, Random.Range(-6, 6), 1);
                            break;
                        }
                    case 7:
                        {
                            UI2DSprite uiSprite_PaoPao_7 = itemContainerGo.AddUISprite("PaoPao_7", "homepage", "paopao1", 1, goPaoPao_7_RatioPosition);
                            uiSprite_PaoPao_7.alpha = 0.7f;
                            uiSprite_PaoPao_7.transform.localScale = goPaoPao_7_Scale;
                            GameObject go = uiSprite_PaoPao_7.gameObject;
                            UpDownEff upDownEff_PaoPao_7 = go.AddComponent<UpDownEff>();
                            upDownEff_PaoPao_7.Intial(goPaoPao_7_RatioPosition, 20, 6, Random.Range(-6, 6), 1);
                            break;
                        }
                }
            }
        }
    }
}
