/*
 * Shows a congratulation popup when a new scene is unlocked. Initialize builds a dimming mask that
 * absorbs taps, a background image, a two-line message and an OK button. Intial then swaps in the
 * image and the underlined title of the next scene. Show plays the unlock sound when sound is on,
 * and the OK button closes the popup and re-enables the current game page.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsNewScenePop : Pop
    {
        private static TipsNewScenePop _instance;
        private GameObject Container;
        private UI2DSprite bg;
        private UILabel contentLabel;
        /// <summary>
        /// Serial of the scene just finished; Intial shows scene CurSceneSerial + 1.
        /// </summary>
        public int CurSceneSerial = 1;
        /// <summary>  
        /// TipsNewScenePop单例  
        /// </summary>  
        public static TipsNewScenePop Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("TipsNewScenePop", "POP").AddComponent<TipsNewScenePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            Container = gameObject.AddGo("Container");       
            //遮罩
            var bgMask = Container.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0, 0), new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            bgMask.color = new UnityEngine.Color(0, 0, 0, 0.5f);
            // The empty delegate makes taps on the mask do nothing, so only the OK button closes
            // the popup.
            bgMask.AddClickTrigger(new EventDelegate());
            bg = Container.AddUISprite("bg", "choose_level", "unlock_scene_1");
            this.contentLabel = bg.gameObject.AddTTLabel("contentLabel", Res.Arial, 22f,new Vector2(-160,-62));
            this.contentLabel.fontStyle = FontStyle.Bold;
            this.contentLabel.pivot = UIWidget.Pivot.Left;
           
            this.contentLabel.color = new UnityEngine.Color(1, 1, 1);
            this.contentLabel.spacingX = 2;
            this.contentLabel.spacingY = 4;
            // Default message shown until Intial replaces it.
            this.contentLabel.text = Res.WordsGet("words_2", "TipsCongratulations1");
            this.contentLabel.text += "\n" + Res.WordsGet("words_2", "TipsCongratulations2");
            var btnYes = bg.gameObject.AddGo("btnYes").AddComponent<ButtonEle>();
            btnYes.Initialize(2, new Vector2(0, -129), Res.SpriteGet("TRoot", "btn_sure"));
            btnYes.OnRelease += this.OnBtnCloseRelease;
        }
        public void Intial(int inSceneSerial)
        {
            CurSceneSerial = inSceneSerial;
            // Each case n from 1 to 4 loads unlock_scene_(n+1) and the TITLE_SCENE_(n+1) text; for
            // example, 2 gives unlock_scene_3. Case 5 and any other value keep the image and text
            // from the previous call or from Initialize.
            switch (CurSceneSerial)
            {
                case 1:
                    bg.sprite2D = Res.SpriteGet("choose_level", "unlock_scene_2");
                    this.contentLabel.text = Res.WordsGet("words_2", "TipsCongratulations1");
                    this.contentLabel.text += "\n" + Res.WordsGet("words_2", "TipsCongratulations2");
                    // The [u] and [/u] tags are NGUI markup that underline the scene title, which
                    // is appended directly after the second line.
                    this.contentLabel.text += "[u]" + Res.WordsGet("words_1", "TITLE_SCENE_2") + "[/u]";
                    break;
                case 2:
                    bg.sprite2D = Res.SpriteGet("choose_level", "unlock_scene_3");
                    this.contentLabel.text = Res.WordsGet("words_2", "TipsCongratulations1");
                    this.contentLabel.text += "\n" + Res.WordsGet("words_2", "TipsCongratulations2");
                    this.contentLabel.text += "[u]" + Res.WordsGet("words_1", "TITLE_SCENE_3") + "[/u]";
                    break;
                case 3:
                    bg.sprite2D = Res.SpriteGet("choose_level", "unlock_scene_4");
                    this.contentLabel.text = Res.WordsGet("words_2", "TipsCongratulations1");
                    this.contentLabel.text += "\n" + Res.WordsGet("words_2", "TipsCongratulations2");
                    this.contentLabel.text += "[u]" + Res.WordsGet("words_1", "TITLE_SCENE_4") + "[/u]";
                    break;
                case 4:
                    bg.sprite2D = Res.SpriteGet("choose_level", "unlock_scene_5");
                    this.contentLabel.text = Res.WordsGet("words_2", "TipsCongratulations1");
                    this.contentLabel.text += "\n" + Res.WordsGet("words_2", "TipsCongratulations2");
                    this.contentLabel.text += "[u]" + Res.WordsGet("words_1", "TITLE_SCENE_5") + "[/u]";
                    break;
                case 5:
                    break;
                default:
                    break;
            }
        }
        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // The clip plays at the popup's position only when CommonSetting's IsSound is true.
            if (Data.CommonSetting.Instance.IsSound)
            {
                AudioSource.PlayClipAtPoint(Res.AudioClips["unlocksence"], gameObject.transform.position);
            }
        }
        private void OnBtnCloseRelease(GameObject go)
        {
            // Closes first, then re-enables BaseGamePage.Current if there is one; this class never
            // disables the page itself.
            Close();
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.enabled = true;
            }
        }
     



        protected override void Update()
        {
            base.Update();
        }
    }
}
