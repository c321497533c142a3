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
        static void PlayEndless()
        {
            Game.Start();
            UnityEngine.Random.InitState(1);
            Game.Click("UI Root/HomePage/bg/btnEndless");
            Game.Click("UI Root/ChosePropertyPop/btnPlay", 70);
        }

        [Fact]
        public void TheMouseStopsTheGameAndCreditsItsCoinsWhenClosed()
        {
            if (Fresh.Enter(this)) return;
            PlayEndless();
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
            PlayEndless();
            FieldInfo interstitial = typeof(AdHelper).GetField("_currentInterstitial", BindingFlags.NonPublic | BindingFlags.Instance);
            object loaded = interstitial.GetValue(AdHelper.Init);
            AdStandIn.FailLoads = true;
            for (int i = 0; i < 20 && EndlessGameConfig.gameState == GameState.Playing; i++)
            {
                Engine.Press(240, 700);
                Engine.Release(240, 700);
                Game.Frames(40);
            }
            Game.Frames(120);
            Assert.Same(GameOverPage.Instance, PageBase.CurPage);
            Assert.Contains("#### NativeFailed : " + AdStandIn.FailMessage, Game.Printed);
            Assert.Null(GameObject.Find("AdControllerNative(Clone)"));
            Assert.NotSame(loaded, interstitial.GetValue(AdHelper.Init));
        }
    }
}
