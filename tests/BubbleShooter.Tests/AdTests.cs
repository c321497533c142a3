using System.Reflection;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BubbleShooter.Tests
{
    public class AdTests
    {
        [Fact]
        public void TheMouseStopsTheGameAndCreditsItsCoinsWhenClosed()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            EndlessTests.PlayEndless();
            Game.Frames(600);
            Assert.Contains("sound Sounds/mousecall", Game.Printed);
            Game.Click("Canvas/Mouse");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("x10", Program.At("Canvas/MousePanel(Clone)/bg/lb_count").GetComponent<Text>().text);
            float y = EndlessGamePage.Instance.gameObjContainer.transform.localPosition.y;
            Game.Frames(30);
            Assert.Equal(y, EndlessGamePage.Instance.gameObjContainer.transform.localPosition.y);
            Assert.Equal(100, PlayerData.Instance.Coins);

            Game.Click("Canvas/MousePanel(Clone)/bg/btn_get", 2);
            Assert.False(Game.Shown("Canvas/MousePanel(Clone)"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(110, PlayerData.Instance.Coins);
            Assert.True(EndlessGamePage.Instance.gameObjContainer.transform.localPosition.y < y);
        }

        [Fact]
        public void AFailedNativeAdOnTheResultFallsBackToTheInterstitial()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            EndlessTests.PlayEndless();
            // The interstitial loaded at start; once shown (and closed at once by the stand-in) AdHelper makes a new one.
            FieldInfo interstitial = typeof(AdHelper).GetField("_currentInterstitial", BindingFlags.NonPublic | BindingFlags.Instance);
            object loaded = interstitial.GetValue(AdHelper.Init);
            AdStandIn.FailLoads = true;
            EndlessTests.ShootUntilOver();
            Assert.Same(GameOverPage.Instance, PageBase.CurPage);
            Assert.Contains("#### NativeFailed : " + AdStandIn.FailMessage, Game.Printed);
            Assert.Null(GameObject.Find("AdControllerNative(Clone)"));
            Assert.NotSame(loaded, interstitial.GetValue(AdHelper.Init));
        }
    }
}
