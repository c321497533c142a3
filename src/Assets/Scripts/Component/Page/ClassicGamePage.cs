/*
 * Runs the classic single-player bubble-shooter page. The Instance getter creates the page once
 * and calls Initialize, which builds the top score bar, the prop buttons and the two scene lines.
 * Show with scene and level serials sets CurSceneData and CurSceneLevelData before the
 * one-argument Show calls IntialGame, which reads them to reset backgrounds, props, scores and the
 * two bubble kinds. Input then goes through OnPressed, OnMoved and OnReleased, or through OnShoot
 * from the shoot button, all sharing the fire flag, angle, shootNum, unAddNum and the level score.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// 单机界面
    /// </summary>
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// Backing field for Instance; Show(false) sets it back to null so the next access builds a
        /// fresh page.
        /// </summary>
        private static ClassicGamePage _instance;

        /// <summary>
        /// 顶部半透明装饰
        /// </summary>
        private UI2DSprite top;

        /// <summary>
        /// 场景等级
        /// </summary>
        private NumberEle sceneLevelEle;

        /// <summary>
        /// 金币
        /// </summary>
        private NumberEle moneyEle;

        /// <summary>
        /// 分数
        /// </summary>
        private NumberEle scoreEle;

        /// <summary>
        /// 左侧容器
        /// </summary>
        private GameObject leftSide;

        /// <summary>
        /// 左侧竖条提示
        /// </summary>
        private ScoreStarProcessEle scoreStarProcessEle;

        private Vector3 propContainerGoIntialPosition = new Vector3(0, 0, 0);

        /// <summary>
        /// Free screen slots for prop buttons: IntialGame hands out and removes the first slot for
        /// each prop kind the player brought, so the order of takePros decides which button gets
        /// which slot.
        /// </summary>
        public List<Vector3> propGoLocalPosition;
        /// <summary>
        /// 道具容器
        /// </summary>
        private GameObject propContainerGo;

        /// <summary>
        /// Remaining uses of the bomb prop, shown on propBobmoGo's counter; set from takePros
        /// entries with code 1 and lowered by BobmoUsed.
        /// </summary>
        private int bobmoNum = 0;
        private GameObject propBobmoGo;

        /// <summary>
        /// Remaining uses of the prop with code 3 in takePros, shown on propBaidaGo's counter.
        /// </summary>
        private int baidaNum = 0;
        private GameObject propBaidaGo;

        /// <summary>
        /// Remaining uses of the prop with code 4 in takePros, shown on propLightningGo's counter.
        /// </summary>
        private int lightningNum = 0;
        private GameObject propLightningGo;



        private List<GameObject> nearBombNeighbors = new List<GameObject>();//磁铁，闪电获得邻近的气泡

        /// <summary>
        /// Grid bubbles passed to batteryPlayLineVEle.Set in OnMoved; OnPressed rebuilds it on each
        /// press, bottom row first, and only while isDrawLineOfSight is on.
        /// </summary>
        private List<GameObject> lineCheckList = new List<GameObject>();//视线检测的气泡集合

        private BubbleKind currentKind;
        private BubbleKind nextKind;
        private GameObject playerSprite;
        private GameObject nextSprite;

        private GameObject changeBubbleLabel_1;
        private GameObject changeBubbleLabel_2;

        /// <summary>
        /// True from the moment a shot is accepted; while set, OnPressed, OnReleased, OnShoot and
        /// BobmoUsed all do nothing, so only one bubble is in flight at a time.
        /// </summary>
        private bool fire = false;
        /// <summary>
        /// When true, OnReleased and OnShoot refuse to fire even though aiming and swapping still
        /// work.
        /// </summary>
        private bool isFireForbiddenByRole = false;
        /// <summary>
        /// Aim direction in radians measured from the positive x axis; OnMoved and OnReleased keep
        /// it between 0 and pi, and pi/2 means straight up.
        /// </summary>
        public double angle = 0;
        private bool setAngle;
        /// <summary>
        /// Shots that counted; OnReleased and OnShoot only add to it when unAddNum is zero.
        /// </summary>
        private int shootNum;
        /// <summary>
        /// Shots still to be fired without counting: while positive, each shot lowers it by one
        /// instead of raising shootNum.
        /// </summary>
        private int unAddNum;
        private bool fireIronball;

        private GameObject checkBubble;

        private List<GameObject> CheckList = new List<GameObject>();
        private List<GameObject> sameKindNeighbors = new List<GameObject>();
        private List<GameObject> RemoveList = new List<GameObject>();
        private List<GameObject> FallList = new List<GameObject>();
        private List<GameObject> fallKindNeighbors = new List<GameObject>();

        private bool electricEffectStart = false;// 闪电特效启动
        private float eleEffectLastTime = 0.0f;// 闪电特效持续时间


        private bool isDrawLineOfSight = false; // 真瞄的视线检测logic开启
        private bool startLineEffect= false; // 真瞄的视线检测logic起始
        float lastStartPositionY ; // 记录开启真瞄的初始位置

        private GameObject dangrousLineGo;
        private Vector3 dangrousLineGoPosition = new Vector3(0, -196, 0);

        private GameObject topLineGo;
        private Vector3 topLineGoPosition = new Vector3(0, 26, 0);
        private UI2DSprite topLine2DSprite;

        /// <summary>
        /// 星星评价
        /// </summary>
        int starScoreScale = 4;
        /// <summary>
        /// Fractions of totalBubbleScore where the three stars sit, one entry per star, matching
        /// the three flags in starEffect.
        /// </summary>
        float[] starRate = new float[] { 0.25f, 0.625f, 1f };//三个星星评价所在位置
        bool[] starEffect = new bool[3];

        bool isCombo = false;
        bool isFirstSavemeFree;//是否享受濒死保护
        bool usingProtoSave;

        private Vector3 gameObjContainerIntialPosition = new Vector3(0, 312, 0);
        private Vector3 gameObjContainerTarPosition = new Vector3(0, 312, 0);
        /// <summary>
        /// Chance, as a fraction, that a prop tied to the role appears.
        /// </summary>
        float bt4GeneratePropScale = 0.6f;//角色自带的道具出现的几率

        float offsetDis = 10f;
        float Radius = 20.0f;//半径
        float offset = -4f;//最后定位的偏移值

        GetScore getscore = new GetScore();
        /// <summary>
        /// Despite its name this holds the score value of the starting grid: IntialGame counts
        /// non-Money bubbles and multiplies by 100 and by starScoreScale.
        /// </summary>
        private float totalBubbleScore = 0;//总气泡数
        private bool setGameOverEffect = true;

        private bool isPassEffectPlayed = false;
        private float delayToGameOverPage = 0f;//失败状态延迟到结算页面先的时间

        private bool moveDownCheck = true;

        private bool IsToEndPage = false; // 到结算页面

        BubbleKind BubbleKind_1;
        BubbleKind BubbleKind_2;
        /// <summary>
        /// BubbleKind_1 and BubbleKind_2 also serve OnReleased as temporary holders for the current
        /// and next kinds while the two bubbles are swapped.
        /// </summary>
        BubbleKind BubbleKind_3;//记录最后三个气泡是否是同一色，则是，随机换线；
        LevelData levelData;
        int bt4GenerateCount;

        private BubbleKind toHandKind;
        private Vector3 localPositionNext;
        private GameObject collisionBubbleSprite;
        private float set_t;
        private bool getRemoveScore;
        private int removeCountHaveGotScore;
        private int removeCountOnFire;
        private float set_fall_t;
        private bool getFallScore;
        private int fallCountHaveGotScore;
        private int totalFallCount;
        private bool hasPlayedEffect;
        private bool playAddEffect;
        private bool addBubble;
        private bool hasPlayOnce;
        private bool bubbleLyrNeedDown;
        private bool endThisCheck;
        private bool moveDown;
        private float nowPositionY;
        private GameObject go_mousepanel;

        /// <summary>
        /// Builds the page lazily: the first access adds a "ClassicGamePage" object under the first
        /// UIRoot, attaches this component and runs Initialize once; later accesses return the same
        /// object until Show(false) clears it.
        /// </summary>
        public static ClassicGamePage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("ClassicGamePage", "UI").AddComponent<ClassicGamePage>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Builds the parts of the page that survive between levels; per-level values such as prop
        /// counts, slot positions and backgrounds are set later by IntialGame.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            #region 上层
            // The number labels below are children of this sprite and use depth 103 so they draw
            // over it at depth 102.
            top = frontContainer.gameObject.AddUISprite("top", "PlayScreen", "score_puzzle", 102, new Vector2(0, 374));

            sceneLevelEle = top.gameObject.AddGo("sceneLevel").AddComponent<NumberEle>();
            sceneLevelEle.Initialize();
            sceneLevelEle.numberLabel.depth = 103;
            sceneLevelEle.numberLabel.fontSize = 16;
            sceneLevelEle.numberLabel.color = new Color(0.96f, 0.96f, 0.96f);
            sceneLevelEle.numberLabel.transform.localPosition = new Vector3(-178, -12.5f, 0);

            moneyEle = top.gameObject.AddGo("money").AddComponent<NumberEle>();
            moneyEle.Initialize();
            moneyEle.numberLabel.depth = 103;
            moneyEle.numberLabel.fontSize = 16;
            moneyEle.numberLabel.color = new Color(1, 0.9f, 0);
            moneyEle.numberLabel.transform.localPosition = new Vector3(-59.6f, -12.5f, 0);

            scoreEle = top.gameObject.AddGo("score").AddComponent<NumberEle>();
            scoreEle.Initialize();
            scoreEle.numberLabel.depth = 103;
            scoreEle.numberLabel.fontSize = 18;
            scoreEle.numberLabel.color = new Color(0.96f, 0.96f, 0.96f);
            scoreEle.numberLabel.transform.localPosition = new Vector3(78f, -12.5f, 0);

            // Left column at a fixed offset holding the vertical star progress bar.
            leftSide = frontContainer.gameObject.AddGo("leftSide");
            leftSide.transform.localPosition = new Vector3(-207f, -240f, 0f);

            scoreStarProcessEle = leftSide.AddComponent<ScoreStarProcessEle>();
            scoreStarProcessEle.Initialize();

            #endregion
            // The shoot button fires through OnShoot on release; it starts hidden and IntialGame
            // shows it unless ShootType is 1, where releasing the cursor in the play area fires
            // instead.
            shootBtnGo = frontContainer.gameObject.AddGo("shootBtnGo");
            var shootBtnEle = shootBtnGo.AddComponent<ShootBtnEle>();
            shootBtnEle.Intial();
            shootBtnEle.ReleaseAction = OnShoot;
            shootBtnGo.transform.localPosition = new Vector3(107f, -230f, 0f);
            shootBtnGo.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            shootBtnEle.gameObject.SetActive(false);

            propContainerGo = frontContainer.gameObject.AddGo("propContainerGo");
            // Three prop slots; IntialGame removes one for each distinct prop kind brought in, so
            // with all three kinds the first gets (189,-292), the second (189,-240) and the third
            // (136,-292).
            propGoLocalPosition = new List<Vector3>();
            propGoLocalPosition.Add(new Vector3(189f, -292f, 0f));
            propGoLocalPosition.Add(new Vector3(189f, -240f, 0f));
            propGoLocalPosition.Add(new Vector3(136f, -292f, 0f));

            bobmoNum = 0;
            // Each prop button is created hidden at the first slot with its takePros code (1, 3 or
            // 4); IntialGame moves it to its own slot and sets its count when that prop is brought
            // in.
            propBobmoGo = propContainerGo.gameObject.AddGo("propBobmoGo");
            var bobmo = propBobmoGo.AddComponent<PropBtnEle>();
            bobmo.Intial(1, propGoLocalPosition[0]);
            bobmo.PressAction = BobmoUsed;
            propBobmoGo.gameObject.SetActive(false);

            baidaNum = 0;
            propBaidaGo = propContainerGo.gameObject.AddGo("propBaidaGo");
            var baida = propBaidaGo.AddComponent<PropBtnEle>();
            baida.Intial(3, propGoLocalPosition[0]);
            baida.PressAction = BaidaUsed;
            propBaidaGo.gameObject.SetActive(false);

            lightningNum = 0;
            propLightningGo = propContainerGo.gameObject.AddGo("propLightningGo");
            var lightning = propLightningGo.AddComponent<PropBtnEle>();
            lightning.Intial(4, propGoLocalPosition[0]);
            lightning.PressAction = LightningUsed;
            propLightningGo.gameObject.SetActive(false);

            // Parented to gameObjContainer, so this line moves with that container; its sprite is
            // replaced per scene in IntialGame.
            topLine2DSprite = gameObjContainer.AddUISprite("topLineGo", "Background", "Scene_1_4", 102, new Vector2(0, 0), false);
            topLineGo = topLine2DSprite.gameObject;
            topLineGo.transform.localPosition = topLineGoPosition;

            dangrousLineGo = backContainer.gameObject.AddGo("dangrousLine");
            var dangrousLineEle = dangrousLineGo.AddComponent<JiGuangEle>();
            dangrousLineEle.Initialize();
            dangrousLineEle.transform.localPosition = dangrousLineGoPosition;

        }

        /// <summary>
        /// Loads the scene and level data first because the one-argument Show calls IntialGame,
        /// which reads CurSceneData and CurSceneLevelData; when hiding, the serials are ignored.
        /// </summary>
        public void Show(bool dispaly, int inSceneSerial, int inLevelSerial)
        {
            if (dispaly)
            {
                CurSceneData = ClassicGameData.Instance.SceneDataGet(inSceneSerial);
                CurSceneSerial = CurSceneData.SceneSerial;
                CurSceneLevelData = CurSceneData.SceneLevelDataGet(inLevelSerial);
                CurLevelSerial = CurSceneLevelData.LevelSerial;
            }
            // Serials are copied from the fetched data rather than the arguments, so later code
            // uses the values stored on the data objects.
            Show(dispaly);
        }

        /// <summary>
        /// Showing starts a new level through IntialGame; hiding deactivates and destroys the page
        /// and clears the singleton, so nothing of it carries over to the next Instance access.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly)
            {
                IntialGame();
                AdHelper.Init.LoadLevelCheck(false);
            }
            else
            {
                if (_instance != null)
                {
                    _instance.gameObject.SetActive(false);
                    _instance = null;
                    Destroy(gameObject);
                }
            }
        }
        /// <summary>
        /// Runs whenever the page object becomes active and marks play as showing for GameConfig
        /// readers; OnDisable clears the flag again.
        /// </summary>
        void OnEnable()
        {
            MouseScript.discoverTime = 10;
            GameConfig.IsPlayShow = true;
        }
        void OnDisable()
        {
            GameConfig.IsPlayShow = false;
        }

        /// <summary>
        /// Resets everything for one level run; it depends on CurSceneData and CurSceneLevelData
        /// having been set, as Show with serials does.
        /// </summary>
        public override void IntialGame()
        {
            base.IntialGame();
            SceneData scene = null;
            // Only scenes 1 to 4 look up the following scene, so the new-scene tip can fire for
            // scenes 2 to 5 and never for scene 1 or beyond 5.
            if (CurSceneData.SceneSerial >= 1 && CurSceneData.SceneSerial <= 4)
            {
                scene = ClassicGameData.Instance.SceneDataGet(CurSceneData.SceneSerial + 1);
            }
            // Shows the tip once per scene: IsUnlockTip is set before showing, and this component
            // is disabled while the popup is up.
            if (scene != null && !scene.IsLocked && !scene.IsUnlockTip)
            {
                scene.IsUnlockTip = true;
                enabled = false;
                TipsNewScenePop.Instance.Intial(CurSceneData.SceneSerial);
                TipsNewScenePop.Instance.Show(true);
            }
            ClassicGameConfig.Intial();
            ClassicGameConfig.GameIntial();
            // ShootType 1 fires by releasing the cursor in OnReleased, so the shoot button is
            // hidden; any other value fires through the button and OnShoot.
            if (CommonSetting.Instance.ShootType == 1)
            {
                shootBtnGo.gameObject.SetActive(false);
            }
            else
            {
                shootBtnGo.gameObject.SetActive(true);
            }

            if (sceneType == SceneType.classic)
            {
                bgnext.sprite2D = Res.SpriteGet("Background", "Scene_2_1");
                // Current-scene art is picked by serial, e.g. scene 3 loads "Scene_3_1" and
                // "Scene_3_2_01" to "Scene_3_2_04"; the "next" layers always use scene 2 art.
                bg.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_1", CurSceneData.SceneSerial));
                bg_upnext.sprite2D = Res.SpriteGet("Background", "Scene_2_2_01");
                bg_upnext_l.sprite2D = Res.SpriteGet("Background", "Scene_2_2_02");
                bg_upnext_r.sprite2D = Res.SpriteGet("Background", "Scene_2_2_03");
                bg_upnext_d.sprite2D = Res.SpriteGet("Background", "Scene_2_2_04");

                bg_up.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_2_01", CurSceneData.SceneSerial));
                bg_up_l.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_2_02", CurSceneData.SceneSerial));
                bg_up_r.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_2_03", CurSceneData.SceneSerial));
                bg_up_d.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_2_04", CurSceneData.SceneSerial));
                topLine2DSprite.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_4", CurSceneData.SceneSerial));             
                GameRoot.Instance.BgClipGame = Res.AudioClips["background1"];
            }

            bg.gameObject.SetActive(true);
            bg_up.gameObject.SetActive(true);
            bg_up_l.gameObject.SetActive(true);
            bg_up_r.gameObject.SetActive(true);
            bg_up_d.gameObject.SetActive(true);

            // The next-scene layers start fully transparent and inactive, while the current layers
            // are forced active.
            bgnext.alpha = 0f;
            bg_upnext.alpha = 0f;
            bg_upnext_l.alpha = 0f;
            bg_upnext_r.alpha = 0f;
            bg_upnext_d.alpha = 0f;

            bgnext.gameObject.SetActive(false);
            bg_upnext.gameObject.SetActive(false);
            bg_upnext_l.gameObject.SetActive(false);
            bg_upnext_r.gameObject.SetActive(false);
            bg_upnext_d.gameObject.SetActive(false);

            // Prop counts restart at zero each level, so only props listed in takePros are
            // available.
            bobmoNum = 0;
            baidaNum = 0;
            lightningNum = 0;

            #region 是否从上页面带来道具 且是否是真瞄
            // Codes 1, 3 and 4 are props with their own button: the first of each kind claims a
            // slot, repeats only raise the count; code 2 turns on line-of-sight aiming; other
            // codes are ignored.
            for (var i = 0; i < ClassicGameConfig.takePros.Count; i++)
            {
                var proType = ClassicGameConfig.takePros[i];
                switch (proType)
                {
                    case 1:
                        if (bobmoNum == 0)
                        {
                            propBobmoGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        bobmoNum++;
                        propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
                        break;
                    case 2:
                        isDrawLineOfSight = true;
                        break;
                    case 3:
                        if (baidaNum == 0)
                        {
                            propBaidaGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        baidaNum++;
                        propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
                        break;
                    case 4:
                        if (lightningNum == 0)
                        {
                            propLightningGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        lightningNum++;
                        propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);
                        break;
                    default:
                        break;
                }
            }

            #endregion

            // The swap hint labels are created anew on each run under gameContainer and stay
            // hidden until OnPressed lands in the swap zone.
            changeBubbleLabel_1 = gameContainer.gameObject.AddGo("change2_1");
            var change1 = changeBubbleLabel_1.AddComponent<ChangeEle>();
            change1.Intial("change_1");
            change1.transform.localPosition = new Vector3(-63, -275);
            change1.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            changeBubbleLabel_1.gameObject.SetActive(false);

            changeBubbleLabel_2 = gameContainer.gameObject.AddGo("change2_2");
            var change2 = changeBubbleLabel_2.AddComponent<ChangeEle>();
            change2.Intial("change_2");
            change2.transform.localPosition = new Vector3(-63, -275);
            change2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            changeBubbleLabel_2.gameObject.SetActive(false);

            // The star count below reads ExsitBubble, so it must come after these calls.
            HandExsitBubble();
            HandMove();

            #region 初始化右侧数值
            CurSceneLevelData.StarNum = 0;
            CurSceneLevelData.Score = 0;
            CurSceneLevelData.BonusScore = 0;
            CurSceneLevelData.IsNewRecord = false;
            CurSceneLevelData.GetCoin = 0;
            sceneLevelEle.SetNumber(CurSceneLevelData.LevelSerial);
            moneyEle.SetNumber(PlayerData.Instance.Coins);
            scoreEle.SetNumber(CurSceneLevelData.Score);

            // Counts every grid bubble that is not Money; e.g. 50 such bubbles give
            // totalBubbleScore = 50 * 100 * 4 = 20000.
            int startTotal = 0;//存放星星总数
            for (var i = 0; i < GRID_Y_SIZE; i++)
            {
                for (var j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null && ExsitBubble[i][j].GetComponent<BubbleEle>().kind != BubbleKind.Money)
                        startTotal++;
                }
            }

            totalBubbleScore = startTotal * 100 * starScoreScale;//存放所有气泡的价值
            #endregion
            currentKind = GetBubbleKind();
            nextKind = GetBubbleKind();

            // pi/2 points straight up and gives the battery a rotation of 0 degrees.
            angle = Math.PI / 2;

            if (CommonSetting.Instance.IsSound)
            {
                AudioSource.PlayClipAtPoint(Res.AudioClips["level_begin"], gameContainer.transform.position);
            }
        }

        /// <summary>
        /// On press, before any shot is in flight: shows the swap hint labels when the press lands
        /// in the swap zone, and builds the line-of-sight list.
        /// </summary>
        protected override void OnPressed()
        {
            if (!fire)
            {
                if (hasPlayedEffect)
                { 
                    return;
                }
                // Swap zone: cursor y from -320 to -180 and x below -60; OnReleased uses the same
                // box to swap instead of firing.
                if (cursorGo.transform.localPosition.y <= -180)
                {
                    if (cursorGo.transform.localPosition.y >= -320)
                    {
                        if (cursorGo.transform.localPosition.x < -60)
                        {
                            if (nextSprite != null)
                            {
                                changeBubbleLabel_1.GetComponent<ChangeEle>().SetColor(nextSprite.GetComponent<BubbleEle>().kind);
                            }
                            if (playerSprite != null)
                            {
                                changeBubbleLabel_2.GetComponent<ChangeEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                            }
                            changeBubbleLabel_1.gameObject.SetActive(true);
                            changeBubbleLabel_2.gameObject.SetActive(true);
                        }
                    }
                }

                #region 视线检测集合
                if(isDrawLineOfSight)
                {
                    lineCheckList.Clear(); // 从底层到顶层寻找
                    for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < GRID_X_SIZE; j++)
                        {
                            if (ExsitBubble[i][j] != null)
                            {
                                // Only bubbles whose on-screen height, grid position plus
                                // container offset, is below 400 join the list, so rows scrolled
                                // above that height are not checked.
                                if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y < 400f)
                                    lineCheckList.Add(ExsitBubble[i][j]);
                            }
                        }
                    }
                }
            
                #endregion
            }
        }

        /// <summary>
        /// Aims while the cursor moves: skipped without a cursor or current bubble, or when the
        /// cursor is below -190; both shoot types use the same cut-off.
        /// </summary>
        protected override void OnMoved()
        {
            if (cursorGo == null || playerSprite == null)
            {
                return;
            }
            if (CommonSetting.Instance.ShootType == 1)//简易模式
            {
                if (cursorGo.transform.localPosition.y < -190)
                {
                    return;
                }
            }
            else
            {
                if (cursorGo.transform.localPosition.y < -190)
                {
                    return;
                }
            }
            // dis is the distance from the current bubble to the cursor, used to normalise the x
            // offset.
            double dis = Math.Sqrt((cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) * (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y)
            + (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) * (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x));

            if (dis <= 0)
            {
                angle = 0;
            }
            else
            {
                // acos of the normalised x offset gives 0 to pi whatever the sign of the y offset;
                // e.g. offset (30, 40) gives dis 50 and angle acos(0.6) ≈ 0.927 rad.
                angle = (float)Math.Acos((cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) / dis);
            }
            // The battery turns by the angle minus pi/2 in degrees, so 0.927 rad becomes about
            // -36.9 degrees and straight up is 0.
            batteryVGo.transform.localEulerAngles = new Vector3(0, 0, Convert.ToSingle((angle - Math.PI / 2) * 180 / Math.PI));

            #region 真瞄视线检测
            if (isDrawLineOfSight)
            {
                batteryPlayLineVEle.Set(angle, lineCheckList, gameObjContainer.transform.localPosition.y);
            }
            #endregion
        }

        /// <summary>
        /// Release handles three cases in order: a release in the swap zone swaps current and next
        /// bubbles, a release in the play area fires when ShootType is 1, and anything else does
        /// nothing.
        /// </summary>
        protected override void OnReleased()
        {
            if (GameConfig.IsMousePanelShown) return; // 如果引导界面被激活，不可发射炮弹

            #region 发射角度、检测发射位置
            // The hint labels are hidden on every release that gets past the guide check, whether
            // or not a swap follows.
            if (changeBubbleLabel_1.gameObject.activeSelf == true)
            {
                changeBubbleLabel_1.gameObject.SetActive(false);
                changeBubbleLabel_2.gameObject.SetActive(false);
            }
            if (!fire)
            {
                if (hasPlayedEffect || isFireForbiddenByRole)
                {
                    return;
                }
                if (cursorGo.transform.localPosition.y <= -180)
                {
                    if (cursorGo.transform.localPosition.y >= -320)
                    {
                        if (cursorGo.transform.localPosition.x < -60)
                        {
                            if (playerSprite != null)
                            {
                                // The kinds are saved before both bubbles are destroyed, then new
                                // bubbles are built with the kinds crossed over, so the current
                                // bubble takes the next kind and the next takes the current.
                                BubbleKind_1 = playerSprite.GetComponent<BubbleEle>().kind;
                                BubbleKind_2 = nextSprite.GetComponent<BubbleEle>().kind;

                                playerSprite.gameObject.SetActive(false);
                                Destroy(playerSprite);
                                nextSprite.gameObject.SetActive(false);
                                Destroy(nextSprite);

                                playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = playerSprite.GetComponent<BubbleEle>();
                                bubbleEle.Initialize(-1, -1, BubbleKind_2);
                                batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                                playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                                nextSprite = Instantiate(Res.GameObjects["Bubble"]);
                                var nextbubbleEle = nextSprite.GetComponent<BubbleEle>();
                                nextbubbleEle.Initialize(-1, -1, BubbleKind_1);
                                batteryAndBubbleGo.gameObject.AddGo(nextSprite, "Bubble_Sec");
                                nextSprite.transform.localPosition = BubbleEle.secBublePosition;

                                batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                                if (isDrawLineOfSight)
                                {
                                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                                }
                                if (CommonSetting.Instance.IsSound)
                                {
                                    AudioSource.PlayClipAtPoint(Res.AudioClips["change_bubble"], gameContainer.transform.position);
                                }
                            }
                            // Any release inside the swap zone ends here, so it never fires even
                            // when there was no bubble to swap.
                            return;
                        }
                    }
                }

                    if (CommonSetting.Instance.ShootType == 1)
                    {
                        // Fires only for releases between y -180 and 345; the angle is computed
                        // again from the release point, in the same way as OnMoved, so a release
                        // without prior movement still aims correctly.
                        if (cursorGo.transform.localPosition.y >= -180 && cursorGo.transform.localPosition.y <= 345 && playerSprite != null)
                        {
                            double dis = Math.Sqrt((cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) * (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y)
                                + (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) * (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x));
                            if (dis <= 0)
                            {
                                angle = 0;
                            }
                            else
                            {
                                angle = (float)Math.Acos((cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) / dis);
                            }
                            batteryVGo.transform.localEulerAngles = new Vector3(0, 0, Convert.ToSingle((angle - Math.PI / 2) * 180 / Math.PI));

                            fire = true;
                            if (CommonSetting.Instance.IsSound)
                            {
                                AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], gameContainer.transform.position);
                            }
                            // Each shot costs 100 points and the level score is kept from going
                            // below 0.
                            CurSceneLevelData.Score -= 100;
                            if (CurSceneLevelData.Score <= 0)//芭蕾舞面具角色特殊分数状态下扣分味为0
                            {
                                CurSceneLevelData.Score = 0;
                            }
                            if (unAddNum > 0)
                            {
                                unAddNum--;
                            }
                            else
                            {
                                shootNum++;
                            }
                        }
                    }
                
            }
            #endregion
        }

        /// <summary>
        /// Button-driven firing for shoot types other than 1: uses the angle last set by OnMoved
        /// and applies the same score cost and shot counting as OnReleased.
        /// </summary>
        protected void OnShoot()
        {
            if (!fire)
            {
                if (hasPlayedEffect || isFireForbiddenByRole)
                {
                    return;
                }
                if (playerSprite != null)
                {
                    fire = true;
                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], gameContainer.transform.position);
                    }
                    CurSceneLevelData.Score -= 100;
                    if (CurSceneLevelData.Score <= 0)//芭蕾舞面具角色特殊分数状态下扣分味为0
                    {
                        CurSceneLevelData.Score = 0;
                    }
                    if (unAddNum > 0)
                    {
                        unAddNum--;
                    }
                    else
                    {
                        shootNum++;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the current bubble into a bomb: ignored while a shot is in flight or when the
        /// current bubble is already a bomb, and each use lowers bobmoNum and updates the button
        /// counter.
        /// </summary>
        protected void BobmoUsed()
        {
            #region 使用炸弹
            if (fire)
            {
                return;
            }
            if (playerSprite != null && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb)
            {
                playerSprite.gameObject.SetActive(false);
                Destroy(playerSprite);
                playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                var bubbleEle = playerSprite.GetComponent<BubbleEle>();
                bubbleEle.Initialize(-1, -1, BubbleKind.Bomb);
                // The new bomb takes the current aim angle, since it replaces the bubble that was
                // already loaded at the battery.
                playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                batteryPlayVEle.SetColor(bubbleEle.kind);
                bobmoNum--;
                propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
                if (isDrawLineOfSight)
                {
                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);//炸弹不进入视线数组，光线不会穿过炸弹被检测，颜色会是初始色，没什么意义
                }
            }
            #endregion
        }
    }
}
