/*
 * Shows a one-button popup after every level is cleared. It is a lazily built singleton: the first
 * read of Instance creates its GameObject under the first UIRoot and runs Initialize once.
 * Initialize builds a dimmed full-screen mask, a background sprite and a confirm button that
 * closes the popup. Show plays the all-pass sound when sound is enabled.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsPassAllLevelPop : Pop
    {
        private static TipsPassAllLevelPop _instance;
        private GameObject Container;

        public static TipsPassAllLevelPop Instance
        {
            get
            {
                // Later reads return the cached instance, so the layout is built only once.
                if (_instance != null) return _instance;

                _instance = UIRoot.list[0].gameObject.AddGo("TipsPassAllLevelPop", "POP").AddComponent<TipsPassAllLevelPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            Container = gameObject.AddGo("Container");
            //背景遮罩
            var spBgMask = Container.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f), new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            // 50% black over the whole manual screen size dims whatever is behind the popup.
            spBgMask.color = new Color(0f, 0f, 0f, 0.5f);
            // The click trigger lets the mask itself take clicks, but no handler is attached here.
            spBgMask.AddClickTrigger();
            //弹框背景
            var spBg = Container.AddUISprite("bg", "gameover", "wow", 0, new Vector2(0f, 0f));

            // The GameObject is named "btnBuyMore", but its only handler just closes the popup.
            var goButtonClose = spBg.gameObject.AddGo("btnBuyMore");
            var buttonClose = goButtonClose.AddComponent<ButtonEle>();
            buttonClose.Initialize(2, new Vector2(0f, -6.6f), Res.SpriteGet("Protack", "btn_yes"));
            buttonClose.OnRelease += OnBtnCloseRelease;
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // The clip plays once at the popup's position and is not tied to the popup's lifetime.
            if (CommonSetting.Instance.IsSound)
                AudioSource.PlayClipAtPoint(Res.AudioClips["allpass"], gameObject.transform.position);
        }

        void OnBtnCloseRelease(GameObject go)
        {
            Close();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
