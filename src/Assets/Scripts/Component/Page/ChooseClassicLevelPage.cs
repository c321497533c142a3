/*
 * Builds the classic-mode level selection page for one scene and keeps it in step with the
 * player's stamina, stars and the daily free-stamina video offer. Initialize builds the widgets
 * once: background, stamina counter with add button and glow, star total, and a scroll grid of one
 * tile per level. Intial(SceneSerial) must run before the page is used for a scene; it reskins the
 * page and sets each tile from that scene's saved level data. Show wires the ad-playable event
 * while the page is visible, and the ad-finished path grants one stamina and hides the offer until
 * the next day.
 */
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public class ChooseClassicLevelPage : PageBase
    {
        #region 创建方式
        private static ChooseClassicLevelPage _instance;
        /// <summary>
        /// Lazily creates the page the first time it is read: a GameObject named after the class
        /// under the first UIRoot, with this component added and Initialize run once; every later
        /// read returns the cached instance.
        /// </summary>
        public static ChooseClassicLevelPage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                GameObject go = UIRoot.list[0].gameObject.AddGo(typeof(ChooseClassicLevelPage).Name, "UI");
                _instance = go.AddComponent<ChooseClassicLevelPage>();
                _instance.Initialize();
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Scene whose levels are listed; assigned by Intial and read by the stamina add button for
        /// the popup title.
        /// </summary>
        public SceneData CurSceneData;

        /// <summary>
        /// Default Scene_1 sprites from Initialize; Intial replaces them with the chosen scene's
        /// set.
        /// </summary>
        private Sprite bgSprite;
        private Sprite frameSprite;
        private Sprite frameDarkSprite;
        private UI2DSprite bg;

        private NumberEle physicalValuesNumberEle;
        private GameObject physicalValuesAddGo;
        private GameObject videoFreeHeart;
        private ButtonEle btnPhysicalValuesAdd;
        private ButtonEle btnVideoFreeHeart;
        private TintAlphaEle tintAlphaEle;

        private UILabel starLabel;
        private List<ClassicLevelEle> classicLevelEleList;

        private GameObject classicLevelGo;
        private UIPanel sceneListPanel;
        /// <summary>
        /// Grid layout for level tiles: first tile position, then horizontal and vertical steps
        /// between tiles.
        /// </summary>
        private Vector3 classicLevelItemTopLeftPosition;
        private float classicLevelItemWidth;
        private float classicLevelItemHeight;

        /// <summary>
        /// Builds every widget once; per-scene content is filled in later by Intial.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            bgSprite = Res.SpriteGet("Background", "Scene_1");
            frameSprite = Res.SpriteGet("choose_level", "Scene_1_1");
            frameDarkSprite = Res.SpriteGet("choose_level", "Scene_1_2");

            #region Bg
            bg = gameObject.AddUISprite("bg", bgSprite, 0, new Vector2(0, 0));
            #endregion
            #region Bg Top
            UI2DSprite bgTop = gameObject.AddUISprite("bgTop", Res.SpriteGet("choose_level", "Scene_1_0"), 14, new Vector2(0, 400));
            bgTop.pivot = UIWidget.Pivot.Top;
            bgTop.transform.localPosition = new Vector3(0, 400);
            #endregion
            #region PhysicalValues
            GameObject PhysicalValuesGo = gameObject.AddGo("PhysicalValuesGo");
            PhysicalValuesGo.transform.localPosition = new Vector3(-134, 363);
            #region PhysicalValues Sprite
            PhysicalValuesGo.AddUISprite("physicalValuesSprite", "choose_level", "power", 16, new Vector2(0, 0), false);
            #endregion
            #region PhysicalValues NumberEle
            physicalValuesNumberEle = PhysicalValuesGo.AddGo("physicalValuesNumberEle").AddComponent<NumberEle>();
            physicalValuesNumberEle.Initialize();
            physicalValuesNumberEle.transform.localPosition = new Vector3(-6.28f, -3.6f, 0f);
            physicalValuesNumberEle.numberLabel.trueTypeFont = Res.Arial;
            physicalValuesNumberEle.numberLabel.fontSize = 28;
            physicalValuesNumberEle.numberLabel.color = new Color(255 / 255f, 230 / 255f, 0 / 255f);
            physicalValuesNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            physicalValuesNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            physicalValuesNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            // Initial stamina display; PhysicalValuesRefresh keeps it current afterwards.
            physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);
            #endregion
            #region PhysicalValues Add
            physicalValuesAddGo = PhysicalValuesGo.AddGo("physicalValuesAddGo");
            btnPhysicalValuesAdd = physicalValuesAddGo.AddComponent<ButtonEle>();
            btnPhysicalValuesAdd.Initialize(16, new Vector2(49.99f, 0),
               Res.SpriteGet("Protack", "btn_add"), Res.SpriteGet("Protack", "btn_add_on"), null, true);
            btnPhysicalValuesAdd.OnRelease += OnPhysicalValuesAddRelease;
            #endregion
            #region tintAlphaEle
            tintAlphaEle = PhysicalValuesGo.AddGo("tintAlphaEle").AddComponent<TintAlphaEle>();
            tintAlphaEle.Initialize(Res.SpriteGet("TRoot", "power_glow"), 18, 1.8f);
            tintAlphaEle.transform.localPosition = new Vector3(0, 0, 0);
            // Glow starts off; PhysicalValuesRefresh turns it on only when stamina is zero or
            // less.
            tintAlphaEle.IsTintAlpha = false;
            #endregion
            #endregion
            #region Star
            UI2DSprite star = gameObject.AddUISprite("star", Res.SpriteGet("choose_bg", "xingshuliang"), 16, new Vector2(0, 0));
            star.gameObject.transform.localPosition = new Vector3(140.8f, 362.8f, 0);
            #region StarLabel
            starLabel = star.gameObject.AddTTLabel("starLabel", Res.Arial, 22, new Vector2(0f, 0f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            starLabel.spacingX = 1;
            starLabel.spacingY = 2;
            starLabel.fontStyle = FontStyle.Bold;
            starLabel.pivot = UIWidget.Pivot.Center;
            starLabel.color = new Color(125 / 255f, 208 / 255f, 250 / 255f);
            // Placeholder until Intial writes the scene's real star count.
            starLabel.text = "0/0";
            starLabel.transform.localPosition = new Vector3(10, -3, 0);
            #endregion
            #endregion
            #region Classic Level Block
            classicLevelEleList = new List<ClassicLevelEle>();
            classicLevelGo = gameObject.AddGo("classicLevelPanel");
            classicLevelGo.transform.localPosition = new Vector3(0, -39, 0);
            sceneListPanel = classicLevelGo.AddScrollView(new Vector2(480f, 720), 6);
            classicLevelItemTopLeftPosition = new Vector3(-172, 294, 0);
            classicLevelItemWidth = 115f;
            classicLevelItemHeight = 146f;
            Vector3 tempClassicLevelItemPosition = classicLevelItemTopLeftPosition;
            // Lays tiles out four per row, left to right. With the values above, tiles 0 to 3 sit
            // at x = -172, -57, 58, 173 on y = 294; after the tile with i % 4 == 3 the position
            // wraps to x = -172, y = 148.
            for (int i = 0; i < ClassicGameConfig.MaxLevel; i++)
            {
                ClassicLevelEle sceneLevelEle = sceneListPanel.gameObject.AddGo("Item").AddComponent<ClassicLevelEle>();
                sceneLevelEle.Initialize(i + 1);
                sceneLevelEle.transform.localPosition = tempClassicLevelItemPosition;
                if (i % 4 == 3)
                {
                    tempClassicLevelItemPosition = new Vector3(classicLevelItemTopLeftPosition.x, tempClassicLevelItemPosition.y - classicLevelItemHeight, 0);
                }
                else
                {
                    tempClassicLevelItemPosition += new Vector3(classicLevelItemWidth, 0, 0);
                }
                classicLevelEleList.Add(sceneLevelEle);
            }
            #region Bottom
            // Bottom filler sits 30 units above the position after the last tile. With 8 levels
            // that position is y = 294 - 2 * 146 = 2, so the filler is at y = 32.
            GameObject ItemBottomGo = sceneListPanel.gameObject.AddGo("ItemBottomGo");
            ItemBottomGo.transform.localPosition = new Vector3(0, tempClassicLevelItemPosition.y + 30, 0);
            GameObject ItemBottom = ItemBottomGo.AddGo("Item");
            UI2DSprite normalBackground = ItemBottom.AddUISprite("UISprite", null, 2, new Vector2(0, 0));
            normalBackground.GetComponent<UIWidget>().width = 480;
            normalBackground.GetComponent<UIWidget>().height = 80;
            // The filler gets a collider and drag forwarding so dragging over the empty area still
            // scrolls the list.
            var drag = normalBackground.gameObject.AddComponent<UIDragScrollView>();
            drag.AddCollider();
            #endregion
            #endregion
        }

        /// <summary>
        /// Switches the page to scene SceneSerial. Serials outside 1 to 5 return at once and leave
        /// the previous scene showing. The sprite names are built from the serial, e.g. serial 3
        /// gives Scene_3, Scene_3_1 and Scene_3_2.
        /// </summary>
        public void Intial(int SceneSerial)
        {
            if (SceneSerial < 1 || SceneSerial > 5) return;

            CurSceneData = ClassicGameData.Instance.SceneDataGet(SceneSerial);

            bgSprite = Res.SpriteGet("Background", string.Format("Scene_{0}", CurSceneData.SceneSerial));
            frameSprite = Res.SpriteGet("choose_level", string.Format("Scene_{0}_1", CurSceneData.SceneSerial));
            frameDarkSprite = Res.SpriteGet("choose_level", string.Format("Scene_{0}_2", CurSceneData.SceneSerial));
            bg.sprite2D = bgSprite;

            PhysicalValuesRefresh();
            // Lets the stamina popup update this page's counter after it changes stamina.
            TipsPhysicalValuePop.Instance.PhysicalValueRefreshAction = PhysicalValuesRefresh;

            CurSceneData.TotalStarNumRefresh();
            #region 关卡列表
            // Denominator allows three stars per level, e.g. 20 levels give "x/60".
            starLabel.text = string.Format("{0}/{1}", CurSceneData.TotalStarNum, ClassicGameConfig.MaxLevel * 3);
            // Scrolls the list back to the top each time a scene is opened.
            classicLevelGo.GetComponent<UIScrollView>().ResetPosition();
            for (int i = 0; i < ClassicGameConfig.MaxLevel; i++)
            {
                ClassicLevelEle ele = classicLevelEleList[i];
                // Level data is looked up by 1-based serial, so SceneLevelDataGet(i) is the level
                // before tile i. Tile 0 has no predecessor and is always drawn with the bright
                // frame and a false flag.
                SceneLevelData preSlData = null;
                if (i > 0)
                {
                    preSlData = CurSceneData.SceneLevelDataGet(i);
                }
                SceneLevelData curSlData = CurSceneData.SceneLevelDataGet(i + 1);
                ele.Intial();
                if (preSlData == null || preSlData.MaxStarNum > 0) //无需关卡或者关卡通关时，显示亮色框
                {
                    ele.Set(CurSceneData.SceneSerial, curSlData.LevelSerial, false, frameSprite);
                }
                else
                {
                    ele.Set(CurSceneData.SceneSerial, curSlData.LevelSerial, true, frameDarkSprite);
                }
            }
            #endregion
        }

        /// <summary>
        /// Showing starts the main music only when music is enabled and that clip is not already
        /// set, so returning to this page does not restart it.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly)
            {//Get Focus
                if (CommonSetting.Instance.IsMusic && GameRoot.Instance.BgMusic.clip != GameRoot.Instance.BgClipMain)
                {
                    GameRoot.Instance.BgMusic.clip = GameRoot.Instance.BgClipMain;
                    GameRoot.Instance.BgMusic.loop = true;
                    GameRoot.Instance.BgMusic.Play();
                }
                AdHelper.Init.LoadLevelCheck(true);
                // Runs the handler once with the current playable state so the free-heart button
                // can appear without waiting for a new event. The subscription lasts until the
                // page is hidden.
                Vungle_adPlayableEvent(null, new ADEventArgs(VungleScript.Init.Playable));
                VungleScript.Init.adPlayableEvent += Vungle_adPlayableEvent;
            }
            else
            {//Loss Focus
                VungleScript.Init.adPlayableEvent -= Vungle_adPlayableEvent;
            }
        }

        void OnBackRelease(GameObject go)
        {
            if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                ChooseScenePage.Instance.Show(true);
            }
        }

        /// <summary>
        /// At 5 or more stamina the add button turns grey with no press sprite, sound or auto
        /// effect, matching the early return in OnPhysicalValuesAddRelease. At zero or less the
        /// glow pulses.
        /// </summary>
        private void PhysicalValuesRefresh()
        {
            physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                btnPhysicalValuesAdd._autoEffect = false;
                btnPhysicalValuesAdd.IsPlaySound = false;
                btnPhysicalValuesAdd.Sprite = Res.SpriteGet("Protack", "btn_add_grey");
                btnPhysicalValuesAdd.PressSprite = null;
            }
            else
            {
                btnPhysicalValuesAdd._autoEffect = true;
                btnPhysicalValuesAdd.IsPlaySound = true;
                btnPhysicalValuesAdd.Sprite = Res.SpriteGet("Protack", "btn_add");
                btnPhysicalValuesAdd.PressSprite = Res.SpriteGet("Protack", "btn_add_on");
            }

            if (PlayerData.Instance.PhysicalValues <= 0)
            {
                tintAlphaEle.IsTintAlpha = true;
            }
            else
            {
                tintAlphaEle.IsTintAlpha = false;
            }
        }
        /// <summary>
        /// Opens the stamina popup with the player's coins and the current scene name, unless
        /// stamina is already 5 or more.
        /// </summary>
        void OnPhysicalValuesAddRelease(GameObject go)
        {
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                return;
            }

            TipsPhysicalValuePop.Instance.CurCoins = PlayerData.Instance.Coins;
            TipsPhysicalValuePop.Instance.Show(CurSceneData.SceneName);
        }

        /// <summary>
        /// Offers the free heart only when a video can play and GetFreeHeartTime falls on a day
        /// other than today. The first offer creates the button with a bobbing effect. Later offers
        /// reactivate it and put it back at (10, 360), because ADFinished slides it to x = -190
        /// before hiding it. A false result leaves the button as it is.
        /// </summary>
        private void Vungle_adPlayableEvent(object sender, ADEventArgs args)
        {
            if (args.Result)
            {//视频可播放时
                if (PlayerData.Instance.GetFreeHeartTime.Date != DateTime.Today)
                {//看视频后获得免费的体力每天限领一次
                    if (videoFreeHeart == null)
                    {
                        videoFreeHeart = gameObject.AddGo("VideoFreeHeart");
                        btnVideoFreeHeart = videoFreeHeart.AddComponent<ButtonEle>();
                        btnVideoFreeHeart.Initialize(20, new Vector2(10, 360), Res.SpriteGet("choose_level", "freeheart"), null, null, true);
                        videoFreeHeart.AddComponent<UpDownEff>().Intial(btnVideoFreeHeart.transform.localPosition, UnityEngine.Random.Range(8, 12), UnityEngine.Random.Range(4, 8), UnityEngine.Random.Range(-3, 3), 1);
                        btnVideoFreeHeart.OnRelease += OnVungleRelease;
                    }
                    else
                    {
                        videoFreeHeart.SetActive(true);
                        videoFreeHeart.transform.localPosition = new Vector3(10, 360, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Removing the handler before adding it keeps one subscription even if the button is
        /// tapped several times. The ad is started through Loom.QueueOnMainThread.
        /// </summary>
        private void OnVungleRelease(GameObject go)
        {
            if (VungleScript.Init.Playable)
            {
                VungleScript.Init.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
                VungleScript.Init.onAdFinishedEvent += Vungle_onAdFinishedEvent;
                Loom.QueueOnMainThread(VungleScript.Init.PlayAd);
            }
        }
        /// <summary>
        /// SetUpdate(true) makes the 0.4 s slide ignore Time.timeScale. The claim time and the +1
        /// stamina are applied only when the slide completes. Stamping GetFreeHeartTime is what
        /// stops the playable handler from offering the heart again today.
        /// </summary>
        private void ADFinished(bool isSecc)
        {
            if (isSecc)
            {
                videoFreeHeart.transform.DOLocalMoveX(-190, 0.4f).SetUpdate(true).OnComplete(() =>
                {
                    PlayerData.Instance.GetFreeHeartTime = DateTime.Now;
                    PlayerData.Instance.PhysicalValues += 1;
                    PhysicalValuesRefresh();
                    videoFreeHeart.SetActive(false);
                });
            }
        }
        /// <summary>
        /// The UI work is handed to Loom.QueueOnMainThread, and only a successful result grants the
        /// heart. The handler then removes itself, so one ad finish is handled once.
        /// </summary>
        private void Vungle_onAdFinishedEvent(object sender, ADEventArgs args)
        {
            Loom.QueueOnMainThread(() =>
            {
                if (args.Result)
                {
                    ADFinished(true);
                }
            });
            VungleScript.Init.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
        }

        /// <summary>
        /// Escape goes back to the scene chooser, but only while the current layer is "UI".
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
                {
                    ChooseScenePage.Instance.Show(true);
                }
            }
        }
    }
}
