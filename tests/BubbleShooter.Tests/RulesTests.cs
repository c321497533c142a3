/*
 * Drives level 1 of scene 1 through the Player helpers and checks the rules by their visible
 * effects: bubble counts, printed sound lines, the score and the star bar. PlayBoard writes the
 * level's row string before the level is opened, so each board test lays out its own bubbles, and
 * Shoot aims the loaded bubble at a point from At or Below. Each test returns at once when
 * Fresh.Enter returns true, and the score, star and unlock tests read or set the level data
 * directly.
 */
using System.Linq;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;
using static BubbleShooter.Tests.Player;

namespace BubbleShooter.Tests
{
    // The rules the puzzle levels rest on, played on boards laid out through the level data.
    public class RulesTests
    {
        // Level 1 of scene 1 with the given rows ('#' is an empty cell), started with the props bought.
        static void PlayBoard(string rows, params int[] props)
        {
            ToLevelList();
            // The row is written after the level list is open and before the level is clicked, so
            // the level starts from this layout; a ';' starts the next row, as in the fall test.
            ClassicSceneLevelData.Instance.Scene_1.Items[0].Row = rows;
            Game.Click(Level(1), 30);
            // Each prop id is clicked once before Play, so the baida test passes 3 twice to have
            // one baida for each of its two shots.
            foreach (int prop in props)
                Game.Click(Prop(prop), 1);
            Game.Click(Play, 70);
        }

        // The cell below and between two bubbles of the top row, in UI coordinates (row 1, the given column).
        static Vector2 Below(int column)
        {
            // x uses the -176 offset of odd rows with 44 per column, and y sits one 40-unit row
            // under 322; column 0 gives (-176, 282) and column 7 gives (132, 282).
            return new Vector2(-176 + column * 44, 322 - 40);
        }

        [Fact]
        public void ThreeOfAColourPopTwoStayAndPopsInARowScoreACombo()
        {
            if (Fresh.Enter(this)) return;
            PlayBoard("RR######R#");
            Assert.Equal(BubbleKind.Red, Loaded());
            // The red joins the single red at column 8, which makes a group of only two, so
            // nothing pops and the board grows from 3 to 4 bubbles with no score.
            Shoot(At(Bubbles().Single(b => b.gridY == 8)));
            Assert.Equal(4, Bubbles().Count);
            Assert.Contains("sound Sounds/bubble_no_dis", Game.Printed);
            Assert.Equal(0, Page.CurSceneLevelData.Score);

            // This red touches the two at columns 0 and 1, so those three pop for GetShootScore(3)
            // = 300 and only the pair at column 8 stays.
            Shoot(Below(0));
            Assert.Equal(2, Bubbles().Count);
            Assert.All(Bubbles(), b => Assert.True(b.gridY >= 7));
            Assert.Contains("sound Sounds/bubble_dis", Game.Printed);
            Assert.Equal(300, Page.CurSceneLevelData.Score);
            // The star bar is compared to a third at three decimal places.
            Assert.Equal(1f / 3, Program.At("UI Root/ClassicGamePage/frontContainer/leftSide/ScoreStarProcessMiddle").GetComponent<UI2DSprite>().fillAmount, 3);

            Shoot(Below(7));
            Assert.Empty(Bubbles());
            // The second three-bubble pop follows the first, so the combo sound plays; the terms
            // add up to 600, twice the 300 of a three-bubble pop.
            Assert.Equal(300 - 100 + 300 + 100, Page.CurSceneLevelData.Score);
            Assert.Contains("sound Sounds/bubble_combo", Game.Printed);
        }

        [Fact]
        public void ABaidaJoinsAnyColour()
        {
            if (Fresh.Enter(this)) return;
            PlayBoard("RR####DD##", 3, 3);
            const string baida = "UI Root/ClassicGamePage/frontContainer/propContainerGo/propBaidaGo/btn/_buttonGo";
            Game.Click(baida, 1);
            Assert.Equal(BubbleKind.Special, Loaded());
            // The special bubble pops the two bubbles at columns 6 and 7 though they are not red,
            // so only the two reds are left; the second baida then clears those.
            Shoot(Below(6));
            Assert.Equal(new[] { BubbleKind.Red, BubbleKind.Red }, Bubbles().Select(b => b.kind));

            Game.Click(baida, 1);
            Shoot(Below(0));
            Assert.Empty(Bubbles());
        }

        [Fact]
        public void BubblesNoLongerHangingFromTheTopFall()
        {
            if (Fresh.Enter(this)) return;
            PlayBoard("RR########;W#########");
            Assert.Equal(BubbleKind.Red, Loaded());
            // Shooting under column 1 pops three reds for 300; the W bubble below them is then cut
            // from the top and falls for GetFallScore(1) = 100.
            Shoot(Below(1));
            Assert.Empty(Bubbles());
            Assert.Contains("sound Sounds/bubble_fall", Game.Printed);
            Assert.Equal(300 + 100, Page.CurSceneLevelData.Score);
        }

