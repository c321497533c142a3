using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace BubbleShooter.Tests
{
    public class HomeTests
    {
        const string Home = "UI Root/HomePage/bg/";

        static void EscapeBackHome()
        {
            Game.Escape();
            Assert.True(Game.Shown(Home + "btnPuzzle"));
            Assert.False(Game.Shown("UI Root/QuitPop"));
        }

        [Fact]
        public void EachHomeButtonOpensItsScreenAndEscapeComesBack()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();

            Game.Click(Home + "btnPuzzle", 1);
            Assert.True(Game.Shown(Home + "ParticleEleContainer"));
            Game.Frames(60);
            Assert.Same(ChooseScenePage.Instance, PageBase.CurPage);
            EscapeBackHome();

            Game.Click(Home + "btnEndless");
            Assert.True(Game.Shown("UI Root/ChosePropertyPop/btnPlay"));
            EscapeBackHome();

            Game.Click(Home + "btnShop", 1);
            Assert.True(Game.Shown("UI Root/StorePop/bg/itemListObj/buy_com.melrarel.bubble.50000"));
            Assert.False(Program.Click(Home + "btnRate"));
            EscapeBackHome();
            Assert.False(Game.Shown("UI Root/StorePop"));

            Game.Click(Home + "btnRole", 1);
            Assert.StartsWith("Bubble:", Program.At("UI Root/HelpPage/bg/helpContainer/helpItemContainer/help_0/help_0_1").GetComponent<UILabel>().text);
            Assert.True(Game.Shown("Canvas/helpBanner"));
            EscapeBackHome();
            Assert.False(Game.Shown("Canvas/helpBanner"));

            Game.Click(Home + "btnSetting", 1);
            Assert.True(Game.Shown("UI Root/SettingPage/bg/btnMusic"));
            EscapeBackHome();

            Game.Click(Home + "btnRate", 1);
            Assert.True(Game.Shown("UI Root/RatePop/bg/btnGreat"));
            EscapeBackHome();

            Game.Click(Home + "btnFreeGame", 1);
            Assert.Contains("open-url https://games.example/freegames?pid=ExampleBubble", Game.Printed);
        }

        [Fact]
        public void TheFailedAdConfigDownloadIsIgnored()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            for (int i = 0; i < 100; i++)
            {
                System.Threading.Thread.Sleep(20);
                Game.Frames(1);
            }
            Assert.Equal(1f, GameRoot.PauseAdDelay);
            Assert.Equal(1f, GameRoot.PropAdDelay);
        }

        [Fact]
        public void RateGivesThirtyCoinsOnceAndOpensTheStorePage()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            for (int i = 0; i < 2; i++)
            {
                Game.Click(Home + "btnRate", 1);
                Game.Click("UI Root/RatePop/bg/btnGreat", 1);
                Assert.Equal(130, PlayerData.Instance.Coins);
                Assert.False(Game.Shown("UI Root/RatePop"));
            }
            Assert.Equal(2, Game.Printed.FindAll(line => line == "open-url market://details?id=com.example.bubblegame").Count);
            Fresh.Again(this, nameof(RateCoinsWereSaved));
        }

        public void RateCoinsWereSaved()
        {
            Assert.Equal(130, PlayerData.Instance.Coins);
            Assert.True(CommonSetting.Instance.IsRated);
        }

        [Fact]
        public void SettingsTogglesSwitchMusicAndSound()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            Game.Click(Home + "btnSetting", 1);
            AudioSource music = GameRoot.Instance.BgMusic;

            Game.Click("UI Root/SettingPage/bg/btnMusic", 1);
            Assert.False(CommonSetting.Instance.IsMusic);
            Assert.False(music.isPlaying);
            Game.Click("UI Root/SettingPage/bg/btnMusic", 1);
            Assert.True(CommonSetting.Instance.IsMusic);
            Assert.True(music.isPlaying);

            Game.Click("UI Root/SettingPage/bg/btnSound", 1);
            Assert.False(CommonSetting.Instance.IsSound);
            Game.Printed.Clear();
            Game.Click("UI Root/SettingPage/bg/btnSound", 1);
            Assert.True(CommonSetting.Instance.IsSound);
            Assert.DoesNotContain("sound Sounds/button_click", Game.Printed);
        }

        [Fact]
        public void MusicSwitchedOffStaysSilentAtTheNextStart()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            CommonSetting.Instance.IsMusic = false;
            GameRoot.Instance.DataSave("CommonSetting");
            Fresh.Again(this, nameof(StartWithoutMusic));
        }

        public void StartWithoutMusic()
        {
            Game.Start();
            Assert.False(GameRoot.Instance.BgMusic.isPlaying);
            Assert.DoesNotContain("music Sounds/background", Game.Printed);
        }

        [Fact]
        public void QuitPopContinueClosesAndExitSavesAndEnds()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            Game.Escape();
            Assert.False(Program.Click(Home + "btnShop"));
            Game.Click("UI Root/QuitPop/bg/btnContinue", 1);
            Assert.False(Game.Shown("UI Root/QuitPop"));
            Assert.False(Engine.QuitRequested);

            Game.Escape();
            Game.Click("UI Root/QuitPop/bg/btnMenu", 0);
            Assert.True(Engine.QuitRequested);
            Fresh.Again(this, nameof(TheLaunchCountWasSaved));
        }

        public void TheLaunchCountWasSaved()
        {
            Game.Start();
            Assert.Equal(2, CommonSetting.Instance.LaunchCount);
        }
    }
}
