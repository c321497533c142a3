/*
 * Builds and runs the coin store popup. A lazily created singleton lays out a scrolling list of
 * coin packs from three parallel arrays, and each buy button's object name carries the product id
 * that is passed to IAPInterface. Purchase results from IAPInterface hide the spinner, and a
 * successful one refreshes the balance from PlayerData. While the popup is shown, it listens to
 * VungleScript's playable event and, within a daily limit, shows a floating heart button that
 * plays a video ad and grants 30 coins when the ad reports success. Show wires up the ad listener
 * and the banner and Close undoes them, so the two calls must be paired.
 */
using System;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public class StorePop: Pop
    {
        /// <summary>
        /// Created on the first access of Instance and reused after that.
        /// </summary>
        private static StorePop _instance;
        /// <summary>
        /// IAPCOUNT, IAPREVENUE and IAPID are read by the same index i in Initialize, so they must
        /// keep equal length and matching order, and the loop count comes from IAPCOUNT; for
        /// example, index 1 gives a row of 850 coins priced $2.99.
        /// </summary>
        public static readonly int[] IAPCOUNT=new[]{220,850,3000,12000,50000};
        public static readonly float[] IAPREVENUE = new[] {0.99f, 2.99f, 9.99f, 29.99f, 99.99f };
        public static readonly string[] IAPID=new[]{"com.melrarel.bubble.220","com.melrarel.bubble.850","com.melrarel.bubble.3000","com.melrarel.bubble.12000","com.melrarel.bubble.50000"};
        private readonly Vector2 _balancePosition = new Vector2(0, 305);
        private NumberEle _balanceNumberEle;
        public Vector2 ItemPanelPosition = new Vector2(0, -60);
        public Vector2 ItemPanelSize = new Vector2(440, 680);
        public Vector2 ItemStartPosition = new Vector2(-148, 280);
        public Vector2 ItemLineHeight = new Vector2(0, -110);
        public Vector2 ItemImageWidth = new Vector2(70, 0);
        public Vector2 ItemNameWidth = new Vector2(238, 0);
        /// <summary>
        /// Null until the first playable-ad event passes the checks in Vungle_adPlayableEvent;
        /// after that it is only hidden and shown again.
        /// </summary>
        private GameObject videoFreeHeart;
        private ButtonEle btnVideoFreeHeart;
        private UI2DSprite loading;
        /// <summary>
        /// Accumulated spinner angle in degrees, lowered by Update while the loading sprite is
        /// active.
        /// </summary>
        private float ro_z = 0;
        private UIPanel _itemPanel;
        /// <summary>
        /// Invoked by OnCurrencyBalanceChanged and cleared on every Show and Close, so a caller has
        /// to set it after Show.
        /// </summary>
        public Action BalanceChangedAction;
        /// <summary>
        /// Invoked by Close and then cleared, so each assignment fires at most once.
        /// </summary>
        public Action CloseAction;
        /// <summary>
        /// Found by name under the scene's Canvas on the first Show and cached for later calls.
        /// </summary>
        private Transform storeBanner;

        /// <summary>  
        /// StorePop单例  
        /// </summary>  
        public static StorePop Instance
        {
            get
            {
                // Creates the popup under the first UIRoot on first use and runs Initialize once;
                // later calls return the cached instance.
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("StorePop", "POP").AddComponent<StorePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            //遮罩
            var bgMask = gameObject.AddUISprite("bg", "Background", "di");
            // The empty delegate gives the full-screen mask a click handler that does nothing; the
            // balance display and the item list are parented to this mask.
            bgMask.AddClickTrigger(new EventDelegate());

            // The four background pieces share depth 99 and are placed by their pivots at the top,
            // the two lower corners and the bottom of a frame that spans y from 400 to -400.
            var up=gameObject.AddUISprite("bg_up", "Background", "Scene_4_2_01", 99);
            up.pivot=UIWidget.Pivot.Top;
            up.transform.localPosition=new Vector3(0,400,0);
            var up_l = gameObject.AddUISprite("bg_up_l", "Background", "Scene_4_2_02", 99);
            up_l.pivot = UIWidget.Pivot.BottomLeft;
            up_l.transform.localPosition = new Vector3(-240, -260, 0);
            var up_r = gameObject.AddUISprite("bg_up_r", "Background", "Scene_4_2_03", 99);
            up_r.pivot = UIWidget.Pivot.BottomRight;
            up_r.transform.localPosition = new Vector3(240, -260, 0);
            var up_d = gameObject.AddUISprite("bg_up_d", "Background", "Scene_4_2_04", 99);
            up_d.pivot = UIWidget.Pivot.Bottom;
            up_d.transform.localPosition = new Vector3(0, -400, 0);

            //CoinLoading
            loading = gameObject.AddUISprite("loading", "TRoot", "loadingIcon", 110);
            loading.gameObject.SetActive(false);

            var balanceObj = bgMask.gameObject.AddGo("balanceObj");
            balanceObj.transform.localPosition = _balancePosition;
            var balance = balanceObj.AddUISprite("balance", "TRoot", "coins", 0);
            balance.type=UIBasicSprite.Type.Sliced;
            // The sliced border keeps the ends of the coin frame from stretching when its width is
            // forced to 280.
            balance.border=new Vector4(50,15,50,15);
            balance.width = 280;
            _balanceNumberEle = balanceObj.AddGo("Go").AddComponent<NumberEle>();
            _balanceNumberEle.Initialize();
            _balanceNumberEle.numberLabel.color = Color.white;
            _balanceNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            _balanceNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;

            var itemListObj = bgMask.gameObject.AddGo("itemListObj");
            itemListObj.transform.localPosition = ItemPanelPosition;

            // The scroll view starts 8 above the popup panel's depth; Show later moves it to 20
            // above.
            _itemPanel = itemListObj.AddScrollView(ItemPanelSize,Panel.depth+8);
            for (int i = 0; i < IAPCOUNT.Length; i++)
            {
                var item = _itemPanel.gameObject.AddGo(IAPID[i]);
                // Each row steps down by ItemLineHeight. For i = 2 the row sits at (-148, 280) +
                // (0, -220) = (-148, 60), the name label at (-78, 60) after adding ItemImageWidth,
                // and the buy button at (160, 60) after also adding ItemNameWidth.
                item.transform.localPosition = ItemStartPosition + ItemLineHeight*i;
                item.AddUISprite("item", "Store", "coins_" + IAPCOUNT[i]);
                var sprite=item.AddUISprite("bubble", "homepage", "paopao",1);
                sprite.alpha = 0.7f;
                sprite.transform.localScale=new Vector3(0.42f,0.42f);
                // Unity's integer Random.Range excludes its maximum, so each row draws values from
                // 8 to 11, 4 to 7 and -3 to 2, which lets the rows float out of step.
                item.AddComponent<UpDownEff>().Intial(ItemStartPosition + ItemLineHeight * i, UnityEngine.Random.Range(8, 12), UnityEngine.Random.Range(4, 8), UnityEngine.Random.Range(-3, 3), 1);
                // The label and the button are children of the scroll panel, not of the row
                // object, so whatever UpDownEff does to the row's transform does not carry over to
                // them.
                var nameLabel = _itemPanel.gameObject.AddTTLabel("name", Res.Arial, 22f, new Vector2());
                nameLabel.spacingX = 1;
                nameLabel.spacingY = 4;
                nameLabel.color = new Color(0.97647f, 0.992156f, 0.756862f);
                nameLabel.fontStyle = FontStyle.Bold;
                nameLabel.pivot = UIWidget.Pivot.Left;
                nameLabel.transform.localPosition = ItemStartPosition + ItemLineHeight * i+ItemImageWidth;
                nameLabel.text = IAPCOUNT[i]+" coins";
                // The button's object name is "buy_" followed by the product id, and
                // OnButtonBuyRelease strips that prefix to get the id back, so this naming must
                // stay in this form.
                var btn = _itemPanel.gameObject.AddGo("buy_" + IAPID[i]).AddComponent<ButtonEle>();
                btn.Initialize(2, ItemStartPosition + ItemLineHeight*i + ItemImageWidth + ItemNameWidth,
                    Res.SpriteGet("TRoot", "unlock_btn"));
                btn._backSprite.type=UIBasicSprite.Type.Sliced;
                btn._backSprite.border=new Vector4(20,10,20,10);
                btn._backSprite.width=120;
                btn.OnPress += OnButtonBuyPress;
                btn.OnDragOut += OnButtonBuyDragOut;
                btn.OnRelease += OnButtonBuyRelease;
                var priceLabel = btn.gameObject.AddTTLabel("price", Res.Arial, 22f, new Vector2(0,-3));
                priceLabel.spacingX = 1;
                priceLabel.spacingY = 4;
                priceLabel.color = Color.white;
                priceLabel.fontStyle = FontStyle.Bold;
                priceLabel.pivot = UIWidget.Pivot.Center;
                // The price is the float's default string, for example "$9.99" for index 2.
                priceLabel.text = "$"+IAPREVENUE[i];
            }
            // These handlers are attached once here, because Initialize runs only once per
            // instance, and they stay attached for the popup's lifetime.
            IAPInterface.Init.OnPurchaseFailed += onPurchaseFailed;
            IAPInterface.Init.OnPurchaseSuccessful += onPurchaseSuccessful;
        }

        private void onPurchaseFailed(string result)
        {
            loading.gameObject.SetActive(false);
        }

        /// <summary>
        /// The balance is read again from PlayerData through Intial; the result string is not used.
        /// </summary>
        private void onPurchaseSuccessful(string result)
        {
            Intial();
            loading.gameObject.SetActive(false);
            
        }
        /// <summary>
        /// Refreshes the balance label from PlayerData.Coins and calls LoadLevelCheck(false); Close
        /// makes the matching call with true.
        /// </summary>
        public void Intial()
        {
            _balanceNumberEle.SetNumber(PlayerData.Instance.Coins);
            AdHelper.Init.LoadLevelCheck(false);
        }

        protected override void Update()
        {
            base.Update();
            // On every frame the heart is missing or hidden, the playable check runs again with
            // VungleScript's current Playable flag, so the heart can reappear without waiting for
            // a new event.
            if (videoFreeHeart == null || !videoFreeHeart.gameObject.activeSelf)
            {
                Vungle_adPlayableEvent(null, new ADEventArgs(VungleScript.Init.Playable));
            }
            if (loading.gameObject.activeSelf)
            {
                // ro_z drops by 3 degrees per frame around the z axis, so one full turn takes 120
                // frames.
                loading.transform.rotation = Quaternion.AngleAxis(ro_z, Vector3.forward);
                ro_z -= 3;
            }
           
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // Stacks this popup 14 render-queue slots and 14 depth units above the last entry of
            // PopList, and the item list 20 above that; for example, a top depth of 10 gives 24
            // for the popup and 44 for the list.
            Panel.startingRenderQueue = PopList[PopList.Count - 1].Panel.startingRenderQueue + 14;
            Panel.depth = PopList[PopList.Count - 1].Panel.depth + 14;
            _itemPanel.depth = Panel.depth + 20;
            // Clears any callback left over from an earlier opening before the balance is
            // refreshed.
            BalanceChangedAction = null;
            Intial();
            if (storeBanner == null)
            {
                var canvas = GameObject.Find("Canvas").transform;
                storeBanner = canvas.Find("storeBanner");
            }
            storeBanner.gameObject.SetActive(true);
            storeBanner.localPosition = new Vector3(0, -340, 0);
            // Runs the check once right away with the current Playable flag and then subscribes;
            // Close removes this same subscription.
            Vungle_adPlayableEvent(null, new ADEventArgs(VungleScript.Init.Playable));
            VungleScript.Init.adPlayableEvent += Vungle_adPlayableEvent;
        }
        public override void Close()
        {
            base.Close();
            // The LoadLevelCheck(true) counterpart to Intial runs before CloseAction, and both
            // callbacks are cleared only after CloseAction has run.
            AdHelper.Init.LoadLevelCheck(true);
            if (CloseAction != null)
            {
                CloseAction();
            }
            BalanceChangedAction = null;
            CloseAction = null;
            storeBanner.gameObject.SetActive(false);
            VungleScript.Init.adPlayableEvent -= Vungle_adPlayableEvent;
        }

        private void Vungle_adPlayableEvent(object sender, ADEventArgs args)
        {
            // The heart is considered only when the event reports a playable ad and PlayableTime
            // is above 30.
            if (args.Result && VungleScript.Init.PlayableTime > 30f)
            {
                // A stored claim time from an earlier day resets the daily count to 0 and records
                // the current time.
                if (PlayerData.Instance.GetFreeCoinTime.Date != DateTime.Today)
                {
                    PlayerData.Instance.GetFreeCoinTime = DateTime.Now;
                    PlayerData.Instance.GetFreeCoinCount = 0;
                }
                // The check allows counts 0 through 5, so on a fresh day the heart can pay out six
                // times; after the sixth reward the count is 6 and the heart stays hidden until
                // the date changes.
                if (PlayerData.Instance.GetFreeCoinCount <= 5)
                {
                    // The heart button is built only once, at (160, 340) with its own floating
                    // effect; later passes just reactivate it.
                    if (videoFreeHeart == null)
                    {
                        videoFreeHeart = gameObject.AddGo("VideoFreeHeart");
                        btnVideoFreeHeart=videoFreeHeart.AddComponent<ButtonEle>();
                        btnVideoFreeHeart.Initialize(102,new Vector2(160,340) ,Res.SpriteGet("Store","free_heart",false));
                        videoFreeHeart.AddComponent<UpDownEff>().Intial(new Vector2(160, 340), UnityEngine.Random.Range(8, 12), UnityEngine.Random.Range(4, 8), UnityEngine.Random.Range(-3, 3), 1);
                        btnVideoFreeHeart.OnRelease += OnVungleRelease;
                    }
                    else
                    {
                        videoFreeHeart.SetActive(true);
                    }
                }
            }
        }

        void OnVungleRelease(GameObject go)
        {
            if (VungleScript.Init.Playable)
            {
                // Removing the handler before adding it keeps a single subscription even if the
                // heart is tapped several times before an ad finishes.
                VungleScript.Init.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
                VungleScript.Init.onAdFinishedEvent += Vungle_onAdFinishedEvent;
                // PlayAd is queued on the main thread through Loom instead of being called
                // directly.
                Loom.QueueOnMainThread(VungleScript.Init.PlayAd);
            }
        }
        
        private void ADFinished(bool isSecc)
        {
            // Hides the heart. On success it adds 30 coins, counts one daily claim and refreshes
            // the label, after which Update may show the heart again if the count still allows.
            videoFreeHeart.SetActive(false);
            if (isSecc)
            {
                PlayerData.Instance.Coins += 30;
                PlayerData.Instance.GetFreeCoinCount++;
                _balanceNumberEle.SetNumber(PlayerData.Instance.Coins);
            }
        }

        private void Vungle_onAdFinishedEvent(object sender, ADEventArgs args)
        {
            // The result is checked inside the queued delegate so that ADFinished, which changes
            // Unity objects, runs on the main thread. A failed result leaves the heart visible,
            // and the handler removes itself so each tap gives at most one reward.
            Loom.QueueOnMainThread(delegate
            {
                if (args.Result)
                {
                    ADFinished(true);
                }
            });
            VungleScript.Init.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
        }
        void OnBackRelease(GameObject go)
        {
            Close();
        }
        void OnButtonBuyPress(GameObject go)
        {
            // Press, drag-out and release all set the button's scale back to 1.
            go.transform.localScale = new Vector3(1f,1f,1f);
        }
        void OnButtonBuyDragOut(GameObject go)
        {
            go.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        void OnButtonBuyRelease(GameObject go)
        {
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            try
            {
                // Removing the "buy_" prefix from the button name gives the IAPID entry; any
                // exception from the buy call is logged and hides the spinner.
                var itemId = go.name.Substring("buy_".Length);
                IAPInterface.Init.Buy(itemId);
            }
            catch (Exception e)
            {
                loading.gameObject.SetActive(false);
                UnityEngine.Debug.LogError(e.Message);
            }
        }
        public void OnCurrencyBalanceChanged()
        {
            // Refreshes the balance label, then runs BalanceChangedAction if it was set after
            // Show.
            _balanceNumberEle.SetNumber(PlayerData.Instance.Coins);
            print("XXXXXXXXXXXXXXXXXXXXXXXXXXXX");
            if (BalanceChangedAction != null)
            {
                BalanceChangedAction();
            }
        }
    }
}
