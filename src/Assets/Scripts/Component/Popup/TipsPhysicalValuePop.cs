/*
 * Shows the energy popup: the current energy, a countdown to the next point, and a button that
 * refills energy for coins. The singleton Instance builds its layout once through Initialize and
 * IntialBuyMore, and keeps references to the labels that later refreshes rewrite. UpdateSelf is
 * the per-frame driver. While energy is below 5, it rewrites the labels about once a second from
 * PhysicalValueBonusData. At 5 or more, it closes the popup and keeps the bonus timestamp near the
 * current time. The buy button either spends coins to set energy to 5, or opens the store and
 * takes back the new balance through CoinRefresh.
 */
using System;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsPhysicalValuePop : Pop
    {
        private static TipsPhysicalValuePop _instance;

        public static TipsPhysicalValuePop Instance
        {
            get
            {
                if (_instance != null) return _instance;

                _instance = UIRoot.list[0].gameObject.AddGo("TipsPhysicalValuePop", "POP").AddComponent<TipsPhysicalValuePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        private GameObject Container;
        private GameObject BuyMoreContainer;

        private UILabel contentLabel;
        private UILabel physicalValuesLabel;
        private UILabel timeLabel;
        private UILabel coinLabel;
        /// <summary>
        /// Coin balance that the buy button compares against the refill cost. Inside this class
        /// only CoinRefresh writes it.
        /// </summary>
        public int CurCoins;

        /// <summary>
        /// Invoked after every label refresh in UpdateSelf and after a successful purchase, so
        /// outside UI can redraw its own energy display.
        /// </summary>
        public Action PhysicalValueRefreshAction;

        public override void Initialize()
        {
            base.Initialize();

            Container = gameObject.AddGo("Container");

            IntialBuyMore();
        }

        /// <summary>
        /// Builds the whole popup under BuyMoreContainer and keeps the three labels whose text
        /// changes later. The coin label shows GameConfig.RefillPhysicalValuesCost, read when the
        /// popup is built.
        /// </summary>
        public void IntialBuyMore()
        {
            BuyMoreContainer = Container.AddGo("BuyMore");
            //背景遮罩
            var spBgMask = BuyMoreContainer.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f), new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            spBgMask.color = new Color(0f, 0f, 0f, 0.5f);
            spBgMask.AddClickTrigger();
            //弹框背景
            var spBg = BuyMoreContainer.AddUISprite("bg", "TRoot", "nocoins", 0, new Vector2(0f, 0f));

            var goButtonClose = spBg.gameObject.AddGo("Close");
            goButtonClose.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            goButtonClose.transform.localPosition = new Vector3(198.0f, 102.0f, 1);
            var buttonClose = goButtonClose.AddGo("btnClose").AddComponent<ButtonEle>();
            buttonClose.Initialize(2, new Vector2(0f, 0f), Res.SpriteGet("RateScreen", "btn_close"));
            buttonClose.OnRelease += OnBtnCloseRelease;

            //标题
            var titleLabel = spBg.gameObject.AddTTLabel("titleLabel", Res.Arial, 30, new Vector2(0f, 92f));
            titleLabel.fontStyle = FontStyle.Bold;
            titleLabel.pivot = UIWidget.Pivot.Center;
            titleLabel.color = new Color(1f, 1f, 1f);
            titleLabel.spacingX = 2;
            titleLabel.spacingY = 4;
            titleLabel.text = Res.WordsGet("words_2", "Tips_Energy");
            //文字内容
            contentLabel = spBg.gameObject.AddTTLabel("contentLabel", Res.Arial, 24, new Vector2(-184.3f, -4f));
            contentLabel.fontStyle = FontStyle.Bold;
            contentLabel.pivot = UIWidget.Pivot.Left;
            contentLabel.color = new Color(1f, 1f, 1f);
            contentLabel.spacingX = 2;
            contentLabel.spacingY = 38;
            contentLabel.text = Res.WordsGet("words_2", "Tips_HaveEnergy");
            // The runs of spaces leave gaps in this static text where physicalValuesLabel and
            // timeLabel sit, at their own fixed positions.
            contentLabel.text += "         " + Res.WordsGet("words_2", "Tips_NextEnergy");
            contentLabel.text += "\n         " + Res.WordsGet("words_2", "Tips_AddEnergy");

            physicalValuesLabel = spBg.gameObject.AddTTLabel("physicalValuesLabel", Res.Arial, 24);
            physicalValuesLabel.fontStyle = FontStyle.Bold;
            physicalValuesLabel.pivot = UIWidget.Pivot.Left;
            physicalValuesLabel.color = new Color(1f, 1f, 1f);
            physicalValuesLabel.spacingX = 2;
            physicalValuesLabel.spacingY = 4;
            // Energy as it is when the popup is built. UpdateSelf rewrites it once a second while
            // energy is below 5.
            physicalValuesLabel.text = PlayerData.Instance.PhysicalValues.ToString();
            physicalValuesLabel.transform.localPosition = new Vector3(-10.87f, 44.1f, 0);

            timeLabel = spBg.gameObject.AddTTLabel("timeLabel", Res.Arial, 24);
            timeLabel.fontStyle = FontStyle.Bold;
            timeLabel.pivot = UIWidget.Pivot.Left;
            timeLabel.color = new Color(1f, 1f, 1f);
            timeLabel.spacingX = 2;
            timeLabel.spacingY = 4;
            // Placeholder until the first refresh in UpdateSelf writes the real countdown.
            timeLabel.text = "00:00";
            timeLabel.transform.localPosition = new Vector3(117.5f, 42.3f, 0);

            coinLabel = spBg.gameObject.AddTTLabel("coinLabel", Res.Arial, 24);
            coinLabel.fontStyle = FontStyle.Bold;
            coinLabel.pivot = UIWidget.Pivot.Left;
            coinLabel.color = Color.yellow;
            coinLabel.spacingX = 2;
            coinLabel.spacingY = 4;
            coinLabel.text = GameConfig.RefillPhysicalValuesCost.ToString();
            coinLabel.transform.localPosition = new Vector3(112.5f, -17.7f, 0);

            var sp_heart1 = BuyMoreContainer.AddUISprite("heart1", "TRoot", "tili_1");
            sp_heart1.transform.localPosition = new Vector3(-36.28f, 52.01f, 0);
            sp_heart1.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);

            var sp_heart2 = BuyMoreContainer.AddUISprite("heart2", "TRoot", "tili_1");
            sp_heart2.transform.localPosition = new Vector3(-148.9f, -8.7f, 0);
            sp_heart2.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            var sp_coin = BuyMoreContainer.AddUISprite("coin", "TRoot", "coin", 0, new Vector2(93.8f, -13.1f));

            var goButtonBuy = spBg.gameObject.AddGo("btnBuy");
            var buttonBuy = goButtonBuy.AddComponent<ButtonEle>();
            buttonBuy.Initialize(2, new Vector2(0f, -84.0f), Res.SpriteGet("TRoot", "btn_sure"));
            buttonBuy.OnRelease += OnBtnBuyMoreRelease;
        }

        string _sceneName = string.Empty;
        /// <summary>
        /// Passes false to base.Show, so the popup stays open until a button or UpdateSelf closes
        /// it. A panel depth of 200 makes it sort above panels with a lower depth.
        /// </summary>
        public void Show(string sceneName)
        {
            _sceneName = sceneName;
            base.Show(false);
            this.GetComponent<UIPanel>().depth = 200;
        }

        private TimeSpan timeSpanLeft;
        /// <summary>
        /// Seconds until the next periodic step in UpdateSelf. It is 60 while energy is full and at
        /// most 1 otherwise.
        /// </summary>
        private float delay = 0;

        /// <summary>
        /// Assigned as the store's balance-changed callback, so CurCoins follows purchases made in
        /// the store.
        /// </summary>
        void CoinRefresh()
        {
            CurCoins = PlayerData.Instance.Coins;
        }

        void OnBtnCloseRelease(GameObject go)
        {
            Close();
        }

        void OnBtnBuyMoreRelease(GameObject go)
        {
            // Energy that is already full needs no refill, so the button only closes the popup.
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                Close();
            }
            else
            {
                if (CurCoins >= GameConfig.RefillPhysicalValuesCost)
                {
                    PlayerData.Instance.Coins -= GameConfig.RefillPhysicalValuesCost;
                    // A refill always sets energy to exactly 5, whatever value it had below 5.
                    PlayerData.Instance.PhysicalValues = 5;
                    // Resetting the bonus timestamp restarts the regeneration countdown from this
                    // moment.
                    PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime = DateTime.Now;
                    if (PhysicalValueRefreshAction != null)
                        PhysicalValueRefreshAction();
                    Close();
                    // Closes first and then saves, so the coin, energy and timestamp changes are
                    // persisted together under the named save key.
                    GameRoot.Instance.DataSave("PlayerData_PhysicalValueBonusData");
                }
                else
                {
                    // Not enough coins: opens the store in its place and leaves this popup as it
                    // is.
                    StorePop.Instance.Show(false);
                    StorePop.Instance.BalanceChangedAction = CoinRefresh;
                }
            }
        }

        /// <summary>
        /// Runs base.Update only while the popup is visible. The energy bookkeeping below runs
        /// either way, so the caller can drive it every frame.
        /// </summary>
        public void UpdateSelf()
        {
            if (gameObject.activeSelf)
                base.Update();
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                if (gameObject.activeSelf)
                    Close();
                // While energy is full this branch runs roughly once every 60 seconds.
                if (delay > 0)
                    delay -= Time.deltaTime;
                else
                {
                    delay = 60;
                    // Moves a stale timestamp up to now, so regeneration measures from about the
                    // time energy dropped below full rather than from an old time.
                    if (DateTime.Now - PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime > TimeSpan.FromMinutes(1))
                        PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime = DateTime.Now;
                }
            }
            else
            {
                // A delay of 60 left over from the full branch is cut to 1, so the labels refresh
                // within a second after energy drops below 5.
                if (delay > 1)
                    delay = 1;
                else if (delay > 0)
                    delay -= Time.deltaTime;
                else
                {
                    delay = 1;
                    timeSpanLeft = PhysicalValueBonusData.Instance.GetPhysicalValueBonusTimeSpan();
                    physicalValuesLabel.text = PlayerData.Instance.PhysicalValues.ToString();
                    // Formats the minutes and seconds parts with two digits, for example 4 minutes
                    // 7 seconds gives "04:07".
                    timeLabel.text = timeSpanLeft.Minutes.ToString("D2") + ":" + timeSpanLeft.Seconds.ToString("D2");
                    if (PhysicalValueRefreshAction != null)
                        PhysicalValueRefreshAction();
                }
            }
        }
    }
}