        [Fact]
        public void AShotBouncesOffTheWallsAndSnapsToTheGrid()
        {
            if (Fresh.Enter(this)) return;
            PlayBoard("R#########");
            // The shot is aimed far to the right, and landing at negative x shows it turned at the
            // right wall before it snapped.
            Shoot(new Vector2(208, -22));
            // The landed shot is the one bubble away from row 0, column 0, where the board's only
            // red sits; newGridX is the row and gridY the column.
            var right = Bubbles().Single(b => b.gridY != 0 || b.newGridX != 0);
            Assert.True(At(right).x < 0);
            Shoot(new Vector2(-208, -22));
            var left = Bubbles().Single(b => b != right && (b.gridY != 0 || b.newGridX != 0));
            Assert.True(At(left).x > 0);
            // Frames pass so the snap can finish before the positions are read.
            Game.Frames(30);
            foreach (var b in new[] { right, left })
                Assert.Equal(new Vector2((b.newGridX % 2 == 0 ? -197 : -176) + b.gridY * 44, -40 * b.newGridX), (Vector2)b.transform.localPosition);
        }

        [Fact]
        public void ScoresFollowThePopsTheFallsAndTheCombo()
        {
            if (Fresh.Enter(this)) return;
            var score = new GetScore();
            // Pop scores grow faster than the count, so 3 bubbles give 300 and 5 give 800; falls
            // give 100, 300 and 600 for 1 to 3 bubbles.
            Assert.Equal(new[] { 100, 200, 300, 500, 800 }, new[] { 1, 2, 3, 4, 5 }.Select(n => score.GetShootScore(n)));
            Assert.Equal(new[] { 100, 300, 600 }, new[] { 1, 2, 3 }.Select(n => score.GetFallScore(n)));
            // Combo is set before each call; a combo of 0 or below scores nothing, then 1 to 4
            // give 100, 200, 500 and 1000.
            Assert.Equal(new[] { 0, 0, 100, 200, 500, 1000 }, new[] { -1, 0, 1, 2, 3, 4 }.Select(c => { score.Combo = c; return score.GetComboScore(); }));
        }

        [Fact]
        public void YellowIsANormalBubbleAndNoBubbleIsNot()
        {
            Assert.True(BubbleKind.Yellow.IsNormal());
            Assert.False(BubbleKind.Null.IsNormal());
        }

        [Fact]
        public void StarsFollowTheScoreAndOnlyNewStarsOfAPassPayCoins()
        {
            if (Fresh.Enter(this)) return;
            ToLevelList();
            Game.Click(Level(1), 30);
            Game.Click(Play, 70);
            var level = Page.CurSceneLevelData;
            // SetData is non-public and is fetched by reflection; with false the stars follow the
            // score but no coins are paid and the best stays 0, while with true the coins and the
            // best are updated.
            var setData = typeof(ClassicGamePage).GetMethod("SetData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // 11600 points give three stars, a quarter (2900) gives one and five eighths (7250)
            // give two; each pair checks one point below a threshold and then the threshold
            // itself.
            int total = 29 * 400;
            foreach (var (points, stars) in new[] { (total / 4 - 1, 0), (total / 4, 1), (total * 5 / 8 - 1, 1), (total * 5 / 8, 2), (total - 1, 2), (total, 3) })
            {
                level.Score = points;
                setData.Invoke(Page, new object[] { false });
                Assert.Equal(stars, level.StarNum);
                Assert.Equal(0, level.GetCoin);
            }
            Assert.Equal(0, level.MaxStarNum);
            // A two-star pass pays 20; a later one-star pass pays nothing and keeps the best at 2;
            // a three-star pass pays 10 for its one new star.
            foreach (var (points, coins, best) in new[] { (total * 5 / 8, 20, 2), (total / 4, 0, 2), (total, 10, 3) })
            {
                level.Score = points;
                setData.Invoke(Page, new object[] { true });
                Assert.Equal(coins, level.GetCoin);
                Assert.Equal(best, level.MaxStarNum);
            }
        }

        [Fact]
        public void ALevelOpensOnceThePreviousOneHasAStar()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            // Only level 1 gets a star, so level 2 opens and level 3 does not.
            ClassicGameData.Instance.SceneDataGet(1).SceneLevelDataGet(1).MaxStarNum = 1;
            Game.Click("UI Root/HomePage/bg/btnPuzzle", 120);
            Game.Click("UI Root/ChooseScenePage/earth/earthGo/earthBg/Item#1/earthItem/Scene_1/_buttonGo", 120);
            Game.Click(Level(3), 10);
            // A locked level does not open the prop pop-up.
            Assert.False(Game.Shown("UI Root/ChosePropertyPop"));
            Game.Click(Level(2), 10);
            Assert.Equal(2, Assets.Scripts.Component.Popup.ChosePropertyPop.Instance.CurSceneLevelData.LevelSerial);
        }
    }
}
