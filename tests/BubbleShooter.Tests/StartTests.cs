/*
 * Starts the app once and checks that the home page is current with its puzzle button shown, that
 * the background music line is printed and that the launch is counted once.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Xunit;

namespace BubbleShooter.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheAppStartsToHomeWithMusicAndCountsTheLaunch()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            Assert.True(Game.Shown("UI Root/HomePage/bg/btnPuzzle"));
            Assert.Same(HomePage.Instance, PageBase.CurPage);
            Assert.Equal(1, CommonSetting.Instance.LaunchCount);
            Assert.Contains("music Sounds/background", Game.Printed);
        }
    }
}
