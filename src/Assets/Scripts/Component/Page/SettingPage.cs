/*
 * Builds and runs the settings screen as a lazily created singleton page. Initialize lays out a
 * background, decorative sprites and six buttons, and hooks each button's release event to a
 * handler. The toggle handlers flip a flag on CommonSetting.Instance and then call a matching
 * refresh method, which picks the button sprite and, for music, starts or stops GameRoot's
 * background music. Initialize also calls these refresh methods, so on first display the sprites
 * and audio match the stored settings. The refresh methods read the button fields, so each must
 * run only after its buttons exist. Pressing Escape returns to the home page while the current
 * layer is "UI".
 */
using System;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Component.Page
{
    public class SettingPage : PageBase
    {
        /// <summary>
        /// Holds the single page created by Instance; it is never cleared here, so later calls
        /// reuse the same object.
        /// </summary>
        private static SettingPage _instance;
        private ButtonEle btnMusic;
        private ButtonEle btnSound;
        private ButtonEle btnBubbleStyle1;
        private ButtonEle btnBubbleStyle2;
        private ButtonEle btnMore;
        private ButtonEle btnMail;

        public SettingPage()
        {
        }

        public static SettingPage Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                // Expects UIRoot.list to hold at least one entry, because the page GameObject is
                // attached under the first one.
                _instance = UIRoot.list[0].gameObject.AddGo("SettingPage", "UI").AddComponent<SettingPage>();
                // Initialize runs right after AddComponent, so callers always receive a page whose
                // buttons are already built.
                _instance.Initialize();

                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Every other sprite and button below is created as a child of bg.
            UI2DSprite bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0, 0), false);
            UI2DSprite settingTitle = bg.gameObject.AddUISprite("settingTitle", "settingscreen", "setting_title", 1,
                new Vector2(0, 279), true);
            UI2DSprite settingBall = bg.gameObject.AddUISprite("settingBall", "settingscreen", "setting_ball", 1,
                new Vector2(-63f, -46f), true);

            btnMusic = bg.gameObject.AddGo("btnMusic").AddComponent<ButtonEle>();
            btnMusic.Initialize(2, new Vector2(72f, 152f), Res.SpriteGet("pause", "btn_music"), null, null);
            btnMusic.OnRelease += OnMusicRelease;
            // Called straight after btnMusic is built: it sets the sprite from the stored flag
            // and, if music is enabled but not playing, starts the background music.
            BtnMusicRefresh();

            btnSound = bg.gameObject.AddGo("btnSound").AddComponent<ButtonEle>();
            btnSound.Initialize(2, new Vector2(-72f, 152f), Res.SpriteGet("pause", "btn_sound"), null, null);
            btnSound.OnRelease += OnSoundRelease;
            BtnSoundRefresh();

            // The two style buttons work as a radio pair backed by a single boolean: style 1 means
            // false and style 2 means true.
            btnBubbleStyle1 = bg.gameObject.AddGo("btnBubbleStyle1").AddComponent<ButtonEle>();
            btnBubbleStyle1.Initialize(2, new Vector2(139f, -35f), Res.SpriteGet("settingscreen", "btn_chose"), null,
                null, true);
            btnBubbleStyle1.OnRelease += OnbtnBubbleStyle1Release;

            btnBubbleStyle2 = bg.gameObject.AddGo("btnBubbleStyle2").AddComponent<ButtonEle>();
            btnBubbleStyle2.Initialize(2, new Vector2(139f, -112f), Res.SpriteGet("settingscreen", "btn_chose"), null,
                null, true);
            btnBubbleStyle2.OnRelease += OnbtnBubbleStyle2Release;
            // Called only once both style buttons exist, because it sets the sprites of both.
            BtnBubbleStyleRefresh();

            btnMore = bg.gameObject.AddGo("btnMore").AddComponent<ButtonEle>();
            btnMore.Initialize(2, new Vector2(-106f, -249f), Res.SpriteGet("homepage", "btn_feature"), null, null,
                true);
            btnMore.OnRelease += OnMoreRelease;

            btnMail = bg.gameObject.AddGo("btnMail").AddComponent<ButtonEle>();
            btnMail.Initialize(2, new Vector2(106, -249), Res.SpriteGet("homepage", "btn_feedback"), null, null, true);
            btnMail.OnRelease += OnMailRelease;
        }

        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
        }

        /// <summary>
        /// Uses the same guard as the Escape key in Update: the home page is shown only when
        /// GameRoot exists and its current layer is "UI".
        /// </summary>
        private void OnBackRelease(GameObject go)
        {
            if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
                HomePage.Instance.Show(true);
        }

        private void OnHelpRelease(GameObject go)
        {
            HelpPage.Instance.Show(true);
        }

        private void OnMusicRelease(GameObject go)
        {
            // Resets the released button to unit scale, then inverts the stored music flag and
            // reapplies it.
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsMusic = !CommonSetting.Instance.IsMusic;
            BtnMusicRefresh();
        }

        private void BtnMusicRefresh()
        {
            if (CommonSetting.Instance.IsMusic)
            {
                btnMusic.Sprite = Res.SpriteGet("pause", "btn_music");
                // Play is skipped when the track is already playing, since AudioSource.Play would
                // restart it from the beginning.
                if (!GameRoot.Instance.BgMusic.isPlaying)
                {
                    GameRoot.Instance.BgMusic.Play();
                }
            }
            else
            {
                // The disabled state shows the "btn_music_on" sprite and stops the music outright.
                btnMusic.Sprite = Res.SpriteGet("pause", "btn_music_on");
                GameRoot.Instance.BgMusic.Stop();
            }
        }

        private void OnSoundRelease(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsSound = !CommonSetting.Instance.IsSound;
            BtnSoundRefresh();
        }

        /// <summary>
        /// Unlike the music refresh, this changes only the sprite and touches no audio source.
        /// </summary>
        private void BtnSoundRefresh()
        {
            if (CommonSetting.Instance.IsSound)
            {
                btnSound.Sprite = Res.SpriteGet("pause", "btn_sound");
            }
            else
            {
                btnSound.Sprite = Res.SpriteGet("pause", "btn_sound_on");
            }
        }

        private void OnbtnBubbleStyle1Release(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsBubbleTypeContainsNum = false;
            BtnBubbleStyleRefresh();
        }

        private void OnbtnBubbleStyle2Press(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
        }

        private void OnbtnBubbleStyle2DragOut(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
        }

        private void OnbtnBubbleStyle2Release(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsBubbleTypeContainsNum = true;
            BtnBubbleStyleRefresh();
        }

        /// <summary>
        /// Exactly one of the two buttons gets the "btn_chose_on" sprite. For example, a true flag
        /// highlights style 2 and clears style 1.
        /// </summary>
        private void BtnBubbleStyleRefresh()
        {
            if (!CommonSetting.Instance.IsBubbleTypeContainsNum)
            {
                btnBubbleStyle1.Sprite = Res.SpriteGet("settingscreen", "btn_chose_on");
                btnBubbleStyle2.Sprite = Res.SpriteGet("settingscreen", "btn_chose");
            }
            else
            {
                btnBubbleStyle1.Sprite = Res.SpriteGet("settingscreen", "btn_chose");
                btnBubbleStyle2.Sprite = Res.SpriteGet("settingscreen", "btn_chose_on");
            }
        }

        private void OnMenuBackRelease(GameObject go)
        {
            HomePage.Instance.Show(true);
        }

        /// <summary>
        /// Application.OpenURL hands the address to the platform, which typically opens it in the
        /// system browser.
        /// </summary>
        private void OnMoreRelease(GameObject go)
        {
            Application.OpenURL("http://www.games-portal.example/moregames/index.html");
        }

        private void OnMailRelease(GameObject go)
        {
            // The subject joins the OS description and the device identifier, with spaces turned
            // into dots. An OS string "A B" becomes "A.B". The third placeholder is empty, so the
            // result contains two adjacent hyphens.
            string subject =
                string.Format("BubbleGame.{0}.support:{1}-{2}-{3}", SystemInfo.operatingSystem.Replace(" ", "."),
                    SystemInfo.deviceUniqueIdentifier.Replace(" ", "."), string.Empty,
                    "1.3.0.0");
            // Opens a mailto link carrying the built subject and an empty body.
            Application.OpenURL(String.Format("mailto:support@games-portal.example?subject={0}&body={1}", subject,
                string.Empty));
        }

        /// <summary>
        /// Polls Escape once per frame, using the same layer check as OnBackRelease before showing
        /// the home page.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
                    HomePage.Instance.Show(true);
            }
        }
    }
}
