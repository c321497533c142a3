using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;
using static BubbleShooter.Tests.Player;

namespace BubbleShooter.Tests
{
    // The puzzle (classic) levels from the level list to the result, one test per job.
    public class PuzzleTests
    {
        /// <summary>
        /// Opens level n and starts it; each start spends one heart, so the tests count hearts down
        /// from five.
        /// </summary>
        static void PlayLevel(int n)
        {
            Game.Click(Level(n), 30);
            Game.Click(Play, 70);
        }

        /// <summary>
        /// Leaves a running level through the pause popup to the level list. The heart spent on the
        /// start is not given back.
        /// </summary>
        static void PauseToMenu()
        {
            Game.Escape(5);
            Game.Click(Pause + "btnMenu/_buttonGo", 10);
        }

        [Fact]
        public void TheLevelListOpensLevelOneOfEightyAndShowsTheHeartsWithTheirPlus()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            // The list holds exactly 80 levels.
            Assert.True(Game.Shown(Level(80)));
            Assert.False(Game.Shown(Level(81)));
            // On a fresh start level 2 is locked: clicking it opens no prop popup.
            Game.Click(Level(2), 10);
            Assert.False(Game.Shown("UI Root/ChosePropertyPop"));
            // A fresh game has five hearts, and at five the plus shows its grey sprite.
            Assert.Equal("5", Text(List + "PhysicalValuesGo/physicalValuesNumberEle/numberLabel"));
            Assert.Equal("btn_add_grey", Sprite(List + "PhysicalValuesGo/physicalValuesAddGo/_buttonGo").Split('/').Last());

            PlayLevel(1);
            PauseToMenu();
            // One start took one heart (5 → 4), and leaving through pause kept it spent.
            Assert.Equal("4", Text(List + "PhysicalValuesGo/physicalValuesNumberEle/numberLabel"));
            // Below five, the plus opens the refill popup, which shows the current count.
            Game.Click(List + "PhysicalValuesGo/physicalValuesAddGo/_buttonGo", 70);
            Assert.Equal("4", Text("UI Root/TipsPhysicalValuePop/Container/BuyMore/bg/physicalValuesLabel"));
        }

