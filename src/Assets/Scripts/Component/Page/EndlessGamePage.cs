/*
 * Runs the endless-mode bubble shooter page as a lazily created singleton UI component. It builds
 * its score bar, shoot button, prop buttons and danger line once in Initialize, then resets the
 * per-run state through IntialGame each time it is shown. Player input comes in through the base
 * page's press, move and release hooks: pressing in the lower-left zone previews a swap of the
 * current and next bubbles, moving aims the launcher, and releasing either performs the swap or
 * fires. The fire flag, shared by these hooks, the shoot button and the prop handlers, blocks
 * swaps, props and further shots while a bubble is in flight.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        #region Layout
        //水平，垂直数目
        //下沉系数
        private float downSpeed = EndlessGameConfig.DownSpeed;
        /// <summary>
        /// Backing field for Instance. It is cleared when the page is hidden, so the next access
        /// builds a fresh page.
        /// </summary>
        private static EndlessGamePage _instance;
        private UI2DSprite top;
        /// <summary>
        /// The coin counter in the top bar, filled from PlayerData when a game starts.
        /// </summary>
        private NumberEle moneyEle;
        private NumberEle scoreEle;
        #endregion

        #region Prop Data
        /// <summary>
        /// Free screen slots for prop buttons. IntialGame takes slot 0 and removes it, so the next
        /// prop kind that needs a button gets the following slot.
        /// </summary>
        public List<Vector3> propGoLocalPosition;
        /// <summary>
        /// Bomb props left to use. It is counted up from EndlessGameConfig.takePros and counted
        /// down in BobmoUsed.
        /// </summary>
        private int bobmoNum;
        private GameObject propBobmoGo;
        /// <summary>
        /// Count of the scarecrow prop (kind 3), which turns the current bubble into a Special
        /// bubble.
        /// </summary>
        private int baidaNum;
        private GameObject propBaidaGo;
        private int lightningNum;
        private GameObject propLightningGo;
        #endregion

        #region Bubble Data
        //泡泡数组
        //附近泡泡的邻居（包括空位置）
        private List<GameObject> nearBombNeighbors = new List<GameObject>();
        //一条线上的所有逃跑泡泡（必须都是同种颜色)
        private List<GameObject> lineCheckList = new List<GameObject>();
        /// <summary>
        /// The "go" sprite created in Initialize. It is public so that code outside this class can
        /// reach it.
        /// </summary>
        public GameObject ReadyGo;
        //最后一轮的泡泡颜色
        private BubbleKind lastBubbleKind = BubbleKind.Null;
        //当前泡泡颜色
        private BubbleKind currentKind;
        //下一泡泡的颜色
        private BubbleKind nextKind;
        //泡泡颜色集合（所有的）
        private List<BubbleKind> allKind = new List<BubbleKind>();
        //选出来的泡泡颜色(产生颗粒度) 
        private List<BubbleKind> chooseKind = new List<BubbleKind>();
        #endregion
        
        #region Createbubble
        //初始行数
        private int handRow = 2;
        //想要产生的泡泡种类(根据难易程度设置)
        private BubbleKind randomKind = BubbleKind.Null;
        //相邻两泡泡的纵坐标之差（和球密度有关）
        private float offsetDis = 10f;
        //基准半径（球）
        private float Radius = 20f;
        //px
        private float offset = -8f;
        #endregion

        #region Data
        /// <summary>
        /// The bubble loaded in the launcher at BubbleEle.curBublePosition. Swaps and props destroy
        /// it and replace it with a new instance.
        /// </summary>
        private GameObject playerSprite;
        /// <summary>
        /// The queued bubble shown at BubbleEle.secBublePosition.
        /// </summary>
        private GameObject nextSprite;
        /// <summary>
        /// This label and the next one show the two colors that would trade places. They are only
        /// visible while the swap zone is being pressed.
        /// </summary>
        private GameObject changeBubbleLabel_1;
        private GameObject changeBubbleLabel_2;
        /// <summary>
        /// True from the moment a shot is fired. While it is set, presses, releases, OnShoot and
        /// every prop handler do nothing.
        /// </summary>
        private bool fire;
        /// <summary>
        /// Launch direction in radians, measured from the positive x axis. For example, π/2 points
        /// straight up, and IntialGame starts every run at that value.
        /// </summary>
        public double angle;
        //如果泡泡向下了，fire归结为false(防止一条线泡泡都一样,多次轨迹计算?)
        private bool setAngle;
        private GetScore getscore = new GetScore();
        /// <summary>
        /// Incremented by every shot, whether it comes from a release or the shoot button, just
        /// before UpDifficult is called.
        /// </summary>
        private int shootNum;
        #endregion

        #region Register
        private GameObject checkBubble;
        private List<GameObject> sameKindNeighbors;
        private List<GameObject> fallKindNeighbors;
        #endregion

        #region Kind Team
        List<GameObject> CheckList = new List<GameObject>();
        List<GameObject> RemoveList = new List<GameObject>();
        List<GameObject> FallList = new List<GameObject>();
        private bool addFirstRow;
        private bool electricEffectStart;
        private float eleEffectLastTime;
        /// <summary>
        /// Set by IntialGame when takePros contains prop kind 2. It turns on the aim-line object
        /// and the bubble collection done on press.
        /// </summary>
        private bool drawLineOfSight;
        private GameObject dangrousLineGo;
        #endregion
        //是否连击
        private bool isCombo = false;
        //游戏结束效果
        private bool setGameOverEffect = true;

    
        public bool IsToEndPage;
       
        //新一轮产生泡泡
        private BubbleKind BubbleKind_1;
        private BubbleKind BubbleKind_2;
        private BubbleKind BubbleKind_3;
        //超时相关  
        private int noHandTime;
        //是否要全部消除check
        private bool moveDownCheck = true;
        private bool restCheck;
        //压力相关
        private int pushTime;
        private int moreHandRow;
        private int rowMarkIndex;
        private Vector3 localPositionNext;

        #region Collision Bubble
        //最后碰撞的那个泡泡（粘不上的情况下）
        private GameObject collisionBubbleSprite;
        #endregion
        #region remove bubble
        private float set_t;
        private bool getRemoveScore;
        //在一次发射中去除的泡泡数量
        private int removeCountOnFire;
        #endregion
        #region fall bubble
        private float set_fall_t;
        private bool getFallScore;
        private int totalFallCount;
        #endregion

        #region ReadyGo Play
        public bool isReadyGoPlay;
        /// <summary>
        /// While true, OnPressed, OnReleased and OnShoot return at once.
        /// </summary>
        private bool hasPlayedEffect;
        #endregion

        private bool playAddEffect;//判断是否播放了插入泡泡动画
        private bool addBubble;//是否插入了新的一行
        private bool hasPlayOnce;
        private bool beDangrous;

        private bool endThisCheck;
        private bool playLineEffect;

        private bool moveDown = false;
        private float nowPositionY = 0;
        private bool checkAllIn = false;
        private GameObject go_mousepanel;

        /// <summary>
        /// The grid height must be set here, before the base class's Initialize runs, because the
        /// base class builds its layout from GRID_Y_SIZE.
        /// </summary>
        public EndlessGamePage()
        {
            GRID_Y_SIZE = EndlessGameConfig.GRID_Y_SIZE;
        }

        /// <summary>
        /// The getter creates the page object under the first UIRoot and adds this component on
        /// first access. It calls Initialize only then, so the HUD is built once for each page
        /// object.
        /// </summary>
        public static EndlessGamePage Instance
        {
            get 
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("EndlessGamePage","UI").AddComponent<EndlessGamePage>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Builds the UI that lasts for the life of the page: the top score bar with its coin and
        /// score counters, a shoot button wired to OnShoot, three prop buttons (bomb, scarecrow,
        /// lightning) wired to their handlers, the danger line, and the ReadyGo sprite. The shoot
        /// button and prop buttons start hidden. Showing them is left to IntialGame and to code
        /// elsewhere.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            top = frontContainer.gameObject.AddUISprite("top", "PlayScreen", "score_endless", 102, new Vector2(0f, 374f), true);
            moneyEle = top.gameObject.AddGo("money", string.Empty).AddComponent<NumberEle>();
            moneyEle.Initialize();
            moneyEle.numberLabel.depth = 103;
            moneyEle.numberLabel.fontSize = 16;
            moneyEle.numberLabel.color = new Color(1f, 0.9f, 0f);
            moneyEle.numberLabel.transform.localPosition = new Vector3(-154.54f, -12.02f, 0f);
            scoreEle = top.gameObject.AddGo("score", string.Empty).AddComponent<NumberEle>();
            scoreEle.Initialize();
            scoreEle.numberLabel.depth = 103;
            scoreEle.numberLabel.fontSize = 20;
            scoreEle.numberLabel.color = new Color(0.96f, 0.96f, 0.96f);
            scoreEle.numberLabel.transform.localPosition = new Vector3(29f, -12f, 0f);
            shootBtnGo = frontContainer.gameObject.AddGo("shootBtnGo", string.Empty);
            ShootBtnEle shootBtnEle = shootBtnGo.AddComponent<ShootBtnEle>();
            shootBtnEle.Intial();
            shootBtnEle.ReleaseAction = OnShoot;
            shootBtnGo.transform.localPosition = new Vector3(107f,-230f,0f);
            shootBtnGo.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
            shootBtnEle.gameObject.SetActive(false);

            // Two button slots, stacked 52 units apart, are shared by the props that IntialGame
            // assigns in order.
            propGoLocalPosition = new List<Vector3>();
            propGoLocalPosition.Add(new Vector3(189f,-292f,0f));
            propGoLocalPosition.Add(new Vector3(189f,-240f,0f));

            bobmoNum = 0;
            propBobmoGo = frontContainer.gameObject.AddGo("propBobmoGo", string.Empty);
            PropBtnEle propBtnBomboEle = propBobmoGo.AddComponent<PropBtnEle>();
            // Every prop button starts at slot 0. IntialGame moves the bomb and scarecrow buttons
            // to the slot they claim.
            propBtnBomboEle.Intial(1, propGoLocalPosition[0]);
            propBtnBomboEle.PressAction = BobmoUsed;
            propBobmoGo.gameObject.SetActive(false);

            baidaNum = 0;
            propBaidaGo = frontContainer.gameObject.AddGo("propBaidaGo", string.Empty);
            PropBtnEle propBtnBaidaEle = propBaidaGo.AddComponent<PropBtnEle>();
            propBtnBaidaEle.Intial(3, propGoLocalPosition[0]);
            propBtnBaidaEle.PressAction = new Action(BaidaUsed);
            propBaidaGo.gameObject.SetActive(false);

            lightningNum = 0;
            propLightningGo = frontContainer.gameObject.AddGo("propLightningGo", string.Empty);
            PropBtnEle propBtnLightningEle = propLightningGo.AddComponent<PropBtnEle>();
            propBtnLightningEle.Intial(4, propGoLocalPosition[0]);
            propBtnLightningEle.PressAction = new Action(LightningUsed);
            propLightningGo.gameObject.SetActive(false);

            dangrousLineGo = backContainer.gameObject.AddGo("dangrousLine", string.Empty);
            JiGuangEle jgEle = dangrousLineGo.AddComponent<JiGuangEle>();
            jgEle.Initialize();
            jgEle.transform.localPosition = new Vector3(0,-196,0);

            // The final argument to AddUISprite is given as true, as it is for the top bar.
            ReadyGo = frontContainer.gameObject.AddUISprite("ReadyGo", "TRoot", "go", 1, new Vector2(0f, 100f), true).gameObject;

        }

        /// <summary>
        /// Showing builds a fresh SceneData fixed to scene serial 1 and level 1, then starts a new
        /// run. Hiding deactivates the page, clears the singleton and destroys the object, so
        /// hiding cannot be undone on the same instance.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if(dispaly)
            {
                this.CurSceneData = new SceneData();
                this.CurSceneData.SceneName = PlayingData.SceneName;
                this.CurSceneData.SceneSerial = 1;
                this.CurSceneSerial = this.CurSceneData.SceneSerial;
                this.CurSceneLevelData = this.CurSceneData.SceneLevelDataGet(1);
                // The level serial is copied only when level 1 data exists. Otherwise
                // CurLevelSerial keeps its earlier value.
                if (this.CurSceneLevelData != null)
                {
                    this.CurLevelSerial = this.CurSceneLevelData.LevelSerial;
                }
                this.IntialGame();
                AdHelper.Init.LoadLevelCheck(false);
            }
            else
            {
                if (_instance != null)
                {
                    _instance.gameObject.SetActive(false);
                    _instance = null;
                    Destroy(this.gameObject);
                }
            }
        }

        /// <summary>
        /// Raises the IsPlayShow flag while the page is active and sets MouseScript.discoverTime to
        /// 10. OnDisable lowers the flag again.
        /// </summary>
        void OnEnable()
        {
            MouseScript.discoverTime = 10f;
            GameConfig.IsPlayShow = true;
        }

        void OnDisable()
        {
            GameConfig.IsPlayShow = false;
        }

        /// <summary>
        /// Resets one endless run. The order is: config init, shoot-button visibility from
        /// ShootType, prop buttons, change labels, the starting bubble grid from HandEndlessBubble,
        /// and the container placed at y 810. The score is then zeroed and two bubble kinds are
        /// drawn, current first and then next. The state moves to Start during setup and to Ready
        /// at the end.
        /// </summary>
        public override void IntialGame()
        {
            base.IntialGame();
            EndlessGameConfig.Intial();
            EndlessGameConfig.GameIntial();
            // With ShootType 1 the player fires by releasing the cursor, so the shoot button is
            // hidden. Any other value shows the button, and OnReleased then refuses to fire.
            if (CommonSetting.Instance.ShootType == 1)
            {
                shootBtnGo.gameObject.SetActive(false);
            }
            else
            {
                shootBtnGo.gameObject.SetActive(true);
            }

            bobmoNum = 0;
            baidaNum = 0;
            // Only the first prop of a kind claims a slot, and repeats just raise its count. For
            // example, takePros [1, 1, 3] puts the bomb button at the first slot with count 2 and
            // the scarecrow button at the second slot with count 1.
            for (int i = 0; i < EndlessGameConfig.takePros.Count;i++ )
            {
                int propKind = EndlessGameConfig.takePros[i];
                switch(propKind)
                {
                    //炸弹
                    case 1:
                        if(bobmoNum == 0)
                        {
                            propBobmoGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        bobmoNum++;
                        propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
                        break;
                    //瞄准线
                    case 2:
                        drawLineOfSight = true;
                        break;
                    //稻草人
                    case 3:
                        if (baidaNum == 0)
                        {
                            propBaidaGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        baidaNum++;
                        propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
                        break;
                     default:
                        break;
                }
            }

            if(drawLineOfSight)
            {
                batteryPlayLineVGo.SetActive(true);
            }
            else
            {
                batteryPlayLineVGo.SetActive(false);
            }

            // The change labels are created again on every call to IntialGame, under
            // gameContainer.
            changeBubbleLabel_1 = gameContainer.gameObject.AddGo("change2_1", string.Empty);
            ChangeEle changeEle1 = changeBubbleLabel_1.AddComponent<ChangeEle>();
            changeEle1.Intial("change_1");
            changeEle1.transform.localPosition = new Vector3(-63f, -275f);
            changeEle1.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            changeBubbleLabel_1.gameObject.SetActive(false);

            changeBubbleLabel_2 = gameContainer.gameObject.AddGo("change2_2", string.Empty);
            ChangeEle changeEle2 = changeBubbleLabel_2.AddComponent<ChangeEle>();
            changeEle2.Intial("change_2");
            changeEle2.transform.localPosition = new Vector3(-63f,-275f);
            changeEle2.transform.localScale =  new Vector3(0.5f, 0.5f, 1f);
            changeBubbleLabel_2.gameObject.SetActive(false);
            HandEndlessBubble();
            gameObjContainer.transform.localPosition = new Vector3(0, 810, 0);

            EndlessGameConfig.gameState = GameState.Start;

            PlayerData.Instance.Score = 0;
            PlayerData.Instance.BonusScore = 0;
            PlayerData.Instance.IsNewRecord = false;

            moneyEle.SetNumber(PlayerData.Instance.Coins);
            scoreEle.SetNumber(PlayerData.Instance.Score);
            currentKind = GetBubbleKind();
            nextKind = GetBubbleKind();
            // Starts aiming straight up: π/2 radians turns the launcher by (π/2 − π/2)·180/π = 0
            // degrees.
            angle = Math.PI/2.0;
            EndlessGameConfig.gameState = GameState.Ready;
         }

        /// <summary>
        /// 鼠标或者手机按下事件
        /// </summary>
        protected override void OnPressed()
        {
            // Presses count only while no bubble is in flight and hasPlayedEffect is clear.
            if (fire == false)
            {
                if (hasPlayedEffect)
                {
                    return;
                }
                // The swap zone is a local cursor y from -320 to -180 together with x below -60.
                // Pressing there shows both labels with the colors that would trade places, and
                // the trade itself happens on release.
                if (cursorGo.transform.localPosition.y <= -180 && cursorGo.transform.localPosition.y >= -320)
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

                // For the aim line, the method collects every grid bubble whose on-screen y is
                // below 400. On-screen y is the bubble's local y plus the container's y. Rows are
                // walked from the bottom row up. OnMoved then passes this list to the line
                // element, so the line uses the bubbles seen at the time of the press.
                if (drawLineOfSight)
                {
                    lineCheckList.Clear();
                    for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < GRID_X_SIZE; j++)
                        {
                            if (ExsitBubble[i][j] != null)
                            {
                                if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y < 400)
                                {
                                    lineCheckList.Add(ExsitBubble[i][j]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Aims the launcher while the cursor moves. Both ShootType branches ignore cursor
        /// positions below y -190, so dragging in the lower area does not turn the launcher.
        /// </summary>
        protected override void OnMoved()
        {
            if(cursorGo == null || playerSprite == null)
            {
                return;
            }
           
            //控制轨迹范围
            if (CommonSetting.Instance.ShootType == 1)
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
            // The angle comes from acos of dx over the distance, so it always lies in [0, π], with
            // dx taken as cursor x minus launcher x. For example, a cursor 50 right and 50 above
            // gives acos(0.707) = π/4, which rotates the launcher (π/4 − π/2)·180/π = −45 degrees.
            // A zero distance sets the angle to 0 so that the division is skipped.
            double dis = Math.Sqrt((cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) * (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) + (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) * (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x));
            if (dis <= 0)
            {
                angle = 0.0;
            }
            else
            {
                angle = (float)Math.Acos((cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) / dis);
            }
            batteryVGo.transform.localEulerAngles = new Vector3(0, 0, Convert.ToSingle(((angle - (Math.PI / 2.0)) * (180 / Math.PI))));
            if(drawLineOfSight)
            {
                batteryPlayLineVEle.Set(angle, lineCheckList,gameObjContainer.transform.localPosition.y);
            }
        }

        /// <summary>
        /// Nothing happens while the mouse panel is shown. Otherwise the swap labels always hide
        /// first, then the release either finishes a swap in the swap zone or tries to fire.
        /// </summary>
        protected override void OnReleased()
        {
            if(GameConfig.IsMousePanelShown)
            {
                return;
            }
            if (changeBubbleLabel_1.gameObject.activeSelf)
            {
                changeBubbleLabel_1.gameObject.SetActive(false);
                changeBubbleLabel_2.gameObject.SetActive(false);
            }
            if (fire == false)
            {
                if (hasPlayedEffect)
                {
                    return;
                }
                if (cursorGo.transform.localPosition.y <= -180 && cursorGo.transform.localPosition.y >= -320)
                {
                    if (cursorGo.transform.localPosition.x < -60)
                    {
                        // Both kinds are read before the sprites are destroyed. Two new bubbles
                        // are then built with the kinds crossed, so the current and next bubbles
                        // trade colors and the launcher and aim line are recolored. The return
                        // that follows means a release in the swap zone never fires, even if one
                        // of the sprites is null.
                        if (playerSprite != null && nextSprite != null)
                        {
                            BubbleKind_1 = playerSprite.GetComponent<BubbleEle>().kind;
                            BubbleKind_2 = nextSprite.GetComponent<BubbleEle>().kind;
                            playerSprite.gameObject.SetActive(false);
                            Destroy(playerSprite);
                            nextSprite.gameObject.SetActive(false);
                            Destroy(nextSprite);

                            playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle playerEle = playerSprite.GetComponent<BubbleEle>();
                            playerEle.Initialize(-1, -1, BubbleKind_2);
                            gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);
                            playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                            nextSprite = Instantiate(Res.GameObjects["Bubble"]);
                            BubbleEle nextEle = nextSprite.GetComponent<BubbleEle>();
                            nextEle.Initialize(-1, -1, BubbleKind_1);
                            gameContainer.gameObject.AddGo(nextSprite, "Bubble_Sec", string.Empty);
                            nextSprite.transform.localPosition = BubbleEle.secBublePosition;

                            batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);

                            if(drawLineOfSight)
                            {
                                batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                            }
                            if(CommonSetting.Instance.IsSound)
                            {
                                AudioSource.PlayClipAtPoint(Res.AudioClips["change_bubble"],this.gameContainer.transform.position);
                            }
                        }
                        return;
                    }
                }
                // Firing by release needs ShootType 1 and a cursor between y -180 and 345. With
                // any other ShootType the release only ends the swap preview, and firing goes
                // through OnShoot.
                if (CommonSetting.Instance.ShootType == 1)
                {
                    if (cursorGo.transform.localPosition.y < -180)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
                if (cursorGo.transform.localPosition.y > 345)
                {
                    return;
                }

                if (playerSprite != null)
                {
                    //泡泡飞行轨迹的角度。
                    double dis = Math.Sqrt((cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) * (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) + (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) * (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x));
                    if (dis <= 0)
                    {
                        angle = 0.0;
                    }
                    else
                    {
                        angle = (float)Math.Acos((cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) / dis);
                    }
                    batteryVGo.transform.localEulerAngles = new Vector3(0, 0, Convert.ToSingle(((angle - (Math.PI / 2.0)) * (180 / Math.PI))));
                    fire = true;

                    if(CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], this.gameContainer.transform.position);
                    }
                    // Each shot costs 100 points, floored at zero. For example, a score of 60
                    // becomes 0, not -40.
                    PlayerData.Instance.Score = PlayerData.Instance.Score - 100;
                    if (PlayerData.Instance.Score <= 0)
                    {
                        PlayerData.Instance.Score = 0;
                    }
                    shootNum++;
                    UpDifficult();
                }
            }
        }

        /// <summary>
        /// Fires from the on-screen button at the current angle without reading the cursor. The
        /// rest follows the firing path in OnReleased: the sound, the 100-point cost floored at
        /// zero, the shot count and UpDifficult.
        /// </summary>
        protected void OnShoot()
        {
            if (fire == false)
            {
                if (hasPlayedEffect)
                {
                    return;
                }
                if (playerSprite != null)
                {
                    fire = true;

                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], this.gameContainer.transform.position);
                    }
                    PlayerData.Instance.Score = PlayerData.Instance.Score - 100;
                    if (PlayerData.Instance.Score <= 0)
                    {
                        PlayerData.Instance.Score = 0;
                    }
                    shootNum++;
                    UpDifficult();
                }
            }
        }

        /// <summary>
        /// Turns the loaded bubble into a bomb unless it already is one, so pressing twice spends
        /// one bomb. The new bubble takes the current angle as its MoveAngle. The launcher and aim
        /// line are recolored, and one bomb is deducted.
        /// </summary>
        protected void BobmoUsed()
        {
            if(fire)
            {
                return;
            }
            if(playerSprite != null)
            {
                if (playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb)
                {
                    playerSprite.gameObject.SetActive(false);
                    Destroy(playerSprite);

                    playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle playerEle = playerSprite.GetComponent<BubbleEle>();
                    playerEle.Initialize(-1, -1, BubbleKind.Bomb);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                    batteryPlayVEle.SetColor(playerEle.kind);
                    bobmoNum--;
                    propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
                    if (drawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the loaded bubble into a Special bubble in the same way and takes one from the
        /// scarecrow count. If the bubble is already Special, nothing changes.
        /// </summary>
        protected void BaidaUsed()
        {
            if(fire)
            {
                return;
            }
            if (playerSprite != null)
            {
                if (playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special)
                {
                    playerSprite.gameObject.SetActive(false);
                    Destroy(playerSprite);

                    playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle playerEle = playerSprite.GetComponent<BubbleEle>();
                    playerEle.Initialize(-1, -1, BubbleKind.Special);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                    batteryPlayVEle.SetColor(playerEle.kind);
                    baidaNum--;
                    propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
                    if (drawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the loaded bubble into an ElectricEffect bubble, rebuilding and recoloring it like
        /// the other prop handlers. No count is changed here.
        /// </summary>
        protected void LightningUsed()
        {
            if (fire)
            {
                return;
            }
            if (playerSprite != null)
            {
                if (playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect)
                {
                    playerSprite.gameObject.SetActive(false);
                    Destroy(playerSprite);

                    playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle playerEle = playerSprite.GetComponent<BubbleEle>();
                    playerEle.Initialize(-1, -1, BubbleKind.ElectricEffect);
                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                    gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur", string.Empty);
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                    batteryPlayVEle.SetColor(playerEle.kind);
                    if (drawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
            }
        }

        /// <summary>
        /// Pausing is handled entirely by the base page.
        /// </summary>
        protected override void OnPauseRelease(GameObject go)
        {
            base.OnPauseRelease(go);
        }
    }
}
