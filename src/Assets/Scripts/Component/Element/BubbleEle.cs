/*
 * Drives one bubble on the play board. Its kind picks the sprite, and each Update runs a frame
 * animation for bombs and then moves the bubble according to its state. Normal pins the bubble to
 * a hex grid cell, Fall lifts it, drops it and fades it, Move flies it with a speed that eases
 * down to a floor, Disappar shrinks it and bursts particles, Breth nudges it out and back, and
 * Effect carries it along a curve to the launch point. ChangeState sets each state's starting
 * values. Initialize has to run before Update.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 泡泡
    /// </summary>
    public class BubbleEle : MonoBehaviour
    {
        /// <summary>
        /// 掉落速度
        /// </summary>
        public const int bubbleFallTime = 400;

        /// <summary>
        /// 掉落高度
        /// </summary>
        public const int bubbleFallHeight = 10;

        /// <summary>
        /// 帧间隔
        /// </summary>
        private const float spriteFrameDelayDefault = 0.1f;

        /// <summary>
        /// 帧动作索引
        /// </summary>
        private int index;

        /// <summary>
        /// 帧间隔
        /// </summary>
        private float spriteFrameDelay;

        /// <summary>
        /// 帧图片list
        /// </summary>
        protected List<Sprite> spriteList;

        /// <summary>
        /// 泡泡
        /// </summary>
        public UI2DSprite BubbleSprite;

        /// <summary>
        /// 泡泡种类
        /// </summary>
        public BubbleKind kind;

        /// <summary>
        /// 泡泡状态
        /// </summary>
        public BubbleState state;

        /// <summary>
        /// 泡泡半径
        /// </summary>
        public float Radius;

        private bool obstacleEnabled;

        /// <summary>
        /// 原始格子x
        /// </summary>
        public int gridX;

        /// <summary>
        /// 原始格子y
        /// </summary>
        public int gridY;

        /// <summary>
        /// 新格子x
        /// </summary>
        public int newGridX;

        /// <summary>
        /// 新格子y
        /// </summary>
        public int newGridY;

        /// <summary>
        /// 是否在发射
        /// </summary>
        private bool isFire;

        /// <summary>
        /// 消除被标记泡泡
        /// </summary>
        public bool destroyChecked;

        /// <summary>
        /// 漂浮检查泡泡
        /// </summary>
        public bool fallChecked;

        /// <summary>
        /// 移动时间
        /// </summary>
        private float moveTime;

        /// <summary>
        /// 要移动的角度
        /// </summary>
        public double MoveAngle;

        /// <summary>
        /// 移动速度x
        /// </summary>
        public double xMoveSpeed;

        /// <summary>
        /// 移动速度y
        /// </summary>
        public double yMoveSpeed;

        /// <summary>
        /// 呼吸计时器
        /// </summary>
        private float brethDelaytime;

        /// <summary>
        /// 呼吸的角度
        /// </summary>
        public double BrethAngle;

        /// <summary>
        /// 呼吸速度x
        /// </summary>
        private double xBrethSpeed;

        /// <summary>
        /// 呼吸速度y
        /// </summary>
        private double yBrethSpeed;

        /// <summary>
        /// 呼吸计时器
        /// </summary>
        private int brethTime;

        /// <summary>
        /// 移动速度
        /// </summary>
        public double moveSpeed = 1200;

        /// <summary>
        /// 速度加成
        /// </summary>
        public double speedUp = 400;

        /// <summary>
        /// 最小速度
        /// </summary>
        public double minSpeed = 1000;

        /// <summary>
        /// 消失特效
        /// </summary>
        public bool effect;

        /// <summary>
        /// 下降时间
        /// </summary>
        public float fallTime;

        /// <summary>
        /// 是否在左移动
        /// </summary>
        public bool IsLeftFire;

        /// <summary>
        /// 贝塞尔曲线效果结束
        /// </summary>
        public bool effectPlayOver;

        /// <summary>
        /// 等待播放时间
        /// </summary>
        public float delayBreathTime = 0.1f;

        /// <summary>
        /// 上升时间
        /// </summary>
        private float riseTime;

        /// <summary>
        /// 当前时间缩放
        /// </summary>
        private float t;

        /// <summary>
        /// 泡泡点list
        /// </summary>
        private List<Vector2> Vector2s = new List<Vector2>();

        /// <summary>
        /// 首次开始速度
        /// </summary>
        public double firstSpeed = 0.3f;

        /// <summary>
        /// 速度加成
        /// </summary>
        private float AddSpeed = 0.5f;

        /// <summary>
        /// 自动点击受到直线效果后的处理方法
        /// </summary>
        public Action AutoShootMoveCompleteAction;

        /// <summary>
        /// g
        /// </summary>
        private static float g = Single.MinValue;

        /// <summary>
        /// 牵引力
        /// </summary>
        public static float G
        {
            // g starts at Single.MinValue as an unset marker. The first read sets it to 124.99999,
            // which the Fall state uses as the acceleration in 0.5·G·t².
            get
            {
                if (g.Equals(Single.MinValue))
                {
                    g = 124.99999f;
                }
                return g;
            }
        }

        /// <summary>
        /// 泡泡发射到队列中的位置
        /// </summary>
        public int orderIndex = -1;

        public bool ObstacleEnabled
        {
            get
            {
                return obstacleEnabled;
            }
            set
            {
                obstacleEnabled = value;
                if (!obstacleEnabled)
                {

                }
            }
        }

        public bool IsFire
        {
            get
            {
                return isFire;
            }
            set
            {
                isFire = value;

            }
        }

        /// <summary>
        /// Replaces the Move-state flight values: the current speed, the deceleration per second
        /// that applies once 0.1 s of flight has passed, and the floor speed. With the defaults of
        /// 1200, 400 and 1000, a shot reaches the floor about 0.5 s after that first 0.1 s.
        /// </summary>
        public void ResetSpeed(double inMoveSpeed, double inSpeedUp, double inMinSpeed)
        {
            moveSpeed = inMoveSpeed;
            speedUp = inSpeedUp;
            minSpeed = inMinSpeed;
        }

        /// <summary>
        /// Returns the Bernstein weight C(m, n)·tⁿ·(1 − t)^(m − n), where n is the point index and
        /// m the curve degree. For example, n 1, m 2 and t 0.5 give 2 × 0.5 × 0.5 = 0.5. The Effect
        /// state sums these weights over its control points.
        /// </summary>
        public static float Bernstein(int n, int m, float t)
        {
            return (float)(Combination(n, m) * Math.Pow(t, n) * Math.Pow((1 - t), (m - n)));
        }

        /// <summary>
        /// Computes m choose n as the falling product m(m−1)…(m−n+1) divided by n! in int
        /// arithmetic; the division comes out exact. n 0 gives 1, and n 1 with m 2 gives 2 / 1 = 2.
        /// </summary>
        private static int Combination(int n, int m)
        {
            int f1 = 1;
            int f2 = 1;
            for (int i = 0; i < n; i++)
            {
                f1 *= (m - i);
                f2 *= (i + 1);
            }
            return f1 / f2;
        }

        /// <summary>
        /// Shared launch point. BatteryPlayVEle and BatteryPlayLineVEle place themselves here,
        /// ChangeState(Move) puts a bubble at the same coordinates, and the Effect curve ends on
        /// it.
        /// </summary>
        public static Vector3 curBublePosition = new Vector3(0f, -270f, 0f);
        public static Vector3 secBublePosition = new Vector3(-94, -270f, 0f);
        public static Vector3 thirdBublePosition = new Vector3(-198, -296f, 0f);

        public void ChangeState(BubbleState State)
        {
            state = State;
            switch (state)
            {
                case BubbleState.Breth:
                    brethTime = 20;
                    break;
                case BubbleState.Effect:
                    // The curve starts at (-115, -270), bends toward (-40, -220) and ends at (0,
                    // -270), the launch point.
                    Vector2s.Add(new Vector2(-115f, -270f));
                    Vector2s.Add(new Vector2(-40f, -220f));
                    Vector2s.Add(new Vector2(0, -270f));
                    t = 0;
                    break;
                case BubbleState.Move:
                    transform.localPosition = new Vector2(0f, -270f);
                    break;
            }
        }

        protected void Start()
        {


        }

        /// <summary>
        /// BubbleSprite is set here, and SetBubble and MoveAction both depend on it. An existing
        /// UI2DSprite on this object is reused; otherwise a child sprite is added.
        /// </summary>
        public void Initialize(int inGridX, int inGridY, BubbleKind inBubbleKind)
        {
            kind = inBubbleKind;
            state = BubbleState.Normal;

            gridX = inGridX;
            gridY = inGridY;

            newGridX = gridX;
            newGridY = gridY;

            BubbleSprite = gameObject.GetComponent<UI2DSprite>();

            if (BubbleSprite == null)
                BubbleSprite = gameObject.AddUISprite("Bubble", "PlayScreen", "bubbles_4", 20, new Vector2(0, 0));

            SetBubble();

            // Hex grid layout: gridX is the row and gridY the column. Columns are 44 apart, rows
            // are 40 apart going down, and odd rows start 21 further right. For example, row 1,
            // column 2 gives (-176 + 88, -40) = (-88, -40). A negative row leaves the position
            // unchanged.
            if (gridX >= 0)
                this.transform.localPosition = gridX % 2 == 0 ? new Vector2(-197 + gridY * 44, -gridX * 40) : new Vector2(-176 + gridY * 44, -gridX * 40);
        }

        public void SetIntialPosition()
        {
            if (newGridX >= 0)
                this.transform.localPosition = gridX % 2 == 0 ? new Vector2(-197 + gridY * 44, -gridX * 40) : new Vector2(-176 + gridY * 44, -gridX * 40);
        }

        public void SetBubble()
        {
            string bubbleName = string.Empty;
            // When this setting is on, the colored kinds load the sprite whose name ends in s; the
            // other kinds ignore the setting.
            if (CommonSetting.Instance.IsBubbleTypeContainsNum)
            {
                bubbleName = "s";
            }
            switch (kind)
            {
                case BubbleKind.Yellow:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_6" + bubbleName, false);
                    break;
                case BubbleKind.Red:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_9" + bubbleName, false);
                    break;
                case BubbleKind.Green:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_8" + bubbleName, false);
                    break;
                case BubbleKind.Purple:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_3" + bubbleName, false);
                    break;
                case BubbleKind.Dark:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_1" + bubbleName, false);
                    break;
                case BubbleKind.LightBlue:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_7" + bubbleName, false);
                    break;
                case BubbleKind.LightRed:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_2" + bubbleName, false);
                    break;
                case BubbleKind.Blue:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_4" + bubbleName, false);
                    break;
                case BubbleKind.Orange:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_5" + bubbleName, false);
                    break;
                case BubbleKind.Air:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_0", false);
                    break;
                case BubbleKind.Money:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_jinbi", false);
                    break;
                case BubbleKind.Wood:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_wood", false);
                    break;
                case BubbleKind.ElectricEffect:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_shandian", false);
                    break;
                case BubbleKind.Special:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "bubbles_baida", false);
                    break;
                case BubbleKind.Bomb:
                    // Bomb switches to a two-frame animation. The current sprite is disabled, a
                    // new child sprite takes its place as BubbleSprite, and filling spriteList
                    // makes FrameAction cycle through the frames.
                    spriteList = new List<Sprite>();
                    spriteList.Add(Res.SpriteGet("PlayScreen", "bubbles_zhadan_0"));
                    spriteList.Add(Res.SpriteGet("PlayScreen", "bubbles_zhadan_1"));
                    if (BubbleSprite != null)
                    {
                        BubbleSprite.enabled = false;
                    }
                    BubbleSprite = gameObject.AddUISprite("Bomb", spriteList[0], 20, new Vector2(8, 8));
                    this.BubbleSprite.gameObject.layer = LayerMask.NameToLayer("UI");
                    BubbleSprite.sprite2D = spriteList[0];
                    BubbleSprite.MakePixelPerfect();
                    break;
                // Null clears the image; any unlisted kind keeps the sprite it already has.
                case BubbleKind.Null:
                    BubbleSprite.sprite2D = null;
                    break;
                case BubbleKind.ProSep:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "btn_baida", false);
                    break;
                case BubbleKind.ProBom:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "btn_boom", false);
                    break;
                case BubbleKind.PropLightning:
                    BubbleSprite.sprite2D = Res.SpriteGet("PlayScreen", "btn_lightning", false);
                    break;
                default:
                    break;
            }
            // SetBubble reactivates the object at the end, so it also brings back a bubble that
            // Fall or Disappar had hidden.
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Flies the bubble from intialPosition to where it currently sits. Alpha fades from 0 to 1
        /// and scale moves to 1 over 0.2 s. A distance under 160 units takes a fixed 0.4 s; longer
        /// distances run at 400 units per second. So 100 units takes 0.4 s and 300 units takes 0.75
        /// s. Depth is raised to 60 for the flight.
        /// </summary>
        public void SetAutoShootMove(Vector3 intialPosition)
        {
            BubbleSprite.depth = 60;
            Vector3 moveEndPosition = transform.localPosition;
            transform.localPosition = intialPosition;
            BubbleSprite.alpha = 0;
            DOTween.To(() => BubbleSprite.alpha, x => BubbleSprite.alpha = x, 1f, 0.2f);
            transform.DOScale(1f, 0.2f);
            float time = Vector2.Distance(transform.localPosition, moveEndPosition) / 400;
            if (time < 0.4f)
            {
                transform.DOLocalMove(moveEndPosition, 0.4f).OnComplete(AutoShootMoveComplete);
            }
            else
            {
                transform.DOLocalMove(moveEndPosition, 400f).SetSpeedBased().OnComplete(AutoShootMoveComplete);
            }
        }

        /// <summary>
        /// Runs when the tween arrives. It sets depth back to 20 first, then calls the callback if
        /// one is set.
        /// </summary>
        public void AutoShootMoveComplete()
        {
            BubbleSprite.depth = 20;
            if (AutoShootMoveCompleteAction != null)
            {
                AutoShootMoveCompleteAction();
            }
        }

        /// <summary>
        /// Only bubbles with a filled spriteList, which SetBubble does for bombs, animate; every
        /// 0.1 s the index advances and wraps around. spriteFrameDelay starts at 0, so the first
        /// call shows frame 1 at once.
        /// </summary>
        public void FrameAction()
        {
            if (spriteList != null && spriteList.Count > 0)
            {
                if (spriteFrameDelay > 0)
                {
                    spriteFrameDelay -= Time.deltaTime;
                }
                else
                {
                    index++;
                    if (index > spriteList.Count - 1)
                    {
                        index = 0;
                    }
                    BubbleSprite.sprite2D = spriteList[index];
                    spriteFrameDelay = spriteFrameDelayDefault;
                }
            }
        }

        private void MoveAction()
        {
            if (kind != BubbleKind.Null)
            {

                // Special bubbles spin at 240 degrees per second, scaled by frame time.
                if (kind == BubbleKind.Special)
                {
                    transform.localEulerAngles -= new Vector3(0, 0, 240 * Time.deltaTime);

                    if (transform.localEulerAngles.z > 360)
                    {
                        transform.localEulerAngles += new Vector3(0, 0, 360);
                    }
                }
            }
            switch (state)
            {
                // Normal snaps the bubble to its grid cell every frame, which also removes any
                // offset that Breth left behind.
                case BubbleState.Normal:
                    if (newGridX >= 0)
                        this.transform.localPosition = gridX % 2 == 0 ? new Vector2(-197 + gridY * 44, -gridX * 40) : new Vector2(-176 + gridY * 44, -gridX * 40);
                    break;
                case BubbleState.Fall:
                    // For the first 0.2 s the bubble rises, then it drops. Each frame's step is
                    // 0.5·G·t², with t counted from the start and, after 0.2 s, from 0.2 s. At
                    // fallTime 0.1 the step is 0.625 upward; at 0.4 it is 2.5 downward.
                    fallTime += Time.deltaTime;

                    if (fallTime <= 0.2f)
                    {
                        transform.localPosition += new Vector3(0f, 0.5f * G * fallTime * fallTime, 0);
                    }
                    else
                    {
                        if (BubbleSprite.alpha <= 0)
                        {
                            gameObject.SetActive(false);
                            return;
                        }
                        // These checks predict the height after this frame's drop and add the
                        // container's y. Below -190 when x < 80, or below -280 when x > 80, the
                        // bubble is hidden. At x exactly 80 neither check applies.
                        if (transform.localPosition.x < 80)
                        {
                            if (transform.localPosition.y + 0.5f * G * (fallTime - 0.2f) * (fallTime - 0.2f) + BaseGamePage.Current.gameObjContainer.transform.localPosition.y <= -190)
                            {
                                gameObject.SetActive(false);
                                return;
                            }
                        }
                        if (transform.localPosition.x > 80)
                        {
                            if (transform.localPosition.y + 0.5f * G * (fallTime - 0.2f) * (fallTime - 0.2f) + BaseGamePage.Current.gameObjContainer.transform.localPosition.y <= -280)
                            {
                                gameObject.SetActive(false);
                                return;
                            }
                        }

                        // Fading starts once the height including the container is at or below
                        // 400, after a fallTimeAlphaDelay of 0.05 s, at 1 alpha per second. Alpha
                        // at or below 0 hides the bubble on a later frame.
                        if (transform.localPosition.y + BaseGamePage.Current.gameObjContainer.transform.localPosition.y <= 400)
                        {
                            if (fallTimeAlphaDelay > 0)
                            {
                                fallTimeAlphaDelay -= Time.deltaTime;
                            }
                            else
                            {
                                BubbleSprite.alpha -= Time.deltaTime;
                            }
                        }
                        transform.localPosition += new Vector3(0f, -(0.5f * G * (fallTime - 0.2f) * (fallTime - 0.2f)), 0);
                    }
                    break;
                case BubbleState.Move:
                    // A left-fire bubble is not moved here. A MoveAngle of 0 keeps the current
                    // xMoveSpeed and yMoveSpeed. Any other angle recomputes them from moveSpeed,
                    // which falls by speedUp per second down to minSpeed once 0.1 s of flight has
                    // passed.
                    if (IsLeftFire) break;
                    if (MoveAngle != 0)
                    {
                        moveTime += Time.deltaTime;
                        if (moveTime > spriteFrameDelayDefault)
                        {
                            if (moveSpeed <= minSpeed)
                            {
                                moveSpeed = minSpeed;
                            }
                            else
                            {
                                moveSpeed -= speedUp * Time.deltaTime;
                            }
                        }
                        AngleHelper scrollSpeed = AngleHelper.DeltaXYFromAngle(moveSpeed, MoveAngle);
                        xMoveSpeed = scrollSpeed.X;
                        yMoveSpeed = scrollSpeed.Y;
                    }
                    // Each frame moves the bubble by at most 0.02 s of travel. At 30 fps
                    // (deltaTime ≈ 0.033), a bubble at speed 1200 moves 24 units instead of 40.
                    // GetNextMoveLocalPosition repeats this arithmetic and has to stay in step
                    // with it.
                    curDeltaTime = 0.02f;
                    if (curDeltaTime > Time.deltaTime)
                    {
                        curDeltaTime = Time.deltaTime;
                    }
                    X_Shift = Convert.ToSingle(xMoveSpeed * curDeltaTime);
                    Y_Shift = Convert.ToSingle(yMoveSpeed * curDeltaTime);
                    transform.localPosition += new Vector3(X_Shift, Y_Shift);
                    break;
                case BubbleState.Disappar:
                    // Scale shrinks by 3 per second, so from a scale of 1 the bubble disappears in
                    // about 0.32 s; it is then set to zero and hidden.
                    if (transform.localScale.x > 0.05f)
                    {
                        transform.localScale -= new Vector3(3f, 3f, 0) * Time.deltaTime;
                    }
                    else
                    {
                        transform.localScale = new Vector3(0f, 0f, 0);
                        gameObject.SetActive(false);

                    }
                    // effect spawns the burst particles once at the bubble's world position and is
                    // cleared immediately, so the burst does not repeat on the next frame. It
                    // requires BaseGamePage.Current.
                    if (effect)
                    {
                        effect = false;
                        if (BaseGamePage.Current != null)
                        {
                            ParticleEleContainer particleEleContainer = BaseGamePage.Current.gameContainer.gameObject.AddGo("ParticleEleContainer").AddComponent<ParticleEleContainer>();
                            particleEleContainer.gameObject.transform.position = transform.position;
                            particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["BubbleDis"], null);
                            particleEleContainer.AddParticles(new Vector2(0, 0), false);
                        }
                    }

                    break;
                case BubbleState.Breth:
                    // After delayBreathTime, each frame steps 0.3 units along BrethAngle, with y
                    // inverted, while brethTime counts 20 down to 10, then steps back while it
                    // counts 9 down to 1. That is 11 steps out and 9 back; the switch to Normal
                    // then snaps the bubble onto its cell. Steps are per frame, not scaled by
                    // time. A BrethAngle of 0 reuses the previous step values.
                    if (brethTime <= 0)
                    {
                        BrethAngle = 0;
                        brethDelaytime = 0;
                        firstSpeed = 0.3f;
                        ChangeState(BubbleState.Normal);
                    }
                    else
                    {
                        brethDelaytime += Time.deltaTime;
                        if (brethDelaytime > delayBreathTime)
                        {
                            if (BrethAngle != 0)
                            {
                                AngleHelper scrollSpeed = AngleHelper.DeltaXYFromAngle(firstSpeed, BrethAngle);
                                xBrethSpeed = scrollSpeed.X;
                                yBrethSpeed = -scrollSpeed.Y;
                            }
                            if (brethTime > 9)
                            {
                                transform.localPosition += new Vector3((float)xBrethSpeed, (float)yBrethSpeed);
                            }
                            else
                            {
                                transform.localPosition -= new Vector3((float)xBrethSpeed, (float)yBrethSpeed);
                            }
                            brethTime--;
                        }
                    }
                    break;
                case BubbleState.Down:
                    break;
                case BubbleState.Effect:

                    // Position is the sum of the control points weighted by Bernstein. Each frame
                    // t grows by riseTime × 0.5 while riseTime keeps accumulating, so the motion
                    // speeds up; at 60 fps the first frame adds about 0.008 to t. Movement stops
                    // once t reaches 1, and effectPlayOver stays set.
                    if (!effectPlayOver)
                    {
                        riseTime += Time.deltaTime;

                        transform.localPosition = Vector2.zero;
                        for (int i = 0; i < Vector2s.Count; i++)
                        {
                            Vector2 position = Bernstein(i, Vector2s.Count - 1, t) * Vector2s[i];
                            transform.localPosition += new Vector3(position.x, position.y, 0);
                        }
                        t += riseTime * AddSpeed;
                        if (t >= 1)
                        {
                            effectPlayOver = true;
                        }
                    }
                    break;
                case BubbleState.WillFall:
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Working values for the Move step. The Temp fields below mirror them so that a prediction
        /// can be made without touching the real state.
        /// </summary>
        private float curDeltaTime;
        private float X_Shift;
        private float Y_Shift;
        private float moveTimeTemp;
        private double moveSpeedTemp;
        private double xMoveSpeedTemp;
        private double yMoveSpeedTemp;
        private float X_ShiftTemp;
        private float Y_ShiftTemp;
        private Vector2 nextMoveLocalPosition;
        /// <summary>
        /// Returns where the next Move step would put the bubble, using this frame's deltaTime and
        /// copies of moveTime, moveSpeed and the speed components. Position, speed and timing
        /// fields are left unchanged, although curDeltaTime is overwritten.
        /// </summary>
        public Vector3 GetNextMoveLocalPosition()
        {
            moveTimeTemp = moveTime + Time.deltaTime;
            moveSpeedTemp = moveSpeed;
            xMoveSpeedTemp = xMoveSpeed;
            yMoveSpeedTemp = yMoveSpeed;
            if (MoveAngle != 0)
            {
                if (moveTimeTemp > spriteFrameDelayDefault)
                {
                    if (moveSpeedTemp <= minSpeed)
                    {
                        moveSpeedTemp = minSpeed;
                    }
                    else
                    {
                        moveSpeedTemp -= speedUp * Time.deltaTime;
                    }
                }
                AngleHelper scrollSpeed = AngleHelper.DeltaXYFromAngle(moveSpeedTemp, MoveAngle);
                xMoveSpeedTemp = scrollSpeed.X;
                yMoveSpeedTemp = scrollSpeed.Y;
            }
            curDeltaTime = 0.02f;
            if (curDeltaTime > Time.deltaTime)
            {
                curDeltaTime = Time.deltaTime;
            }
            X_ShiftTemp = Convert.ToSingle(xMoveSpeedTemp * curDeltaTime);
            Y_ShiftTemp = Convert.ToSingle(yMoveSpeedTemp * curDeltaTime);
            return transform.localPosition + new Vector3(X_ShiftTemp, Y_ShiftTemp);
        }

        /// <summary>
        /// Wait before a falling bubble starts to fade; Fall counts it down, and it is not reset
        /// here.
        /// </summary>
        public float fallTimeAlphaDelay = 0.05f;

        /// <summary>
        /// FrameAction runs before MoveAction, so a bomb's frame swap happens before the move on
        /// the same frame.
        /// </summary>
        protected void Update()
        {
            FrameAction();
            MoveAction();
        }
    }
}