        [Fact]
        public void WithNoHeartsPlayOffersARefillOfFiveFor100Coins()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            // Five starts use up all five hearts.
            for (int i = 0; i < 5; i++)
            {
                PlayLevel(1);
                PauseToMenu();
            }
            Assert.Equal(0, PlayerData.Instance.PhysicalValues);
            // With a bomb chosen only 60 coins are free: "Sure" opens the store instead.
            Game.Click(Level(1), 30);
            Game.Click(Prop(1), 1);
            Game.Click(Play, 10);
            // With no hearts, Play does not start the level and offers the refill instead.
            Assert.False(Game.Shown("UI Root/ClassicGamePage"));
            Game.Click("UI Root/TipsPhysicalValuePop/Container/BuyMore/bg/btnBuy/_buttonGo", 10);
            Assert.True(Game.Shown("UI Root/StorePop"));
            // Going to the store buys nothing, so hearts stay at zero.
            Assert.Equal(0, PlayerData.Instance.PhysicalValues);
            Game.Escape(10);
            Game.Click("UI Root/TipsPhysicalValuePop/Container/BuyMore/bg/Close/btnClose/_buttonGo", 10);
            Game.Click(Level(1), 30);
            // The bomb is still chosen (the counts stay from the last opening); its "x" clears it.
            Game.Click(Props + "topMask/topPanel/item#1/PropUp/removeGo/_buttonGo", 1);
            Game.Click(Play, 10);
            Game.Click("UI Root/TipsPhysicalValuePop/Container/BuyMore/bg/btnBuy/_buttonGo", 10);
            Assert.False(Game.Shown("UI Root/TipsPhysicalValuePop"));
            // The refill costs all 100 starting coins and sets hearts to five.
            Assert.Equal(5, PlayerData.Instance.PhysicalValues);
            Assert.Equal(0, PlayerData.Instance.Coins);
            // The named method has no [Fact]; it runs only through Fresh.Again.
            Fresh.Again(this, nameof(TheRefillIsKept));
        }

        public void TheRefillIsKept()
        {
            Game.Start();
            Assert.Equal(5, PlayerData.Instance.PhysicalValues);
            Assert.Equal(0, PlayerData.Instance.Coins);
        }

        [Fact]
        public void HeartsComeBackOneEachHalfHourUpToFive()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            // Two hearts and a last refill 61 minutes ago: two full half hours, so 2 + 2 = 4 at
            // the next start.
            PlayerData.Instance.PhysicalValues = 2;
            PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime = DateTime.Now.AddMinutes(-61);
            // Saved so that the next start reads these hearts and this time.
            GameRoot.Instance.DataSave("");
            Fresh.Again(this, nameof(AnHourLater));
        }

        public void AnHourLater()
        {
            Game.Start();
            Assert.Equal(4, PlayerData.Instance.PhysicalValues);
            // 95 minutes would give three hearts, but the count stops at five.
            PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime = DateTime.Now.AddMinutes(-95);
            // The refill also happens while the game runs, not only at start.
            Game.Frames(70);
            Assert.Equal(5, PlayerData.Instance.PhysicalValues);
            // Only full half hours count: 50 minutes give one heart.
            PlayerData.Instance.PhysicalValues = 1;
            PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime = DateTime.Now.AddMinutes(-50);
            Game.Frames(70);
            Assert.Equal(2, PlayerData.Instance.PhysicalValues);
        }

        [Fact]
        public void TheVideoOnTheLevelListGivesAHeartOnceADay()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            PlayLevel(1);
            // One heart is spent first, so the video has room to add one.
            PauseToMenu();
            Game.Click(List + "VideoFreeHeart/_buttonGo", 40);
            Assert.Equal(5, PlayerData.Instance.PhysicalValues);
            Assert.Equal("5", Text(List + "PhysicalValuesGo/physicalValuesNumberEle/numberLabel"));
            Assert.False(Game.Shown(List + "VideoFreeHeart"));
            // The day is recorded, which limits the video to once a day.
            Assert.Equal(DateTime.Today, PlayerData.Instance.GetFreeHeartTime.Date);
        }

        [Fact]
        public void PropsCostTheirPriceAndTipsPopSaysWhenCoinsAreShort()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            Game.Click(Level(1), 30);
            // Clicks are made from 100 coins. A click the remaining coins don't cover plays the
            // warning sound.
            foreach (int prop in new[] { 1, 2, 2, 3, 3 })
                Game.Click(Prop(prop), 1);
            Assert.Equal(10, ChosePropertyPop.Instance.nowCoin);
            Assert.Contains("sound Sounds/waring", Game.Printed);
            // With 10 coins left, another bomb opens "Not Enough Coins".
            Game.Click(Prop(1), 10);
            Assert.Equal("Not Enough Coins", Text("UI Root/TipsPop/Container/bg/titleLabel"));
            Game.Click("UI Root/TipsPop/Container/bg/Close/btnClose/_buttonGo", 10);
            Assert.False(Game.Shown("UI Root/TipsPop"));
            Game.Click(Play, 70);
            Assert.Equal(new[] { 1, 2, 3, 3 }, ClassicGameConfig.takePros);
            // Coins spent in the prop popup stay spent once the level starts.
            Assert.Equal(10, PlayerData.Instance.Coins);
        }

        [Fact]
        public void PlayLaysOutTheLevelAndTheMouseAimsShootsAndSwaps()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            PlayLevel(1);
            Assert.Equal(4, PlayerData.Instance.PhysicalValues);
            // Rows are split on ';'. Each character that is not '#' is a bubble: the row index is
            // newGridX, the position in the row is gridY.
            string[] rows = ClassicSceneLevelData.Instance.LevelDataGet(1, 1).Row.Split(';');
            var board = Bubbles();
            Assert.Equal(rows.Sum(r => r.Count(c => c != '#')), board.Count);
            // The letters R, G and D map to Red, Green and Dark.
            Assert.All(board, b => Assert.Equal("RGD".IndexOf(rows[b.newGridX][b.gridY]), new[] { BubbleKind.Red, BubbleKind.Green, BubbleKind.Dark }.ToList().IndexOf(b.kind)));
            Assert.All(board, b => Assert.Equal(1, b.transform.childCount));

            BubbleKind current = Loaded(), next = Loaded("nextSprite");
            // A tap low on the screen swaps the current and next bubble instead of shooting.
            Tap(-140, -250);
            Assert.Equal(next, Loaded());
            Assert.Equal(current, Loaded("nextSprite"));

            Engine.Press(240 + 100, 400 - 170);
            Game.Frames(1);
            // The launcher turns toward the press. Equal offsets of 100 and 100 give 45 − 90 = −45
            // degrees.
            Assert.Equal(Math.Atan2(100, 100) * 180 / Math.PI - 90, Program.At("UI Root/ClassicGamePage/gameContainer/batteryAndBubbleGo/batteryV").transform.localEulerAngles.z, 2);
            // The shot fires on release, not on press.
            Engine.Release(240 + 100, 400 - 170);
            Game.Frames(1);
            Assert.Contains("sound Sounds/bubble_shoot", Game.Printed);
            Settle();
            Assert.NotEqual(board.Count, Bubbles().Count);
        }

        [Fact]
        public void TheBoughtPropsWorkFromTheirButtons()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            Game.Click(Level(1), 30);
            foreach (int prop in new[] { 1, 2, 3 })
                Game.Click(Prop(prop), 1);
            Game.Click(Play, 70);
            const string props = "UI Root/ClassicGamePage/frontContainer/propContainerGo/";
            Assert.True(Game.Shown("UI Root/ClassicGamePage/gameContainer/batteryAndBubbleGo/lineVGo"));

            // Only one bomb was bought, so its button hides once it is loaded.
            Game.Click(props + "propBobmoGo/btn/_buttonGo", 1);
            Assert.Equal(BubbleKind.Bomb, Loaded());
            Assert.False(Game.Shown(props + "propBobmoGo"));
            int before = Bubbles().Count;
            Shoot(new Vector2(-21, 242));
            Assert.Contains("sound Sounds/bombo", Game.Printed);
            // A bomb clears at least six bubbles.
            Assert.True(Bubbles().Count <= before - 6);

            Game.Click(props + "propBaidaGo/btn/_buttonGo", 1);
            Assert.Equal(BubbleKind.Special, Loaded());
            before = Bubbles().Count;
            Shoot(new Vector2(-197, 242));
            // A Special bubble pops at least three.
            Assert.True(Bubbles().Count <= before - 3);
        }

        [Fact]
        public void ALevelThatSinksBelowTheLineEndsFailedWithoutStarsOrCoins()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            PlayLevel(1);
            SinkToTheLine();
            // The first save costs 100 coins.
            Assert.Equal("100", Text(SaveMe + "/SaveMeCostLabel"));
            // Declining the save ends the level as failed.
            Game.Escape(200);
            Assert.Equal("levelfailed", Sprite(Result + "bgTitle").Split('/').Last());
            Assert.False(Game.Shown(Result + "btnNext"));
            Assert.Contains("sound Sounds/level_failed", Game.Printed);
            // A failed level costs no coins and returns no heart, and no stars are recorded.
            Assert.Equal(100, PlayerData.Instance.Coins);
            Assert.Equal(4, PlayerData.Instance.PhysicalValues);
            Assert.Equal(0, ClassicGameData.Instance.SceneDataGet(1).SceneLevelDataGet(1).MaxStarNum);

            Game.Click(Result + "btnReplay/_buttonGo", 10);
            // Replay reopens the prop popup of the same level.
            Assert.Equal(1, ChosePropertyPop.Instance.CurSceneLevelData.LevelSerial);
            Game.Escape(10);
            Game.Click(Level(2), 10);
            // A failed level 1 leaves level 2 locked.
            Assert.False(Game.Shown("UI Root/ChosePropertyPop"));
        }

        [Fact]
        public void SaveMeCosts100CoinsAndThenTwiceAsMuch()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            PlayLevel(1);
            SinkToTheLine();
            float y = Page.gameObjContainer.transform.localPosition.y;
            // Saving takes all 100 starting coins.
            Game.Click(SaveMe, 150);
            Assert.Equal(0, PlayerData.Instance.Coins);
            Assert.False(Game.Shown("UI Root/TipsClassicSaveMePop"));
            // The board container's y rises by 120.
            Assert.Equal(y + 120, Page.gameObjContainer.transform.localPosition.y, 1);

            SinkToTheLine();
            // Each later save costs twice as much: 200.
            Assert.Equal("200", Text(SaveMe + "/SaveMeCostLabel"));
            Game.Click(SaveMe, 10);
            // With no coins, TipsPop opens instead.
            Assert.True(Game.Shown("UI Root/TipsPop"));
            float left = TipsClassicSaveMePop.Instance.leftTime;
            Game.Frames(60);
            // The save countdown stands still while TipsPop is open.
            Assert.Equal(left, TipsClassicSaveMePop.Instance.leftTime);
            // Closing TipsPop lets the countdown run out, which fails the level.
            Game.Click("UI Root/TipsPop/Container/bg/Close/btnClose/_buttonGo", 300 + 200);
            Assert.Equal("levelfailed", Sprite(Result + "bgTitle").Split('/').Last());
            Assert.Equal(0, PlayerData.Instance.Coins);
            Game.Click(Result + "btnMenu/_buttonGo", 10);
            Assert.True(Game.Shown("UI Root/ChooseClassicLevelPage"));
        }

        [Fact]
        public void APassGivesStarsCoinsAHeartAndOpensTheNextLevel()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            PlayLevel(1);
            // At most 40 turns, stopping as soon as the board is empty.
            for (int i = 0; i < 40 && Bubbles().Count > 0; i++)
                Turn();
            Game.Frames(400);
            Assert.Equal("youwin", Sprite(Result + "bgTitle").Split('/').Last());
            Assert.Contains("sound Sounds/youwin", Game.Printed);
            var level = ClassicGameData.Instance.SceneDataGet(1).SceneLevelDataGet(1);
            Assert.Equal(3, level.MaxStarNum);
            // 100 starting coins plus 10 for each of the three new stars: 130.
            Assert.Equal(100 + 3 * 10, PlayerData.Instance.Coins);
            // A pass gives back the heart its start took: 4 → 5.
            Assert.Equal(5, PlayerData.Instance.PhysicalValues);
            Assert.Equal("+1", Text(Result + "addcoin2DSprite/addPhysicalValuesLabel"));

            // A rate popup stands over the result and is skipped first.
            Game.Click("UI Root/RatePop/bg/btnSkip/_buttonGo", 10);
            Game.Click(Result + "btnNext/_buttonGo", 10);
            Assert.Equal(2, ChosePropertyPop.Instance.CurSceneLevelData.LevelSerial);
            Game.Escape(10);
            // The level 1 button shows three stars.
            Assert.True(Game.Shown(Level(1).Replace("_buttonGo", "_buttonGo/starSprite_3")));
            Game.Click(Level(2), 10);
            Assert.Equal(2, ChosePropertyPop.Instance.CurSceneLevelData.LevelSerial);
            Fresh.Again(this, nameof(APassIsKept));
        }

        public void APassIsKept()
        {
            Game.Start();
            var level = ClassicGameData.Instance.SceneDataGet(1).SceneLevelDataGet(1);
            Assert.Equal(3, level.MaxStarNum);
            Assert.True(level.HighScore > 0);
            Assert.Equal(130, PlayerData.Instance.Coins);
        }

        [Fact]
        public void PauseContinuesSwitchesToTheFireButtonReplaysAndGoesToTheMenu()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            PlayLevel(1);
            Game.Click("UI Root/ClassicGamePage/frontContainer/btnPause/_buttonGo", 5);
            Assert.False(Game.Shown("UI Root/ClassicGamePage"));
            Game.Click(Pause + "btnShoot2/_buttonGo", 1);
            Game.Click(Pause + "btnContinue/_buttonGo", 5);
            // The fire button sets ShootType to 2.
            Assert.Equal(2, CommonSetting.Instance.ShootType);
            // In this mode a tap on the board does not shoot.
            Tap(0, 200);
            Assert.DoesNotContain("sound Sounds/bubble_shoot", Game.Printed);
            Game.Click("UI Root/ClassicGamePage/frontContainer/shootBtnGo/Shoot/_buttonGo", 1);
            Assert.Contains("sound Sounds/bubble_shoot", Game.Printed);

            // Escape opens and closes the pause popup in turn.
            Game.Escape(5);
            Assert.True(Game.Shown("UI Root/PausePop"));
            Game.Escape(5);
            Assert.True(Game.Shown("UI Root/ClassicGamePage"));
            Game.Escape(5);
            Game.Click(Pause + "btnReplay/_buttonGo", 10);
            Assert.True(Game.Shown("UI Root/ChosePropertyPop"));
            Game.Click(Play, 70);
            // Replaying from pause spends another heart: 5 → 4 → 3.
            Assert.Equal(3, PlayerData.Instance.PhysicalValues);
            PauseToMenu();
            Assert.True(Game.Shown("UI Root/ChooseClassicLevelPage"));
            Assert.False(Game.Shown("UI Root/PausePop"));
        }
    }
}
