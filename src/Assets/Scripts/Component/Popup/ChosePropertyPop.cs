/*
 * Runs the popup shown before a level starts, where the player picks up to three boosts and sees
 * their coin and stamina balances with buttons to add more. Instance builds the popup on first
 * use, and Initialize creates all of its widgets once; Intial is then called on each opening to
 * bind the scene and level data, restore the last boost choice and reset the play state.
 * RefreshCoin shows the coin total minus the cost of the boosts now selected, but it spends
 * nothing: coins leave PlayerData only when play is confirmed. For the endless scene, play starts
 * at once. For the five classic scenes, Update animates a heart along a Bézier path, takes one
 * stamina point partway through, and then ToPlayGame opens the level. Escape goes back to the page
 * the scene came from.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts;

namespace Assets.Scripts.Component.Popup
{
    public class ChosePropertyPop : Pop
    {
        private static int _popupCount;
        /// <summary>
        /// Set by Show when autoClose is true and cleared by Update or by pressing play; it is
        /// static, so its state belongs to the class rather than to one popup object.
        /// </summary>
        private static bool _adEnabled = false;
        /// <summary>
        /// RealTime timestamp taken in Show; Update compares it against GameRoot.PropAdDelay to
        /// clear _adEnabled once that many seconds have passed.
        /// </summary>
        private static float _adDelayStartTime = 0;

        /// <summary>
        /// Assigned in Intial; Intial itself and most handlers read CurSceneData.SceneName without
        /// a null check, so Intial must succeed before the popup gets any input.
        /// </summary>
        public SceneData CurSceneData = null;
        public SceneLevelData CurSceneLevelData = null;
        public LevelData CurLevelData = null;

        private static ChosePropertyPop _instance;

        //top
        public int nowCoin;
        /// <summary>
        /// Its tarNumber holds the displayed balance after pending boosts are subtracted; other
        /// popups are handed that value rather than the raw PlayerData coins.
        /// </summary>
        NumberEle coinNumberEle;                //金币余额Element对象

        GameObject coinAddGo;
        ButtonEle btnCoinAdd;                   //金币添加Button对象Element

        NumberEle physicalValuesNumberEle;      //体力值余额Element对象

        GameObject physicalValuesAddGo;
        ButtonEle btnphysicalValuesAdd;          //体力值添加Button对象Element

        TintAlphaEle tintAlphaEle;              //体力值加号按钮闪烁Element

        /// <summary>
        /// Points at the mode's shared takePros list itself, so clearing takePros on play also
        /// empties what this field sees.
        /// </summary>
        private List<int> PropTake;
        GameObject topGo;
        List<GameObject> topItemList;
        UIPanel topPanel;
        UIScrollView topUIScrollView;
        /// <summary>
        /// Cursor for laying out boost items: it starts at x = -140 and advances by topItemWidth,
        /// giving x = -140, 10 and 160 for the three items.
        /// </summary>
        Vector3 topItemLeftPosition;
        float topItemWidth;

        /// <summary>
        /// Four control points of a cubic Bézier curve: it starts where flyHeart is first placed
        /// and ends at the point the landing clamp pins it to.
        /// </summary>
        private List<Vector3> flyHeartPath = new List<Vector3>();

        /// <summary>
        /// Scales how fast the curve parameter grows; Intial resets it to 0.05 on every opening.
        /// </summary>
        private float toPlayAddSpeed = 0.05f;

        ButtonEle btnPlay;
        UI2DSprite flyHeart;

        GameObject delayGo;

        /// <summary>
        /// True while the heart animation runs; Update calls PlayRedusePowerEffect only while it is
        /// set, and it also cancels the ad flag.
        /// </summary>
        bool _toPlay = false;

        /// <summary>
        /// Bézier parameter of the heart; the animation ends once it reaches 1.2, so it runs past
        /// the usual 0..1 range, and the y clamp keeps the heart at its landing spot for that extra
        /// stretch.
        /// </summary>
        float toPlayTime = 0.0f;
        /// <summary>
        /// Seconds since the animation began; since the parameter grows by this times
        /// toPlayAddSpeed each frame, the heart speeds up as it flies.
        /// </summary>
        float toPlayRiseTime = 0.0f;
        /// <summary>
        /// Makes sure stamina is taken only once per animation, on the first frame the parameter
        /// reaches 0.1.
        /// </summary>
        bool toPlaySetPow = false;



        /// <summary>
        /// Lazy singleton: the first access creates the GameObject, adds the component and runs
        /// Initialize, so later accesses reuse the same popup.
        /// </summary>
        public static ChosePropertyPop Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Needs at least one NGUI UIRoot to exist, because the popup is attached to
                    // the first one.
                    GameObject gameObject = UIRoot.list[0].gameObject.AddGo("ChosePropertyPop", "POP");
                    _instance = gameObject.AddComponent<ChosePropertyPop>();
                    _instance.Initialize();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Builds every widget, places the three boost items and subscribes to purchase events;
        /// Instance calls it when it creates the popup.
        /// </summary>
        public override void Initialize()
        {
            //创建遮罩
            base.Initialize();
            // Full-screen mask sized to the root's manual resolution, so the dark tint covers
            // everything behind the popup.
            UI2DSprite bgMask = gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0, 0), new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            bgMask.color = new Color(0, 0, 0, 0.7f);

            UI2DSprite bg = gameObject.AddUISprite("bg", "choose_bg", "unlock_bg", 1, new Vector2(0, 0));
            bg.height = 480;
            UI2DSprite bgTitle = gameObject.AddUISprite("bgTitle", "Protack", "title", 2, new Vector2(0, 180));
            bgTitle.transform.localScale = Vector3.one*0.85f;
            UI2DSprite coins2DSprite = gameObject.AddUISprite("coins2DSprite", "Protack", "coins", 2, new Vector2(-115.5f, 108));
            UI2DSprite heart2DSprite = gameObject.AddUISprite("heart2DSprite", "Protack", "heart", 2, new Vector2(116.6f, 108));
            //金币
            GameObject coinGo = gameObject.AddGo("coinGo");
            coinGo.transform.localPosition = new Vector3(-98f, 110f, 0f);
            //金币余额标签
            GameObject coinNumberGo = coinGo.AddGo("coinLabel");
            coinNumberEle = coinNumberGo.AddComponent<NumberEle>();
            coinNumberEle.Initialize();
            coinNumberEle.transform.localPosition = new Vector3(-14, -6, 0);
            coinNumberEle.numberLabel.trueTypeFont = Res.Arial;
            coinNumberEle.numberLabel.fontSize = 28;
            coinNumberEle.numberLabel.color = new Color(1, 0.90196f, 0, 1);
            coinNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            coinNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            coinNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            // Starts from the raw PlayerData balance; Intial and RefreshCoin later replace it with
            // the balance after pending boosts.
            coinNumberEle.SetNumber(PlayerData.Instance.Coins);
            nowCoin = PlayerData.Instance.Coins;
            //金币添加按钮
            coinAddGo = coinGo.AddGo("coinAddGo");
            btnCoinAdd = coinAddGo.AddComponent<ButtonEle>();
            btnCoinAdd.Initialize(2, new Vector2(65, 0), Res.SpriteGet("Protack", "btn_add", false), Res.SpriteGet("Protack", "btn_add_on", false), null, true);
            btnCoinAdd.OnRelease += OnCoinAddRelease;


            //体力
            GameObject physicalValuesGo = gameObject.AddGo("PhysicalValuesGo");
            physicalValuesGo.transform.localPosition = new Vector3(126.9f, 110.0f, 0.0f);
            //体力余额标签
            GameObject physicalValuesNumberGo = physicalValuesGo.AddGo("physicalValuesNumberEle");
            physicalValuesNumberEle = physicalValuesNumberGo.AddComponent<NumberEle>();
            physicalValuesNumberEle.Initialize();
            physicalValuesNumberEle.transform.localPosition = new Vector3(-6.28f, -5.4f, 0);
            physicalValuesNumberEle.numberLabel.trueTypeFont = Res.Arial;
            physicalValuesNumberEle.numberLabel.fontSize = 28;
            physicalValuesNumberEle.numberLabel.color = new Color(1, 0.90196f, 0, 1);
            physicalValuesNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            physicalValuesNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            physicalValuesNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);

            //体力添加按钮
            physicalValuesAddGo = physicalValuesGo.AddGo("physicalValuesAddGo");
            btnphysicalValuesAdd = physicalValuesAddGo.AddComponent<ButtonEle>();
            btnphysicalValuesAdd.Initialize(16, new Vector2(49.99f, 0f), Res.SpriteGet("Protack", "btn_add", false), Res.SpriteGet("Protack", "btn_add_on", false), null, true);
            btnphysicalValuesAdd.OnRelease += OnPhysicalValuesAddRelease;
            //闪烁指示灯
            tintAlphaEle = physicalValuesGo.AddGo("tintAlphaEle").AddComponent<TintAlphaEle>();
            // Glow overlay behind the stamina counter; PhysicalValuesRefresh turns it on when
            // stamina is zero or less.
            tintAlphaEle.Initialize(Res.SpriteGet("TRoot", "power_glow", false), 18, 1.8f);
            tintAlphaEle.transform.localPosition = new Vector3(-4.5f,-1.7f, 0);
            // Starts with the glow off until the first stamina refresh says otherwise.
            tintAlphaEle.IsTintAlpha = false;

            //纯色背景-->用于判断道具是否超过范围
            UI2DSprite topMask = gameObject.AddUISprite("topMask", "Protack", "bg_boosts_sim", 10, new Vector2(0, -20f), new Vector4(25, 25, 25, 25), new Vector2(440, 180));
            //scorllView panel
            topGo = topMask.gameObject.AddGo("topPanel");
            topGo.transform.localPosition = new Vector3(0, 15, 0);
            // Clipped scroll panel at depth 21 holding the boost items; it is slightly wider than
            // the three items need, so a small horizontal drag is possible.
            topPanel = topGo.AddScrollView(new Vector2(434, 200), 21);

            //添加限位
            topUIScrollView = topPanel.GetComponent<UIScrollView>();
            // Locks dragging to the horizontal axis, the direction the items are laid out in.
            topUIScrollView.movement = UIScrollView.Movement.Horizontal;


            topItemList = new List<GameObject>();
            topItemLeftPosition = new Vector3(-140, 0, 0);
            topItemWidth = 150f;

            //道具元素创建
            for (int i = 0; i < 3; i++)
            {
                // Creates items 1, 2 and 3, 150 units apart; each keeps callbacks into this popup
                // so that selecting or changing it recomputes the coin display.
                PropUpEle propUpEle = topPanel.gameObject.AddGo("item").AddComponent<PropUpEle>();
                propUpEle.Initialize(i + 1);      //（根据PropIndex）设置图片、等级、字体和价格
                propUpEle.Select = PropSelect;      //选择时调用PropSelect
                propUpEle.SetPropSprite();          //设置图片和等级
                // Lets an item ask the popup to recompute the balance after its own count changes.
                propUpEle.CoinRefreshAction = RefreshCoin;
                propUpEle.transform.localPosition = topItemLeftPosition;
                topItemList.Add(propUpEle.gameObject);
                topItemLeftPosition += new Vector3(topItemWidth, 0, 0);
            }

            //初始化滑动面板在中间位置
            topPanel.GetComponent<UIScrollView>().SetDragAmount(0.5f, 0, false);

            //play
            btnPlay = gameObject.AddGo("btnPlay").AddComponent<ButtonEle>();
            btnPlay.Initialize(2, new Vector2(0f, -178f), Res.SpriteGet("Protack", "btn_play3", false), null, null, true);
            // OnPress fires before OnRelease, so touching play clears the ad flag before the play
            // logic runs.
            btnPlay.OnPress += OnAdDisable;
            btnPlay.OnRelease += OnPlayRelease;

            //飞体力
            UIPanel flyHeartPanel = gameObject.AddGo("flyHeartPanel").AddComponent<UIPanel>();
            // Separate panel at depth 22, so the flying heart draws above the scroll panel at
            // depth 21.
            flyHeartPanel.depth = 22;
            flyHeart = flyHeartPanel.gameObject.AddUISprite("flyHeart", "TRoot", "tili_1", 0, new Vector2(0, 0));
            flyHeart.transform.localPosition = new Vector3(69f, 105f, 0f);
            // Hidden until OnPlayRelease starts the classic-mode animation.
            flyHeart.gameObject.SetActive(false);

            // The first control point equals the heart's starting local position, so the curve
            // begins exactly where the sprite sits.
            flyHeartPath.Add(new Vector2(69f, 105f));
            flyHeartPath.Add(new Vector2(-27f, 37f));
            flyHeartPath.Add(new Vector2(-53f, -65f));
            flyHeartPath.Add(new Vector2(68f, -185f));
            // Empty child object; none of the methods here use it.
            delayGo = gameObject.AddGo("delayGo");

            // These purchase handlers are attached once here, when the popup is built.
            IAPInterface.Init.OnPurchaseFailed += onPurchaseFailed;
            IAPInterface.Init.OnPurchaseSuccessful += onPurchaseSuccessful;

        }

        private void onPurchaseFailed(string result)
        {
            
        }

        /// <summary>
        /// After a purchase the display shows the full PlayerData balance, with pending boost costs
        /// not subtracted until the next RefreshCoin.
        /// </summary>
        private void onPurchaseSuccessful(string result)
        {
            //重置
            nowCoin = PlayerData.Instance.Coins;
            coinNumberEle.SetNumber(nowCoin);
        }

        //代码入口--外界调用
        // inSceneName--"章节场景名称" /inSceneSerial--"章节场景编号" /inLevelSerial--"关卡的编号"
        public void Intial(string inSceneName, int inSceneSerial, int inLevelSerial)
        {
            //数据初始化
            if (inSceneName == PlayingData.SceneName)//经典
            {
                // The endless scene has no stored scene data, so a fresh SceneData carrying only
                // its name stands in for it.
                CurSceneData = new SceneData();
                CurSceneData.SceneName = PlayingData.SceneName;
            }
            else if (inSceneName == ClassicGameConfig.SceneName[0] ||
                     inSceneName == ClassicGameConfig.SceneName[1] ||
                     inSceneName == ClassicGameConfig.SceneName[2] ||
                     inSceneName == ClassicGameConfig.SceneName[3]||
                     inSceneName == ClassicGameConfig.SceneName[4])
            {
                // Refreshes the unlock state before the scene data is read, so the returned data
                // reflects the current unlocks.
                ClassicGameData.Instance.SceneDataUnlockRefresh(); //解锁刷新

                // Only serials 1 to 5 are looked up; any other value leaves CurSceneData as it
                // was, which is null on the first opening or the previous scene on later ones.
                if (inSceneSerial >= 1 && inSceneSerial <= 5)
                {
                    CurSceneData = ClassicGameData.Instance.SceneDataGet(inSceneSerial);
                }
            }

            if (CurSceneData != null)
            {
                // Level data is fetched only for serials of 1 or more; otherwise CurSceneLevelData
                // keeps its earlier value, which ToPlayGame later reads.
                if (inLevelSerial >= 1)
                {
                    CurSceneLevelData = CurSceneData.SceneLevelDataGet(inLevelSerial);
                }
            }

            //初始化当前金币
            nowCoin = PlayerData.Instance.Coins;
            coinNumberEle.SetNumber(nowCoin);

            //体力值刷新
            PhysicalValuesRefresh();

            // Lets the stamina popup refresh this popup's counter and button after it changes
            // stamina.
            TipsPhysicalValuePop.Instance.PhysicalValueRefreshAction = PhysicalValuesRefresh;

            //查询上次选中的道具
            if (CurSceneData.SceneName == PlayingData.SceneName)
            {
                PropTake = EndlessGameConfig.takePros;

            }
            else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                PropTake = ClassicGameConfig.takePros;
            }


            // 选择上次的道具
            int takeCoin = 0;
            // Adds up the price of each boost taken last time, using PropIndex - 1 into
            // proTakePrice; for example, [1, 3] costs proTakePrice[0] + proTakePrice[2].
            if (PropTake != null && PropTake.Count > 0)
            {
                for (int i = 0; i < PropTake.Count; i++)
                {
                    takeCoin += GameConfig.proTakePrice[PropTake[i] - 1];
                }

                // The restore runs only when coins are strictly greater than that total; if they
                // are equal or fewer, nothing is reselected.
                if (PlayerData.Instance.Coins > takeCoin)
                {
                    for (int i = 0; i < PropTake.Count; i++)
                    {
                        // With auto set to true, PropSelect skips the price check, the sounds and
                        // AddProp, and only recomputes the balance.
                        PropSelect(PropTake[i], true);
                    }
                }
            }

            //初始化滑动面板在中间
            topUIScrollView.ResetPosition();
            // Reset first, then centre again, so each opening starts from the middle whatever the
            // player dragged last time.
            topUIScrollView.SetDragAmount(0.5f, 0, false);
            // Clears all animation state, so an earlier animation cannot carry into this opening.
            _toPlay = false;

            toPlayTime = 0.0f;
            toPlayAddSpeed = 0.05f;

            toPlayRiseTime = 0.0f;
            toPlaySetPow = false;

            //按钮重置
            if (CurSceneData.SceneName == PlayingData.SceneName)
            {
                // The endless and classic modes use different play button art; btn_play2 replaces
                // it once the classic animation ends.
                btnPlay.Sprite = Res.SpriteGet("Protack", "btn_play3", false);
            }
            else
            {
                btnPlay.Sprite = Res.SpriteGet("Protack", "btn_play1", false);
            }

            if (CommonSetting.Instance.IsMusic)
            {
                GameRoot.Instance.BgClipGame = Res.AudioClips["background1"];
                // The clip is swapped and started only when it differs, so music that is already
                // playing is not restarted.
                if (GameRoot.Instance.BgMusic.clip != GameRoot.Instance.BgClipGame)
                {
                    GameRoot.Instance.BgMusic.clip = GameRoot.Instance.BgClipGame;
                    GameRoot.Instance.BgMusic.loop = true;
                    GameRoot.Instance.BgMusic.Play();
                }
            }
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // Only an auto-closing show arms the ad flag and stamps its start time.
            if (autoClose)
            {
                _adEnabled = true;
                _adDelayStartTime = RealTime.time;
            }
        }

        //back
        private void OnBackRelease(GameObject go)
        {
            // The back target depends on the mode: the home page for endless, or the level list of
            // the same classic scene.
            if (CurSceneData.SceneName == PlayingData.SceneName)
            {
                HomePage.Instance.Show(true);
            }
            else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                ChooseClassicLevelPage.Instance.Show(true);
                ChooseClassicLevelPage.Instance.Intial(CurSceneData.SceneSerial);
            }
            // Also closes the pause popup, in case this popup was opened on top of it.
            PausePop.Instance.Close();
            
            Close();
        }

        //金币购买
        private void OnCoinAddRelease(GameObject go)
        {
            // The store is shown with autoClose off, and its balance callback recomputes this
            // popup's display after a purchase.
            StorePop.Instance.Show(false);
            StorePop.Instance.BalanceChangedAction = RefreshCoin;
        }

        //refresh physicalValue PropertyPop
        private void PhysicalValuesRefresh()
        {
            physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);
            // Five counts as full stamina: the add button turns grey, silent and loses its pressed
            // sprite, and OnPhysicalValuesAddRelease ignores taps.
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                btnphysicalValuesAdd._autoEffect = false;
                btnphysicalValuesAdd.IsPlaySound = false;
                btnphysicalValuesAdd.Sprite = Res.SpriteGet("Protack", "btn_add_grey", false);
                btnphysicalValuesAdd.PressSprite = null;
            }
            else
            {
                btnphysicalValuesAdd._autoEffect = true;
                btnphysicalValuesAdd.IsPlaySound = true;
                btnphysicalValuesAdd.Sprite = Res.SpriteGet("Protack", "btn_add", false);
                btnphysicalValuesAdd.PressSprite = Res.SpriteGet("Protack", "btn_add_on", false);
            }
            // The glow blinks only while stamina is zero or less; the flag is written only when it
            // changes.
            if (PlayerData.Instance.PhysicalValues <= 0)//开启闪烁效果
            {
                if (!tintAlphaEle.IsTintAlpha)
                {
                    tintAlphaEle.IsTintAlpha = true;
                }
            }
            else
            {//关闭闪烁效果
                if (tintAlphaEle.IsTintAlpha)
                {
                    tintAlphaEle.IsTintAlpha = false;
                }
            }

            // Also recomputes coins, because stamina purchases made through the stamina popup may
            // have spent coins.
            RefreshCoin();
        }

        private void OnPhysicalValuesAddRelease(GameObject go)
        {
            // Matches the greyed state set in PhysicalValuesRefresh, so a full bar opens nothing.
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                return;
            }
            // Passes the balance after pending boosts, not the raw coins, so the stamina popup
            // prices against what is actually left.
            TipsPhysicalValuePop.Instance.CurCoins = coinNumberEle.tarNumber;
            TipsPhysicalValuePop.Instance.Show(CurSceneData.SceneName);

        }



        //item 背景回调
        public void PropSelect(int index, bool auto)
        {
            // Index is 1-based, matching PropIndex and item order; i is the 0-based slot in
            // proTakePrice and topItemList.
            int i = index - 1;

            // Anything outside 1 to 3 is ignored without refreshing.
            if (index < 1 || index > 3)
                return;

            // Manual taps check the price against the balance after pending boosts (tarNumber);
            // auto calls skip straight to the refresh.
            if (!auto)
            {
                //当前余额不足          道具价格(proTakePrice)
                if (GameConfig.proTakePrice[i] > Convert.ToInt32(coinNumberEle.tarNumber))
                {
                    
                    //首先新建一个提示框
                    TipsPop.Instance.Show(false);
                    // When coins run short, a tips popup opens and is given the refresh callback,
                    // so coins bought there update this display.
                    TipsPop.Instance.CoinRefreshAction = RefreshCoin;
                }
                else
                {
                    // Item 2 can be taken only once: a second tap plays a warning sound and
                    // returns before anything is added or refreshed.
                    if (topItemList[i].GetComponent<PropUpEle>().PropIndex == 2 && topItemList[i].GetComponent<PropUpEle>().PropCount >= 1)
                    {
                        if (CommonSetting.Instance.IsSound)
                        {
                            AudioSource.PlayClipAtPoint(Res.AudioClips["waring"], gameObject.transform.position);
                        }
                        return;
                    }
                    else
                    {
                        if (CommonSetting.Instance.IsSound)
                        {
                            AudioSource.PlayClipAtPoint(Res.AudioClips["buy_pro"], gameObject.transform.position);
                        }
                        topItemList[i].GetComponent<PropUpEle>().AddProp(index);
                    }
                }
            }
            // Each path that reaches here recomputes the balance, so the new selection shows up in
            // the display.
            RefreshCoin();
        }

        //刷新金币余额系统
        public void RefreshCoin()
        {
            //当金币余额小于0 清空道具和not enough
            if (PlayerData.Instance.Coins < 0)
            {
                // A negative balance is clamped to zero and written back to PlayerData before
                // anything is computed.
                PlayerData.Instance.Coins = 0;
            }

            nowCoin = PlayerData.Instance.Coins;
            // The raw balance is shown first, so the display is still set if the early return
            // below fires.
            coinNumberEle.tarNumber = nowCoin;

            // Guards calls made before Initialize has built the item list.
            if (topItemList == null || topItemList.Count <= 0)
            {
                return;
            }

            // Total cost of pending boosts: each item adds its price times its count, e.g. two of
            // item 1 and one of item 3 cost 2 × proTakePrice[0] + proTakePrice[2].
            int propsCost = 0;

            //购买道具的总值
            for (int i = 0; i < topItemList.Count; i++)
            {
                GameObject propItemGo = topItemList[i];
                PropUpEle propUpEle = propItemGo.GetComponent<PropUpEle>();

                if (propUpEle.PropIndex >= 1 || propUpEle.PropIndex <=3 )
                {
                    if (propUpEle.PropCount > 0)
                    {
                        propsCost = propsCost + GameConfig.proTakePrice[propUpEle.PropIndex - 1] * propUpEle.PropCount;

                    }
                }
            }

            //当前余额
            nowCoin = PlayerData.Instance.Coins - propsCost;
            coinNumberEle.tarNumber = nowCoin;

            // When the selection costs more than the player has, every item is cleared and the
            // method runs again, so the display is recomputed from the cleared items.
            if (nowCoin < 0)
            {
                for (int i = 0; i < topItemList.Count; i++)
                {
                    PropUpEle propUpEle = topItemList[i].GetComponent<PropUpEle>();
                    propUpEle.ClearProp();
                }

                RefreshCoin();
            }
        }

        //play game
        private void OnPlayRelease(GameObject go)
        {
            // Endless mode spends coins and starts right away, with no stamina check and no
            // animation.
            if (CurSceneData.SceneName == PlayingData.SceneName)
            {
                // Because PropTake refers to this same list, clearing it also drops the remembered
                // choice before it is rebuilt from the current counts.
                EndlessGameConfig.takePros.Clear();
                if (topItemList != null && topItemList.Count > 0)
                {
                    for (int i = 0; i < topItemList.Count; i++)
                    {
                        GameObject propItemGo = topItemList[i];
                        PropUpEle propUpEle = propItemGo.GetComponent<PropUpEle>();

                        if (propUpEle.PropIndex >= 1 || propUpEle.PropIndex <=3)
                        {
                            if (propUpEle.PropCount > 0)
                            {
                                for (int j = 0; j < propUpEle.PropCount; j++)
                                {
                                    EndlessGameConfig.takePros.Add(propUpEle.PropIndex);
                                    // Records one entry and charges PropPrice for each unit; for
                                    // example, a count of 2 adds the index twice and charges
                                    // twice.
                                    PlayerData.Instance.Coins -= propUpEle.PropPrice;

                                }
                            }
                        }
                    }
                }
                // Saves the deducted coins before the game page opens.
                GameRoot.Instance.DataSave("PlayerData");
                EndlessGamePage.Instance.Show(true);
                PausePop.Instance.Close();
                Close();
            }
            else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                //体力值足够才能进入
                if (PlayerData.Instance.PhysicalValues < 1)
                {
                    //跳出一个弹框 告诉玩家 体力值耗尽
                    TipsPhysicalValuePop.Instance.CurCoins = coinNumberEle.tarNumber;
                    // With no stamina left, the stamina popup opens and gets the balance after
                    // pending boosts.
                    TipsPhysicalValuePop.Instance.Show(CurSceneData.SceneName);
                }
                else
                {
                    // Starts the heart animation; coins and boosts are charged only later, in
                    // ToPlayGame, when the animation ends.
                    _toPlay = true;
                    flyHeart.transform.localPosition = new Vector3(69f, 105f, 0f);
                    flyHeart.transform.localScale = new Vector3(0.66f, 0.66f, 1f);
                    flyHeart.gameObject.SetActive(true);

                }
               
            }

        }

        public void ToPlayGame()
        {
            // The endless branch is empty; OnPlayRelease already starts the endless game directly.
            if (CurSceneData.SceneName == PlayingData.SceneName)
            {
            }
            else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
                     CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                // Rebuilds the remembered classic choice from the current counts, one entry per
                // unit, as in the endless path.
                ClassicGameConfig.takePros.Clear();
                if (topItemList != null && topItemList.Count > 0)
                {
                    for (int i = 0; i < topItemList.Count; i++)
                    {
                        GameObject propItemGo = topItemList[i];
                        PropUpEle propUpEle = propItemGo.GetComponent<PropUpEle>();

                        if (propUpEle.PropIndex >= 1 || propUpEle.PropIndex <=12)
                        {
                            if (propUpEle.PropCount > 0)
                            {
                                for (int j = 0; j < propUpEle.PropCount; j++)
                                {
                                    ClassicGameConfig.takePros.Add(propUpEle.PropIndex);
                                    PlayerData.Instance.Coins -= propUpEle.PropPrice;

                                }
                            }
                        }
                    }
                }
                GameRoot.Instance.DataSave("PlayerData");
                // Reads CurSceneLevelData.LevelSerial, so Intial must have set level data for this
                // scene.
                ClassicGamePage.Instance.Show(true, CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);
                PausePop.Instance.Close();
                Close();
            }
        }

        // setting pow play get the pow
        private void PlayRedusePowerEffect()
        {
            // Runs once per frame from Update while _toPlay is set.
            if (_toPlay)
            {

                toPlayRiseTime += Time.deltaTime;

                // The position is rebuilt each frame as the sum of Bernstein weight times control
                // point, for a cubic curve with degree 3.
                flyHeart.transform.localPosition = Vector2.zero;

                for (int i = 0; i < flyHeartPath.Count; i++)
                {
                    flyHeart.transform.localPosition += BezierHelper.Bernstein(i, flyHeartPath.Count - 1, toPlayTime) * flyHeartPath[i];
                }

                // The step grows each frame; at 60 fps it is about n × 0.00083 on frame n, so
                // reaching 1.2 takes about 53 frames, or roughly 0.9 seconds.
                toPlayTime += toPlayRiseTime * toPlayAddSpeed;

                // Once the heart drops below the last control point's height, it is pinned there
                // at full scale.
                if (flyHeart.transform.localPosition.y < -184f)
                {
                    flyHeart.transform.localPosition = new Vector3(68f, -185f, 0);
                    flyHeart.transform.localScale = new Vector3(1f, 1f, 1f);
                }

                // Ending the animation resets _toPlay first, then calls ToPlayGame, which charges
                // the boosts and closes the popup.
                if (toPlayTime >= 1.2f)
                {
                    flyHeart.gameObject.SetActive(false);
                    _toPlay = false;
                    btnPlay.Sprite = Res.SpriteGet("Protack", "btn_play2", false);

                    ToPlayGame();
                }

                // Stamina drops once, early in the flight, and the counter is updated right away;
                // it is saved by the DataSave in ToPlayGame.
                if (toPlayTime >= 0.1f && !toPlaySetPow)
                {
                    toPlaySetPow = true;

                    PlayerData.Instance.PhysicalValues--;
                    physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);
                    
                }
            }
        }

        //禁用广告
        private void OnAdDisable(GameObject go)
        {
            _adEnabled = false;
        }

        protected override void Update()
        {
            if (_adEnabled)
            {
                // The ad flag is dropped as soon as the play animation starts or another popup
                // becomes current.
                if (_toPlay || GameRoot.Instance.CurPop != null)
                {
                    _adEnabled = false;
                }
            }

            // It is also dropped once PropAdDelay seconds have passed since Show armed it.
            if (_adEnabled && RealTime.time - _adDelayStartTime >= GameRoot.PropAdDelay)
            {
                _adEnabled = false;
            }
            base.Update();

            if (_toPlay)
            {
                // Drives the heart animation one frame at a time.
                PlayRedusePowerEffect();
            }

            // Escape acts like a back button, calling the handler with no sender.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackRelease(null);
            }
        }

    }
}
