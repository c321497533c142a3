/*
 * Shows a notice that a prop slot is locked, with one button that closes it. The singleton
 * Instance builds the layout once through Initialize and IntialBuyMore. The text is a fixed
 * English string rather than a Res.WordsGet lookup. Show passes its autoClose flag straight to the
 * base popup.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsUnLockPropSlotPop : Pop
    {
        private static TipsUnLockPropSlotPop _instance;

        public static TipsUnLockPropSlotPop Instance
        {
            get
            {
                if (_instance != null) return _instance;

                _instance = UIRoot.list[0].gameObject.AddGo("TipsUnLockPropSlotPop", "POP").AddComponent<TipsUnLockPropSlotPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        private GameObject Container;
        private GameObject UnlockContainer;

        private UILabel contentLabel;
        /// <summary>
        /// Public and defaulting to 0. No method shown here reads or writes it.
        /// </summary>
        public int SlotIndex = 0;

        public override void Initialize()
        {
            base.Initialize();

            Container = gameObject.AddGo("Container");

            IntialBuyMore();
        }

        /// <summary>
        /// Builds the dimmed mask, the background, the message label and the close button. The mask
        /// goes under UnlockContainer, while the background is added directly to Container.
        /// </summary>
        public void IntialBuyMore()
        {
            UnlockContainer = Container.AddGo("BuyMore");
            //背景遮罩
            var spBgMask = UnlockContainer.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f), new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            spBgMask.color = new Color(0f, 0f, 0f, 0.5f);
            spBgMask.AddClickTrigger();
            //弹框背景
            var spBg = Container.AddUISprite("bg", "TRoot", "nocoins", 0, new Vector2(0f, 0f));
             
            //文字内容
            contentLabel = spBg.gameObject.AddTTLabel("contentLabel", Res.Arial, 30,new Vector2(152.8f, 66.8f));
            // ResizeHeight with width 400 wraps the message and lets the label grow downward.
            contentLabel.overflowMethod=UILabel.Overflow.ResizeHeight;
            contentLabel.width = 400;
            contentLabel.fontStyle = FontStyle.Bold;
            contentLabel.pivot = UIWidget.Pivot.Left;
            contentLabel.color = new Color(1f, 1f, 1f);
            contentLabel.spacingX = 2;
            contentLabel.spacingY = 3;
	        // This assignment replaces the position passed to AddTTLabel two statements earlier.
	        contentLabel.transform.localPosition=new Vector3(-195.4f, 17.6f);
            contentLabel.text = "Unlock one scene, you will unlock this prop slot ";
            
            var goButtonClose = spBg.gameObject.AddGo("btnClose");
            var buttonClose = goButtonClose.AddComponent<ButtonEle>();
            // The sure button only closes the popup; nothing else happens on confirm.
            buttonClose.Initialize(2, new Vector2(0f, -70.6f), Res.SpriteGet("TRoot", "btn_sure"));
            buttonClose.OnRelease += OnCloseRelease;
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
        }

        void OnCloseRelease(GameObject go)
        {
            Close();
        }


        protected override void Update()
        {
            base.Update();
        }
    }
}
