/*
 * Shows the end-of-level result screen for the classic puzzle scenes and sends the player to the
 * level menu, a replay or the next level. A caller first passes the result to Intial, which looks
 * up the scene and level data and stores the pass flag. The caller then calls Show(true), which
 * runs IntialShow to lay out the widgets for a win or a loss, award coins and physical values on a
 * win, and save. On a win the filled stars appear one after another: each star's scale tween calls
 * the next step when it finishes, until StarNum is reached, and then the new-record badge may
 * animate. Show and Update also handle a native ad object that they find by name in the scene.
 */
using UnityEngine;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Popup;
using System.Collections.Generic;
using DG.Tweening;
using System;

namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// 游戏结束页
    /// </summary>
    public class GameOverPuzzlePage : PageBase
    {
        #region Singleton
        private static GameOverPuzzlePage _instance;

        /// <summary>
        /// On the first read this adds a child object under the first UIRoot, attaches this
        /// component and runs Initialize, so the widget tree is built only once; every later read
        /// returns that same page.
        /// </summary>
        public static GameOverPuzzlePage Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                var go = UIRoot.list[0].gameObject.AddGo("GameOverPuzzlePage", "UI");
                _instance = go.AddComponent<GameOverPuzzlePage>();
                _instance.Initialize();

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// 当前模式数据
        /// </summary>
        public SceneData CurSceneData;
        /// <summary>
        /// 当前玩法数据
        /// </summary>
        public SceneLevelData CurSceneLevelData;

        /// <summary>
        /// 当前玩法Serial
        /// </summary>
        public int CurSceneSerial = -1;
        /// <summary>
        /// 当前关卡Serial
        /// </summary>
        public int CurLevelSerial = -1;

        /// <summary>
        ///  是否通关
        /// </summary>
        public bool IsPass;

        /// <summary>
        /// 背景
        /// </summary>
        private UI2DSprite bg;

        /// <summary>
        /// 标题
        /// </summary>
        private UI2DSprite bgTitle;

        /// <summary>
        /// star1位置
        /// </summary>
        private Vector3 star1Position;
        /// <summary>
        /// 星星背景1
        /// </summary>
        private UI2DSprite star12DSpritebg;
        /// <summary>
        /// 星星1
        /// </summary>
        private UI2DSprite star12DSprite;


        /// <summary>
        /// star2位置
        /// </summary>
        private Vector3 star2Position;
        /// <summary>
        /// 星星背景2
        /// </summary>
        private UI2DSprite star22DSpritebg;
        /// <summary>
        /// 星星2
        /// </summary>
        private UI2DSprite star22DSprite;

        /// <summary>
        /// star3位置
        /// </summary>
        private Vector3 star3Position;
        /// <summary>
        /// 星星背景3
        /// </summary>
        private UI2DSprite star32DSpritebg;
        /// <summary>
        /// 星星3
        /// </summary>
        private UI2DSprite star32DSprite;

        /// <summary>
        /// newRecord
        /// </summary>
        private GameObject newRecordGo;

        /// <summary>
        /// coin位置
        /// </summary>
        private Vector3 coinPosition;
        /// <summary>
        /// coin
        /// </summary>
        private UI2DSprite coin2DSprite;
        /// <summary>
        /// coin值
        /// </summary>
        private NumberEle coinNumberEle;

        /// <summary>
        /// score位置
        /// </summary>
        private Vector3 scorePosition;
        /// <summary>
        /// score
        /// </summary>
        private UI2DSprite score2DSprite;
        /// <summary>
        /// score值
        /// </summary>
        private NumberEle scoreNumberEle;

        /// <summary>
        /// highscore位置
        /// </summary>
        private Vector3 highscorePosition;
        /// <summary>
        /// highscore
        /// </summary>
        private UI2DSprite highscore2DSprite;
        /// <summary>
        /// highscore值
        /// </summary>
        private UILabel highscoreLabel;

        /// <summary>
        /// addcoin位置
        /// </summary>
        private Vector3 addcoinPosition;
        /// <summary>
        /// addcoin
        /// </summary>
        private UI2DSprite addcoin2DSprite;
        /// <summary>
        /// addcoin值
        /// </summary>
        private NumberEle addcoinNumberEle;
        /// <summary>
        /// PhysicalValues值
        /// </summary>
        private UILabel addPhysicalValuesLabel;

        /// <summary>
        /// 菜单
        /// </summary>
        private ButtonEle btnMenu;

        /// <summary>
        /// 重玩
        /// </summary>
        private ButtonEle btnReplay;

        /// <summary>
        /// 下一关
        /// </summary>
        private ButtonEle btnNext;

        /// <summary>
        /// 原生广告
        /// </summary>
        private GameObject go_adnative;

        /// <summary>
        /// Builds every widget and wires the buttons a single time. The coin, score, highscore and
        /// reward positions stored here are reused by the loss layout in IntialShow. The win layout
        /// overrides them with fixed values, so changing a row means touching both places.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Starts on the default background; IntialShow swaps it for the scene background on
            // classic scenes.
            bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0, 0), false);

            bgTitle = gameObject.AddUISprite("bgTitle", "gameover", "levelfailed", 2, new Vector2(0, 312), false);

            //1
            star1Position = new Vector3(-127, 169);

            // Each star is a pair at one position: a background sprite that stays visible and a
            // filled sprite that is switched on and scaled in for earned stars.
            star12DSpritebg = gameObject.AddUISprite("star1bg", "gameover", "star1", 4, star1Position, false);

            star12DSprite = gameObject.AddUISprite("star1", "gameover", "star2", 6, star1Position, false);

            //2
            star2Position = new Vector3(0, 200);

            star22DSpritebg = gameObject.AddUISprite("star2bg", "gameover", "star1", 4, star2Position, false);
            star22DSprite = gameObject.AddUISprite("star2", "gameover", "star2", 6, star2Position, false);



            //3
            star3Position = new Vector3(127, 169);

            star32DSpritebg = gameObject.AddUISprite("star3bg", "gameover", "star1", 4, star3Position, false);
            star32DSprite = gameObject.AddUISprite("star3", "gameover", "star2", 6, star3Position, false);


            // The new-record badge is given its own scale and position right after creation.
            // IntialShow hides it on every show, and only NewRecordEffect brings it back.
            UI2DSprite newRecordGoUI2DSprite = gameObject.AddUISprite("newRecordGo", "gameover", "newrecord", 10, new Vector2(0, 0), true);
            newRecordGo = newRecordGoUI2DSprite.gameObject;
            newRecordGo.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            newRecordGo.transform.localPosition = new Vector3(168, 237, 0);


            coinPosition = new Vector3(0, 53, 0);
            
            coin2DSprite = gameObject.AddUISprite("coin2DSprite", "gameover", "gameover_coins", 6, coinPosition, false);

            // The number element is a child of the coin icon, offset 20 units right, so moving the
            // icon in IntialShow carries the number with it.
            coinNumberEle = coin2DSprite.gameObject.AddGo("coinNumberEle", string.Empty).AddComponent<NumberEle>();
            coinNumberEle.Initialize();
            coinNumberEle.transform.localPosition = new Vector3(20, -1, 0);

            coinNumberEle.numberLabel.trueTypeFont = Res.Arial;

            coinNumberEle.numberLabel.fontSize = 28;

            coinNumberEle.numberLabel.color = new Color(1, 0.90196f, 0);

            coinNumberEle.numberLabel.fontStyle = FontStyle.Bold;

            coinNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;

            coinNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;

            // Shows the current coins as a placeholder; IntialShow sets the value again on every
            // show.
            coinNumberEle.SetNumber(PlayerData.Instance.Coins);

            // The coin and reward counters get a DelaySet of 0.02, while the score counter keeps
            // whatever default NumberEle has.
            coinNumberEle.DelaySet = 0.02f;



            scorePosition = new Vector3(-129, -25, 0);

            score2DSprite = gameObject.AddUISprite("score2DSprite", "gameover", "score_title", 6, scorePosition, false);

            // Parented to the score title sprite, 91 units right, so its left-pivoted text starts
            // just after the title.
            scoreNumberEle = score2DSprite.gameObject.AddGo("scoreNumberEle", string.Empty).AddComponent<NumberEle>();
            scoreNumberEle.Initialize();
            scoreNumberEle.transform.localPosition = new Vector3(91, -4, 0);

            scoreNumberEle.numberLabel.trueTypeFont = Res.Arial;

            scoreNumberEle.numberLabel.fontSize = 30;

            scoreNumberEle.numberLabel.color = new Color(1, 0.90196f, 0);

            scoreNumberEle.numberLabel.fontStyle = FontStyle.Bold;

            scoreNumberEle.numberLabel.effectColor = new Color(0, 0, 0, 0.192f);

            scoreNumberEle.numberLabel.effectStyle = UILabel.Effect.Outline8;

            scoreNumberEle.numberLabel.pivot = UIWidget.Pivot.Left;

            scoreNumberEle.numberLabel.transform.localPosition = new Vector3(0, 0, 0);

            // Placeholder until IntialShow fills in the level's score.
            scoreNumberEle.SetNumber(0);


            highscorePosition = new Vector3(-129, -108, 0);

            highscore2DSprite = gameObject.AddUISprite("highscore2DSprite", "gameover", "highscore_title", 6, highscorePosition, false);

            // The high score uses a plain label rather than a NumberEle, so IntialShow writes its
            // text directly with no counting.
            highscoreLabel = highscore2DSprite.gameObject.AddTTLabel("highscoreLabel", Res.Arial, 30f, new Vector2(0, 0), 100,
                UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);

            highscoreLabel.color = new Color(1, 0.90196f, 0);

            highscoreLabel.fontStyle = FontStyle.Bold;

            highscoreLabel.effectColor = new Color(0, 0, 0, 0.192f);

            highscoreLabel.effectStyle = UILabel.Effect.Outline8;

            highscoreLabel.pivot = UIWidget.Pivot.Left;

            highscoreLabel.transform.localPosition = new Vector3(91, -4, 0);

            highscoreLabel.text = "0";


            addcoinPosition = new Vector3(-27, -182, 0);
            
            // The reward row holds both the earned-coin counter and the physical-value label. Both
            // stay hidden until a win shows them.
            addcoin2DSprite = gameObject.AddUISprite("addcoin2DSprite", "gameover", "gameover_rewards", 6, addcoinPosition, false);

            addcoinNumberEle = addcoin2DSprite.gameObject.AddGo("addcoinNumberEle", string.Empty).AddComponent<NumberEle>();
            addcoinNumberEle.Initialize();
            addcoinNumberEle.transform.localPosition = new Vector3(38, -4, 0);

            addcoinNumberEle.numberLabel.trueTypeFont = Res.Arial;

            addcoinNumberEle.numberLabel.fontSize = 30;

            addcoinNumberEle.numberLabel.color = new Color(1, 0.90196f, 0);

            addcoinNumberEle.numberLabel.fontStyle = FontStyle.Bold;

            addcoinNumberEle.numberLabel.effectColor = new Color(0, 0, 0, 0.192f);

            addcoinNumberEle.numberLabel.effectStyle = UILabel.Effect.Outline8;

            addcoinNumberEle.numberLabel.pivot = UIWidget.Pivot.Left;

            addcoinNumberEle.numberLabel.transform.localPosition = new Vector3(0, 0, 0);

            addcoinNumberEle.SetNumber(0);
            // Hidden at build time; only the win branch of IntialShow activates it.
            addcoinNumberEle.gameObject.SetActive(false);

            addcoinNumberEle.DelaySet = 0.02f;

            // Sits on the same reward icon as the coin counter but 195 units right, so the row
            // reads as coins first and then the physical-value gain.
            addPhysicalValuesLabel = addcoin2DSprite.gameObject.AddTTLabel("addPhysicalValuesLabel", Res.Arial, 30f, new Vector2(0, 0), 100,
                UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);

            addPhysicalValuesLabel.color = new Color(1, 0.90196f, 0);

            addPhysicalValuesLabel.fontStyle = FontStyle.Bold;

            addPhysicalValuesLabel.effectColor = new Color(0, 0, 0, 0.192f);

            addPhysicalValuesLabel.effectStyle = UILabel.Effect.Outline8;

            addPhysicalValuesLabel.pivot = UIWidget.Pivot.Left;

            addPhysicalValuesLabel.transform.localPosition = new Vector3(195, -4, 0);

            addPhysicalValuesLabel.text = "+0";
            addPhysicalValuesLabel.gameObject.SetActive(false);


            // Handlers are attached once here and read the Cur fields when pressed, so they act on
            // whatever level Intial stored last.
            btnMenu = gameObject.AddGo("btnMenu", string.Empty).AddComponent<ButtonEle>();
            btnMenu.Initialize(12, new Vector2(-120, -186), Res.SpriteGet("gameover", "btn_menu", false), null, null, true);
            btnMenu.OnRelease += OnMenuBackRelease;

            btnNext = gameObject.AddGo("btnNext", string.Empty).AddComponent<ButtonEle>();
            btnNext.Initialize(12, new Vector2(120, -186), Res.SpriteGet("gameover", "btn_next", false), null, null, true);
            btnNext.OnRelease += OnNextRelease;
            // Next is hidden until a win; the loss layout keeps it off.
            btnNext.gameObject.SetActive(false);

            btnReplay = gameObject.AddGo("btnReplay", string.Empty).AddComponent<ButtonEle>();
            btnReplay.Initialize(12, new Vector2(0, -280), Res.SpriteGet("gameover", "btn_replay", false), null, null, true);
            btnReplay.OnRelease += OnReplayRelease;

        }

        /// <summary>
        /// Must run before Show(true), because IntialShow and the button handlers read the fields
        /// set here. The data lookup runs only for one of the first five classic scene names with a
        /// serial from 1 to 5. The stored serials are then read back from the data objects rather
        /// than copied from the arguments.
        /// </summary>
        public void Intial(string inSceneName, int inSceneSerial, int inLevelSerial, bool inIsPass)
        {
            if (inSceneName == ClassicGameConfig.SceneName[0] ||
                inSceneName == ClassicGameConfig.SceneName[1] ||
                inSceneName == ClassicGameConfig.SceneName[2] ||
                inSceneName == ClassicGameConfig.SceneName[3] ||
                inSceneName == ClassicGameConfig.SceneName[4])
            {
                if (inSceneSerial >= 1 && inSceneSerial <= 5)
                {
                    CurSceneData = ClassicGameData.Instance.SceneDataGet(inSceneSerial);
                }
            }
            CurSceneSerial = CurSceneData.SceneSerial;
            CurSceneLevelData = CurSceneData.SceneLevelDataGet(inLevelSerial);
            CurLevelSerial = CurSceneLevelData.LevelSerial;

            IsPass = inIsPass;

            // Runs on every call, after the level has been resolved and whatever the pass result.
            ClassicGameData.Instance.SceneDataUnlockRefresh();
        }

        /// <summary>
        /// Resets and lays out the whole page from CurSceneData, CurSceneLevelData and IsPass. On a
        /// win it also adds the earned coins and one physical value to PlayerData, and it saves at
        /// the end. It runs on each Show(true), so each call with a passed result awards again.
        /// </summary>
        public void IntialShow()
        {
            // Classic scenes pick a background named from the scene serial, for example serial 3
            // gives "Scene_3"; any other scene falls back to "di".
            if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                bg.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}", CurSceneData.SceneSerial));
            }
            else
            {
                bg.sprite2D = Res.SpriteGet("Background", "di");
            }
            if (!IsPass)
            {
                bgTitle.sprite2D = Res.SpriteGet("gameover", "levelfailed");
            }
            else
            {
                bgTitle.sprite2D = Res.SpriteGet("gameover","youwin");
            }

            // Cleared up front so a badge left from an earlier show does not linger; on a loss it
            // stays hidden.
            newRecordGo.gameObject.SetActive(false);

            // On a loss every star pair is lowered 10 units, for example star 2 moves from (0,200)
            // to (0,190), and all filled stars are hidden, leaving only empty backgrounds.
            if (!IsPass)
            {
                star12DSpritebg.transform.localPosition = star1Position + new Vector3(0, -10);
                star12DSprite.transform.localPosition = star1Position + new Vector3(0, -10);

                star22DSpritebg.transform.localPosition = star2Position + new Vector3(0, -10);
                star22DSprite.transform.localPosition = star2Position + new Vector3(0, -10);

                star32DSpritebg.transform.localPosition = star3Position + new Vector3(0, -10);
                star32DSprite.transform.localPosition = star3Position + new Vector3(0, -10);


                star12DSprite.gameObject.SetActive(false);
                star22DSprite.gameObject.SetActive(false);
                star32DSprite.gameObject.SetActive(false);
            }
            else
            {
                // On a win the positions are reset because an earlier loss on this same page
                // instance may have lowered them.
                star12DSpritebg.transform.localPosition = star1Position;
                star12DSprite.transform.localPosition = star1Position;

                star22DSpritebg.transform.localPosition = star2Position;
                star22DSprite.transform.localPosition = star2Position;

                star32DSpritebg.transform.localPosition = star3Position;
                star32DSprite.transform.localPosition = star3Position;


                // All filled stars are hidden first so the chain below only turns on as many as
                // this level earned.
                star12DSprite.gameObject.SetActive(false);
                star22DSprite.gameObject.SetActive(false);
                star32DSprite.gameObject.SetActive(false);

                // Starts the star chain. With StarNum 2, star 1 scales in over 0.8 s, then
                // Star1Complete scales star 2 over another 0.8 s, and Star2Complete ends the chain
                // by calling NewRecordEffect at about 1.6 s.
                if (CurSceneLevelData.StarNum >= 1)
                {
                    star12DSprite.gameObject.SetActive(true);
                    // Scale is forced to 0 so the tween always grows from nothing to full size;
                    // its completion callback moves the chain on.
                    star12DSprite.transform.localScale = new Vector3(0, 0, 1);
                    star12DSprite.transform.DOScale(1, 0.8f).OnComplete(Star1Complete);

                    List<Sprite> star1Particles = new List<Sprite>();
                    star1Particles.Add(Res.SpriteGet("TRoot", "time_star"));
                    // A new particle container is added for every burst and placed at the star's
                    // world position, using the "NewRecord" particle settings.
                    ParticleEleContainer particleEleContainer = gameObject.AddGo("ParticleEleContainer", string.Empty).
                                       AddComponent<ParticleEleContainer>();
                    particleEleContainer.gameObject.transform.position = star12DSprite.transform.position;
                    particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"], star1Particles);
                    particleEleContainer.AddParticles(new Vector3(0, 0), true);

                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["star_give"], bg.gameObject.transform.position);
                    }
                }
                else
                {
                    // A win with zero stars skips the chain and goes straight to the badge check.
                    NewRecordEffect();
                }
            }

            if (!IsPass)
            {
                coin2DSprite.transform.localPosition = coinPosition;
                // On a loss the coin count shows PlayerData unchanged, because the loss path
                // awards nothing.
                coinNumberEle.SetNumber(PlayerData.Instance.Coins);

                score2DSprite.transform.localPosition = scorePosition;
                scoreNumberEle.SetNumber(CurSceneLevelData.Score);
                // The counter starts at the base score and tarNumber gets the sum, for example
                // Score 1200 with BonusScore 300 gives 1500.
                scoreNumberEle.tarNumber = CurSceneLevelData.Score + CurSceneLevelData.BonusScore;

                if (CurSceneLevelData.BonusScore > 0)
                {
                    // A floating "+bonus" label is created at the score number's world position
                    // and then shifted 140 units right; a new one is added on each show that has a
                    // bonus.
                    var tempLabel = gameObject.AddGo("BonusScore", string.Empty).AddComponent<ScoreUpEle>();
                    tempLabel.Initialize_BonusScore("+" + CurSceneLevelData.BonusScore.ToString(),
                        scoreNumberEle.transform.position, 0);
                    tempLabel.transform.localPosition += new Vector3(140, 0);
                }

                highscore2DSprite.transform.localPosition = highscorePosition;
                highscoreLabel.text = CurSceneLevelData.HighScore.ToString();

                addcoin2DSprite.transform.localPosition = addcoinPosition;
                // The loss layout hides the whole reward row along with its counter and label.
                addcoin2DSprite.gameObject.SetActive(false);
                addcoinNumberEle.gameObject.SetActive(false);
                addPhysicalValuesLabel.gameObject.SetActive(false);
            }
            else
            {
                // The win layout moves the rows up to make space for the reward row: coin from y
                // 53 to 95, score from -25 to 32, highscore from -108 to -39, and the reward row
                // from -182 to -112.
                coin2DSprite.transform.localPosition = new Vector3(0, 95, 0);
                // Set before the award below, so the counter begins at the old total.
                coinNumberEle.SetNumber(PlayerData.Instance.Coins);

                score2DSprite.transform.localPosition = new Vector3(-129, 32, 0);
                scoreNumberEle.SetNumber(CurSceneLevelData.Score);
                scoreNumberEle.tarNumber = CurSceneLevelData.Score + CurSceneLevelData.BonusScore;

                if (CurSceneLevelData.BonusScore > 0)
                {
                    var tempLabel = gameObject.AddGo("BonusScore", string.Empty).AddComponent<ScoreUpEle>();
                    tempLabel.Initialize_BonusScore("+" + CurSceneLevelData.BonusScore.ToString(),
                        scoreNumberEle.transform.position, 0);
                    tempLabel.transform.localPosition += new Vector3(140, 0);
                }

                highscore2DSprite.transform.localPosition = new Vector3(-129, -39, 0);
                highscoreLabel.text = CurSceneLevelData.HighScore.ToString();

                addcoin2DSprite.gameObject.SetActive(true);
                addcoin2DSprite.transform.localPosition = new Vector3(-27, -112, 0);

                // Earned coins go straight into PlayerData here. For example, 100 coins plus
                // GetCoin 30 shows 100 at first and sets tarNumber to 130 below.
                if (CurSceneLevelData.GetCoin > 0)
                {
                    PlayerData.Instance.Coins += CurSceneLevelData.GetCoin;
                }
                addcoinNumberEle.gameObject.SetActive(true);
                // The reward counter restarts from 0 and gets GetCoin as tarNumber; with GetCoin 0
                // both stay 0.
                addcoinNumberEle.SetNumber(0);
                addcoinNumberEle.tarNumber = CurSceneLevelData.GetCoin;
                coinNumberEle.tarNumber = PlayerData.Instance.Coins;

                // One physical value per win, capped at 5: 3 becomes 4, and 5 becomes 6 and is
                // clamped back to 5.
                PlayerData.Instance.PhysicalValues += 1;
                if (PlayerData.Instance.PhysicalValues > 5) PlayerData.Instance.PhysicalValues = 5;
                addPhysicalValuesLabel.gameObject.SetActive(true);
                addPhysicalValuesLabel.text = "+1";
            }

            if (!IsPass)
            {
                // Loss layout: Menu and Replay sit side by side at y -234, and the hidden Next
                // button shares Replay's spot.
                btnMenu.gameObject.SetActive(true);
                btnMenu.transform.localPosition = new Vector3(-120, -234);

                btnNext.gameObject.SetActive(false);
                btnNext.transform.localPosition = new Vector3(120, -234);

                btnReplay.gameObject.SetActive(true);
                btnReplay.transform.localPosition = new Vector3(120, -234);
            }
            else
            {
                // Win layout: Menu and Next sit at y -186 with Replay centred below them at
                // (0,-280), which matches the positions given in Initialize.
                btnMenu.gameObject.SetActive(true);
                btnMenu.transform.localPosition = new Vector3(-120, -186);

                btnNext.gameObject.SetActive(true);
                btnNext.transform.localPosition = new Vector3(120, -186);

                btnReplay.gameObject.SetActive(true);
                btnReplay.transform.localPosition = new Vector3(0, -280);
            }

            // Only the loss has a sound here; on a win the star steps play their own clips. After
            // this the data is saved, so the coin and physical-value changes above are written
            // out.
            if (!IsPass && CommonSetting.Instance.IsSound)
            {
                AudioSource.PlayClipAtPoint(Res.AudioClips["level_failed"], bg.gameObject.transform.position);
            }

            //存档 玩法更新
            GameRoot.Instance.DataSave(string.Empty);
        }

        /// <summary>
        /// Showing rebuilds the layout from the stored result and prepares a native ad, with
        /// NativeFailed as the failure callback. Hiding looks for the native ad object and hands it
        /// OnClick(0).
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
                      
            if (dispaly)
            {
                // Runs on every display, so Intial must be called again with a new result before
                // the page is shown again.
                IntialShow();
                //通知免费原生广告进行缓存
                AdHelper.Init.InitNativeAd(NativeRequestType.Package, NativeFailed);
            }
            else
            {
                //隐藏时，判断是否原生广告显示状态
                go_adnative = GameObject.Find("AdControllerNative(Clone)");
                // The ad object is found by its clone name in the scene; when none exists, hiding
                // does nothing more.
                if (go_adnative != null)
                {
                    go_adnative.GetComponent<AdControllerNative>().OnClick(0);
                }
            }
        }

        /// <summary>
        /// Failure callback for the native ad request: it logs the message and shows an
        /// interstitial instead.
        /// </summary>
        public void NativeFailed(NativeType type, string msg)
        {
            print("#### NativeFailed : " + msg);
            AdHelper.Init.ShowAbInterstitial();
        }

        /// <summary>
        /// Second step of the star chain, run when star 1's scale tween ends. It starts star 2 with
        /// its own particles and sound if the level earned at least 2 stars; otherwise it ends the
        /// chain with the badge check.
        /// </summary>
        private void Star1Complete()
        {
            if (CurSceneLevelData.StarNum >= 2)
            {
                star22DSprite.gameObject.SetActive(true);
                star22DSprite.transform.localScale = new Vector3(0, 0, 1);
                star22DSprite.transform.DOScale(1, 0.8f).OnComplete(Star2Complete);

                List<Sprite> star2Particles = new List<Sprite>();
                star2Particles.Add(Res.SpriteGet("TRoot", "time_star"));
                ParticleEleContainer particleEleContainer = gameObject.AddGo("ParticleEleContainer", string.Empty).
                                   AddComponent<ParticleEleContainer>();
                particleEleContainer.gameObject.transform.position = star22DSprite.transform.position;
                particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"], star2Particles);
                particleEleContainer.AddParticles(new Vector3(0, 0), true);

                if (CommonSetting.Instance.IsSound)
                {
                    AudioSource.PlayClipAtPoint(Res.AudioClips["star2_give"], bg.gameObject.transform.position);
                }
            }
            else
            {
                NewRecordEffect();
            }
        }

        /// <summary>
        /// Third step, run when star 2's tween ends. It starts star 3 if StarNum is at least 3, and
        /// otherwise ends the chain.
        /// </summary>
        private void Star2Complete()
        {
            if (CurSceneLevelData.StarNum >= 3)
            {
                star32DSprite.gameObject.SetActive(true);
                star32DSprite.transform.localScale = new Vector3(0, 0, 1);
                star32DSprite.transform.DOScale(1, 0.8f).OnComplete(Star3Complete);

                List<Sprite> star3Particles = new List<Sprite>();
                star3Particles.Add(Res.SpriteGet("TRoot", "time_star"));
                ParticleEleContainer particleEleContainer = gameObject.AddGo("ParticleEleContainer", string.Empty).
                                   AddComponent<ParticleEleContainer>();
                particleEleContainer.gameObject.transform.position = star32DSprite.transform.position;
                particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"], star3Particles);
                particleEleContainer.AddParticles(new Vector3(0, 0), true);

                if (CommonSetting.Instance.IsSound)
                {
                    AudioSource.PlayClipAtPoint(Res.AudioClips["star3_give"], bg.gameObject.transform.position);
                }
            }
            else
            {
                NewRecordEffect();
            }
        }

        /// <summary>
        /// Final step after all three stars. Besides the badge check, it opens the rating popup
        /// only when it is not skipped, the game is not rated and at least 3 days have passed since
        /// it was last shown; a last showing 2.5 days ago keeps it closed.
        /// </summary>
        private void Star3Complete()
        {
            NewRecordEffect();

            if (!CommonSetting.Instance.IsRateScreenSkip && !CommonSetting.Instance.IsRated
                && (DateTime.Now.Subtract(CommonSetting.Instance.LastRateScreenShowTime).TotalDays >= 3))
            {
                RatePop.Instance.Show(true);
            }
        }

        /// <summary>
        /// Called once, at the end of the star chain on a win. It shows the badge and a particle
        /// burst only when the level set a new record.
        /// </summary>
        private void NewRecordEffect()
        {
            if (!CurSceneLevelData.IsNewRecord)
            {
                newRecordGo.gameObject.SetActive(false);
            }
            else
            {
                newRecordGo.gameObject.SetActive(true);
                newRecordGo.gameObject.transform.localScale = new Vector3(0, 0, 1);
                // Both tweens start at once and are ordered by their delays: from 0.2 s to 0.8 s
                // the badge grows from 0 to 1.2, then from 0.8 s to 0.9 s it settles back to 1.
                newRecordGo.transform.DOScale(1.2f, 0.6f).SetDelay(0.2f);
                newRecordGo.transform.DOScale(1, 0.1f).SetDelay(0.8f);

                List<Sprite> newRecordParticles = new List<Sprite>();
                newRecordParticles.Add(Res.SpriteGet("TRoot", "time_star"));
                ParticleEleContainer particleEleContainer = gameObject.AddGo("ParticleEleContainer", string.Empty).
                                   AddComponent<ParticleEleContainer>();
                particleEleContainer.gameObject.transform.position = newRecordGo.transform.position;
                particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"], newRecordParticles);
                particleEleContainer.AddParticles(new Vector3(0, 0), true);
            }
        }

        /// <summary>
        /// Acts only for the five classic scene names; for any other scene the button does nothing.
        /// It records the scene as last selected so the level chooser opens on it, then shows the
        /// chooser and passes it the scene serial.
        /// </summary>
        void OnMenuBackRelease(GameObject go)
        {
            if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                ClassicGameData.Instance.SceneSerialLastSelected = CurSceneData.SceneSerial;
                ChooseClassicLevelPage.Instance.Show(true);
                ChooseClassicLevelPage.Instance.Intial(CurSceneData.SceneSerial);
            }
        }
        /// <summary>
        /// Reopens the property popup for the same scene and level that just ended.
        /// </summary>
        void OnReplayRelease(GameObject go)
        {
            ChosePropertyPop.Instance.Intial(CurSceneData.SceneName, CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);
            ChosePropertyPop.Instance.Show(true);
        }

        /// <summary>
        /// Only acts for classic scenes. Below MaxLevel it opens the next level of the same scene,
        /// so level 4 leads to level 5. At MaxLevel it opens level 1 of the next scene serial, for
        /// example scene 2 to scene 3. At MaxLevel of scene 5 it shows the all-levels-passed tip.
        /// The current scene name is passed to the popup in every case.
        /// </summary>
        void OnNextRelease(GameObject go)
        {
            // Both defaults are overwritten before use on each path that opens the popup.
            int curSceneSerial = 1;
            int curLevelSerial = 1;

            if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                if (CurSceneLevelData.LevelSerial < ClassicGameConfig.MaxLevel)
                {
                    curSceneSerial = CurSceneData.SceneSerial;
                    curLevelSerial = CurSceneLevelData.LevelSerial + 1;
                    ChosePropertyPop.Instance.Intial(CurSceneData.SceneName, curSceneSerial, curLevelSerial);
                    ChosePropertyPop.Instance.Show(true);
                }
                else
                {
                    if (CurSceneData.SceneSerial < 5)
                    {
                        curSceneSerial = CurSceneData.SceneSerial + 1;
                        curLevelSerial = 1;
                        ChosePropertyPop.Instance.Intial(CurSceneData.SceneName, curSceneSerial, curLevelSerial);
                        ChosePropertyPop.Instance.Show(true);
                    }
                    else
                    {
                        TipsPassAllLevelPop.Instance.Show(true);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Escape key: a native ad on screen is dismissed first, and the press goes
        /// back to the home page only when no ad was found, or when the ad was still requesting.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                //NGUI页面有更新时,点击返回键先隐藏顶部的原生广告
                go_adnative = GameObject.Find("AdControllerNative(Clone)");
                if (go_adnative != null)
                {
                    AdControllerNative adNative = go_adnative.GetComponent<AdControllerNative>();
                    // The flag is captured before OnClick(0). If it was false, the press only
                    // dismisses the ad and returns; if it was true, it carries on to the home-page
                    // check.
                    bool isRequesting = adNative.IsRequesting;
                    adNative.OnClick(0);
                    if (!isRequesting) return;
                }

                // Goes home only while the current layer is "UI", so an Escape press in any other
                // layer does nothing here.
                if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
                {
                    HomePage.Instance.Show(true);
                }
            }
        }
    }
}
