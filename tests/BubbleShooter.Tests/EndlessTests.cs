using System.Reflection;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace BubbleShooter.Tests
{
    public class EndlessTests
    {
        // Home, Endless, Play, and Ready Go: a seeded board, so each run plays the same game.
        internal static void PlayEndless()
        {
            UnityEngine.Random.InitState(1);
            Game.Click("UI Root/HomePage/bg/btnEndless");
            Game.Click("UI Root/ChosePropertyPop/btnPlay", 70);
        }

        // Shoots straight up until a bubble passes the line, then lets the board fall to the result.
        internal static void ShootUntilOver()
        {
            for (int i = 0; i < 20 && EndlessGameConfig.gameState == GameState.Playing; i++)
            {
                Engine.Press(240, 700);
                Engine.Release(240, 700);
                Game.Frames(40);
            }
            Assert.Equal(GameState.GameOver, EndlessGameConfig.gameState);
            Game.Frames(120);
        }

        static string Label(string path)
        {
            return Program.At("UI Root/GameOverPage/" + path).GetComponent<UILabel>().text;
        }

        [Fact]
        public void EndlessStartsSinksAndEndsInTheResultThenReplayAndMenu()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            PlayEndless();
            Assert.Equal(GameState.Playing, EndlessGameConfig.gameState);
            Assert.False(Game.Shown("UI Root/EndlessGamePage/frontContainer/ReadyGo"));
            Assert.True(EndlessGamePage.Instance.gameObjContainer.transform.localPosition.y < 810);

            ShootUntilOver();
            Assert.Same(GameOverPage.Instance, PageBase.CurPage);
            Assert.False(GameConfig.IsPlayShow);
            int record = PlayerData.Instance.HighScore;
            Assert.True(record > 0);
            Assert.Equal(record.ToString(), Label("score2DSprite/scoreNumberEle/numberLabel"));
            Assert.Equal(record.ToString(), Label("highscore2DSprite/highscoreLabel"));
            Assert.True(Game.Shown("UI Root/GameOverPage/newRecordGo"));
            Assert.Contains("sound Sounds/endlessover", Game.Printed);

            Game.Click("UI Root/GameOverPage/btnReplay");
            Game.Click("UI Root/ChosePropertyPop/btnPlay", 70);
            Assert.Equal(GameState.Playing, EndlessGameConfig.gameState);
            Assert.Equal(0, PlayerData.Instance.Score);
            ShootUntilOver();
            Assert.False(Game.Shown("UI Root/GameOverPage/newRecordGo"));
            Assert.Equal(record.ToString(), Label("highscore2DSprite/highscoreLabel"));
            Assert.Contains("sound Sounds/level_failed", Game.Printed);

            Game.Click("UI Root/GameOverPage/btnMenu");
            Assert.Same(HomePage.Instance, PageBase.CurPage);
        }

        [Fact]
        public void EveryTwentyShotsTheBoardSinksFasterPastSix()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            PlayEndless();
            var page = EndlessGamePage.Instance;
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            for (int step = 0; step < 6; step++)
            {
                typeof(EndlessGamePage).GetField("shootNum", flags).SetValue(page, 20);
                typeof(EndlessGamePage).GetMethod("UpDifficult", flags).Invoke(page, null);
            }
            Assert.Equal(6.3f, (float)typeof(EndlessGamePage).GetField("downSpeed", flags).GetValue(page), 3);
        }
    }
}
