/*
 * Shows a general-purpose tip popup whose default text reports too few coins and whose green
 * button opens the store. The singleton Instance builds the layout once. Callers can customize one
 * showing: they set ShowAction, CloseAction, ConfirmAction or CoinRefreshAction and may edit the
 * public labels. Show restores the default texts and then runs ShowAction. Close runs CloseAction
 * and then clears all four callbacks. The confirm button runs ConfirmAction if one is set;
 * otherwise it hands the close and balance callbacks to StorePop.
 */
using System;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsPop : Pop
    {
        private static TipsPop _instance;

        public static TipsPop Instance
        {
            get
            {
                if (_instance != null) return _instance;

                _instance = UIRoot.list[0].gameObject.AddGo("TipsPop", "POP").AddComponent<TipsPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        private GameObject Container;

        /// <summary>
        /// Public so ShowAction can replace the text. Show resets it to the default on every
        /// showing.
        /// </summary>
        public UILabel titleLabel;

        public UILabel contentLabel;

        public ButtonEle btnStore;

        public UILabel btnConfirmLabel;

        /// <summary>
        /// Handed to the store as its balance-changed callback when the confirm button opens the
        /// store.
        /// </summary>
        public Action CoinRefreshAction;
        public Action ShowAction;
        public Action CloseAction;
        /// <summary>
        /// When set, the confirm button runs this action instead of opening the store.
        /// </summary>
        public Action ConfirmAction;

        public override void Initialize()
        {
            base.Initialize();

            Intial();
        }

        public void Intial()
        {
            Container = gameObject.AddGo("Container");
            //背景遮罩
            var spBgMask = Container.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f), new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            spBgMask.color = new Color(0f, 0f, 0f, 0.5f);
            spBgMask.AddClickTrigger();
            //弹框背景
            var spBg = Container.AddUISprite("bg", "TRoot", "nocoins", 0, new Vector2(0f, 0f));

            var goButtonClose = spBg.gameObject.AddGo("Close");
            goButtonClose.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            goButtonClose.transform.localPosition = new Vector3(199.7f, 102.4f, 1);
            var buttonClose = goButtonClose.AddGo("btnClose").AddComponent<ButtonEle>();
            buttonClose.Initialize(2, new Vector2(0f, 0f), Res.SpriteGet("RateScreen", "btn_close"));
            buttonClose.OnRelease += OnBtnCloseRelease;

            //标题
            titleLabel = spBg.gameObject.AddTTLabel("titleLabel", Res.Arial, 30, new Vector2(0f, 72f));
            titleLabel.fontStyle = FontStyle.Bold;
            titleLabel.pivot = UIWidget.Pivot.Center;
            titleLabel.color = new Color(1f, 1f, 1f);
            titleLabel.spacingX = 2;
            titleLabel.spacingY = 4;
            titleLabel.text = Res.WordsGet("words_2", "Tips_Coin");
            //文字内容
            contentLabel = spBg.gameObject.AddTTLabel("contentLabel", Res.Arial, 21, new Vector2(-199.0f, 10f));
            contentLabel.fontStyle = FontStyle.Bold;
            contentLabel.pivot = UIWidget.Pivot.Left;
            // ResizeHeight with a fixed width of 416 wraps long messages onto more lines rather
            // than shrinking the text.
            contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            contentLabel.width = 416;
            contentLabel.color = new Color(1f, 1f, 1f);
            contentLabel.spacingX = 2;
            contentLabel.spacingY = 3;
            contentLabel.text = Res.WordsGet("words_2", "Tips_NotEnough");

            var goButtonStore = spBg.gameObject.AddGo("btnStore");
            btnStore = goButtonStore.AddComponent<ButtonEle>();
            btnStore.Initialize(2, new Vector2(0f, -70.6f), Res.SpriteGet("TRoot", "btn_green"));
            btnStore.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            btnStore.OnRelease += OnComfirmRelease;
            // Sliced with these borders, the button sprite can be stretched to width 220 without
            // distorting its corners.
            btnStore._backSprite.type = UIBasicSprite.Type.Sliced;
            btnStore._backSprite.border = new Vector4(40f, 30f, 40f, 30f);
            btnStore._backSprite.width = 220;
            btnConfirmLabel = btnStore._backSprite.gameObject.AddTTLabel("btnBuyMoreLabel", Res.Arial, 30, new Vector2(0f, -5f));
            btnConfirmLabel.fontStyle = FontStyle.Bold;
            btnConfirmLabel.pivot = UIWidget.Pivot.Center;
            btnConfirmLabel.color = new Color(1f, 1f, 1f);
            btnConfirmLabel.spacingX = 2;
            btnConfirmLabel.spacingY = 4;
            btnConfirmLabel.text = Res.WordsGet("words_2", "Button_BuyMore");
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // Adds 2 to both the render queue and the depth after base.Show has run. Because these
            // are increments, the result depends on the values base.Show leaves.
            Panel.startingRenderQueue += 2;
            Panel.depth += 2;
            // Default texts are restored before ShowAction runs, so text changed for one showing
            // does not carry over, and ShowAction can still override it.
            titleLabel.text = Res.WordsGet("words_2", "Tips_Coin");
            contentLabel.text = Res.WordsGet("words_2", "Tips_NotEnough");
            btnConfirmLabel.text = Res.WordsGet("words_2", "Button_BuyMore");
            if (ShowAction != null)
                ShowAction();
        }

        public override void Close()
        {
            base.Close();
            if (CloseAction != null)
                CloseAction();

            // Clearing every callback after CloseAction ensures one showing's callbacks never fire
            // during a later showing.
            CoinRefreshAction = null;
            ShowAction = null;
            CloseAction = null;
            ConfirmAction = null;
        }

        void OnBtnCloseRelease(GameObject go)
        {
            Close();
        }

        void OnComfirmRelease(GameObject go)
        {
            // base.Close hides the popup without running CloseAction or clearing the callbacks.
            base.Close();
            if (ConfirmAction != null)
            {
                // A local copy is needed because Close sets ConfirmAction to null before the
                // action runs.
                Action confirm = ConfirmAction;
                Close();
                confirm();
            }
            else
            {
                // The popup's own Close is never called on this path, so CloseAction is not run
                // here and the callbacks are passed to the store instead.
                StorePop.Instance.Show(false);
                StorePop.Instance.CloseAction = CloseAction;
                StorePop.Instance.BalanceChangedAction = CoinRefreshAction;
            }
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
