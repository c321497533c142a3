/*
 * Builds the scene (continent) chooser page: a lazily created singleton under the first UIRoot
 * that lays out the background, title, earth element and hint text once in Initialize. Each
 * Show(true) reinitializes the earth element and runs the ad load check. Escape, while the current
 * layer is "UI", returns to the home page.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public class ChooseScenePage : PageBase
    {
        #region 创建方式
        private static ChooseScenePage _instance;
        /// <summary>
        /// The first read creates the GameObject under the first UIRoot, adds this component and
        /// runs Initialize; every later read returns the cached instance.
        /// </summary>
        public static ChooseScenePage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                GameObject go = UIRoot.list[0].gameObject.AddGo(typeof(ChooseScenePage).Name, "UI");
                _instance = go.AddComponent<ChooseScenePage>();
                _instance.Initialize();
                return _instance;
            }
        }
        #endregion

        private UI2DSprite bg;       
        private EarthEle earthEle;

        /// <summary>
        /// Builds the static layout once; the earth element's per-visit state is set later in Show.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            #region Bg
            bg = gameObject.AddUISprite("bg", "Background", "choose_bg", 0, new Vector2(0, 0), false);
            #endregion
            #region bg2
            UI2DSprite bgTitle = gameObject.AddUISprite("bgTitle", "choose_bg", "choose_bg_title", 0, new Vector2(0, 329.6f), false);
            bgTitle.transform.localPosition = new Vector3(0, 329.6f, 0);
            #endregion
            #region Earth
            earthEle = gameObject.AddGo("earth").AddComponent<EarthEle>();
            earthEle.Initialize();
            earthEle.transform.localPosition = new Vector3(0, -10, 0);
            #endregion
            #region Earth Hint
            UILabel earthHintLabel = gameObject.AddTTLabel("earthHintLabel", Res.Arial, 30, new Vector2(0f, 0f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            earthHintLabel.color = new Color(0.627461f, 149 / 255f, 51 / 255f);
            earthHintLabel.fontStyle = FontStyle.Bold;
            earthHintLabel.effectStyle = UILabel.Effect.Shadow;
            earthHintLabel.pivot = UIWidget.Pivot.Center;
            earthHintLabel.transform.localPosition = new Vector3(0, -262, 0);
            earthHintLabel.text = "Select a continent to begin.";
            #endregion
        }

        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            // The earth element is reinitialized on every show, not only the first, so its state
            // is rebuilt each time the page regains focus.
            if (dispaly)
            {//Get Focus
                earthEle.Intial();
                AdHelper.Init.LoadLevelCheck(true);
            }
        }

        void OnBackRelease(GameObject go)
        {
            if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                HomePage.Instance.Show(true);
            }
        }

        /// <summary>
        /// Hides the store popup.
        /// </summary>
        void OnComfirmRelease(GameObject go)
        {
            StorePop.Instance.Show(false);
        }

        /// <summary>
        /// Escape returns to the home page only when GameRoot exists and its current layer is "UI".
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
                {
                    HomePage.Instance.Show(true);
                }
            }
        }
    }
}
