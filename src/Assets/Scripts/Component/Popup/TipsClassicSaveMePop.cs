/*
 * Shows a modal save-me offer with a five-second countdown during a classic game. Intial sets
 * whether the save is free and what it costs; Show disables the current game page, and Close
 * re-enables it and clears the three callbacks. Pressing the save button either runs SaveAction
 * and closes, or, when coins are short, opens TipsPop and pauses the countdown until TipsPop
 * closes. Tapping the mask, pressing Escape or letting the countdown run out all go through
 * OnBtnCloseRelease, which saves when the offer is free and runs UnSaveAction otherwise.
 */
using System;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsClassicSaveMePop : Pop
    {
        private static TipsClassicSaveMePop _instance;
        private GameObject Container;
        private UILabel SaveMeCostLabel;
        private UILabel SaveMeTimeLabel;
        /// <summary>
        /// Set by Intial; it decides both the cost and what closing without pressing the button
        /// does.
        /// </summary>
        public bool isFree;
        public int Cost;
        public bool leftTimeEnable = true;
        /// <summary>
        /// Seconds left on the countdown; Intial resets it to 5, and Update counts it down only
        /// while leftTimeEnable is true.
        /// </summary>
        public float leftTime = 5;
        public Action CoinRefreshAction;
        public Action SaveAction;
        public Action UnSaveAction;
        /// <summary>  
        /// TipsClassicSaveMePop单例  
        /// </summary>  
        public static TipsClassicSaveMePop Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("TipsClassicSaveMePop", "POP").AddComponent<TipsClassicSaveMePop>();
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
            bgMask.AddClickTrigger(new EventDelegate(BtnCloseRelease));
            var btnSaveMe = Container.AddGo("btnSaveMe").AddComponent<ButtonEle>();
            btnSaveMe.Initialize(2, new Vector2(0, -70.6f), Res.SpriteGet("TRoot","btn_saveme"));
            btnSaveMe.OnRelease += this.OnBtnSaveMeRelease;
            SaveMeCostLabel = btnSaveMe._backSprite.gameObject.AddTTLabel("SaveMeCostLabel", Res.Arial, 26f, new Vector2(0, -2));
            SaveMeCostLabel.fontStyle = FontStyle.Bold;
            SaveMeCostLabel.pivot = UIWidget.Pivot.Center;
            SaveMeCostLabel.color = Color.yellow;
            SaveMeCostLabel.spacingX = 2;
            SaveMeCostLabel.spacingY = 2;
            // Initial cost text and a countdown of "5", shown until Intial and Update overwrite
            // them.
            SaveMeCostLabel.text = GameConfig.SaveMeCost.ToString();
            SaveMeCostLabel.transform.localPosition=new Vector3(-6f, -27.3f);
            SaveMeTimeLabel = btnSaveMe._backSprite.gameObject.AddTTLabel("SaveMeTimeLabel", Res.Arial, 28f, new Vector2(0, -2));
            SaveMeTimeLabel.fontStyle = FontStyle.Bold;
            SaveMeTimeLabel.pivot = UIWidget.Pivot.Center;
            SaveMeTimeLabel.color = Color.white;
            SaveMeTimeLabel.spacingX = 2;
            SaveMeTimeLabel.spacingY = 4;
            SaveMeTimeLabel.text ="5";
            SaveMeTimeLabel.transform.localPosition = new Vector3(54.6f, -27.3f);
        }
        public void Intial(bool inIsFree)
        {
            // Call this before Show: it sets the cost, resets the countdown to 5 seconds and
            // re-enables it; without it the previous leftTime carries over.
            isFree = inIsFree;
            if (isFree)
            {
                SaveMeCostLabel.text = Res.WordsGet("words_1", "FreeSaveMe");
                Cost = 0;
            }
            else
            {
                // The paid cost scales with ClassicGameConfig.useSaveTime; for example, a
                // SaveMeCost of 10 with a useSaveTime of 2 gives 20 coins.
                SaveMeCostLabel.text = (GameConfig.SaveMeCost * ClassicGameConfig.useSaveTime).ToString();
                Cost = GameConfig.SaveMeCost * ClassicGameConfig.useSaveTime;
            }
            leftTimeEnable = true;
            leftTime = 5;
        }
        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            GameUnEnable();
        }
        public override void Close()
        {
            base.Close();
            GameEnable();
            CoinRefreshAction = null;
            SaveAction = null;
            UnSaveAction = null;
        }

        private void BtnCloseRelease()
        {
            OnBtnCloseRelease(null);
        }
        private void OnBtnCloseRelease(GameObject go)
        {
            // Closing a free offer still runs SaveAction, so a free save is granted even when the
            // player declines.
            if (isFree)
            {
                if (SaveAction!=null)
                {
                    SaveAction();
                }
            }
            else
            {
                if (UnSaveAction != null)
                {
                    UnSaveAction();
                }
            }
            Close();
        }
        private void OnBtnSaveMeRelease(GameObject go)
        {
            // When Coins is below Cost, TipsPop opens with hooks that pause the countdown while it
            // is open and resume it when it closes, and it receives CoinRefreshAction; this popup
            // stays open, and no coins are deducted in this method.
            if (PlayerData.Instance.Coins < Cost)
            {
                TipsPop.Instance.ShowAction = LeftTimeUnEnable;
                TipsPop.Instance.CloseAction = LeftTimeEnable;
                TipsPop.Instance.CoinRefreshAction = CoinRefreshAction;
                TipsPop.Instance.Show(false);
            }
            else
            {
                if (SaveAction != null)
                {
                    SaveAction();
                }
                Close();
            }

       
        }

        public void GameUnEnable()
        {
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.enabled = false;
            }
        }

        public void GameEnable()
        {
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.enabled = true;
            }
        }

        public void LeftTimeUnEnable()
        {
            leftTimeEnable = false;
        }
        public void LeftTimeEnable()
        {
            leftTimeEnable = true;
        }

        protected override void Update()
        {
            // Escape counts only when this popup is GameRoot's current pop; this Update does not
            // call base.Update.
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance.CurPop == this)
            {
                OnBtnCloseRelease(null);
            }
            if (leftTimeEnable)
            {
                if (leftTime>0)
                {
                    leftTime -= UnityEngine.Time.deltaTime;
                    // The label is rewritten only when the rounded value changes; for example,
                    // 4.51 shows "5" and 4.49 shows "4", so the label reads "0" during roughly the
                    // last half second.
                    if (SaveMeTimeLabel.text!=leftTime.ToString("f0"))
                    {
                        SaveMeTimeLabel.text = leftTime.ToString("f0");
                    }
                }
                else
                {
                    // When the countdown reaches zero, the offer closes as if the mask had been
                    // tapped.
                    OnBtnCloseRelease(null);
                }
            }
       
        }



    }
}
