/*
 * xUnit facts that drive the game through the Game helpers and check its ads: the mouse that
 * pauses play and pays coins, a failed native ad on the result page, the banner replaced each
 * minute, the AdChoices mark's slide and the native banner's own games. Each fact returns at once
 * when Fresh.Enter(this) is true, and otherwise calls Game.Start, moves time on with Game.Frames
 * and asserts on scene objects, printed lines and PlayerData. AdHelper's private
 * _currentInterstitial and _currentBanner are read by reflection, so renaming those fields breaks
 * these tests.
 */
using System.Collections.Generic;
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
            // 600 frames of endless play are enough for the mouse to have called, which the
            // printed sound line proves.
            Game.Frames(600);
            Assert.Contains("sound Sounds/mousecall", Game.Printed);
            Game.Click("Canvas/Mouse");
            // A timeScale of 0 pauses play; the container's y is read here, and after 30 more
            // frames it must be unchanged, so nothing moves while the panel is open.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("x10", Program.At("Canvas/MousePanel(Clone)/bg/lb_count").GetComponent<Text>().text);
            float y = EndlessGamePage.Instance.gameObjContainer.transform.localPosition.y;
            Game.Frames(30);
            Assert.Equal(y, EndlessGamePage.Instance.gameObjContainer.transform.localPosition.y);
            // 100 coins before closing and 110 after show that the panel's x10 is credited only
            // when it is closed.
            Assert.Equal(100, PlayerData.Instance.Coins);

            Game.Click("Canvas/MousePanel(Clone)/bg/btn_get", 2);
            Assert.False(Game.Shown("Canvas/MousePanel(Clone)"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(110, PlayerData.Instance.Coins);
            // Time runs again at a timeScale of 1, so the container has moved below the y read
            // while paused.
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
            // The interstitial loaded at start is kept; the last assertion needs a different
            // object in that field, which proves one was shown and replaced.
            object loaded = interstitial.GetValue(AdHelper.Init);
            AdStandIn.FailLoads = true;
            EndlessTests.ShootUntilOver();
            Assert.Same(GameOverPage.Instance, PageBase.CurPage);
            Assert.Contains("#### NativeFailed : " + AdStandIn.FailMessage, Game.Printed);
            // No native ad controller clone is left in the scene after the failure.
            Assert.Null(GameObject.Find("AdControllerNative(Clone)"));
            Assert.NotSame(loaded, interstitial.GetValue(AdHelper.Init));
        }

        [Fact]
        public void EachMinuteANewBannerTakesTheOldOnesPlace()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            FieldInfo current = typeof(AdHelper).GetField("_currentBanner", BindingFlags.NonPublic | BindingFlags.Instance);
            // Just past the first minute mark, a banner must exist; another 60 * 60 frames later a
            // different one holds the field.
            Game.Frames(61 * 60);
            var first = (BannerView)current.GetValue(AdHelper.Init);
            Assert.NotNull(first);
            Game.Frames(60 * 60);
            Assert.NotSame(first, current.GetValue(AdHelper.Init));
            // The old banner is let go: AdHelper no longer listens to it.
            Assert.Null(typeof(BannerView).GetField("AdLoaded", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(first));
        }

        // The AdChoices mark of a native ad, in the top right corner 10 px from the edge: a tap opens it to the left,
        // another (or 2.5 s) closes it back to its corner.
        [Fact]
        public void TheAdChoicesMarkOpensLeftAndClosesBackToItsCorner()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            var go = new GameObject("AdChoices");
            // Built inactive so the mask, the parts and the fields set below are all in place
            // before SetActive(true) wakes AdChoices.
            go.SetActive(false);
            var rect = go.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(20, 20);
            foreach (string part in new[] { "bg", "icon", "mask" })
                new GameObject(part).transform.SetParent(go.transform, false);
            var mask = go.transform.Find("mask").gameObject;
            mask.AddComponent<RectTransform>().sizeDelta = new Vector2(80, 20);
            mask.AddComponent<Image>();
            var choices = go.AddComponent<AdChoices>();
            choices.direction = ExpandDirection.TopToLeft;
            choices.rect_Pos_Offest = new Vector2(10, 10);
            go.SetActive(true);
            Game.Frames(1);
            // Closed, the 20 px mark sits 10 px in from the right, so its x is -10.
            Assert.Equal(-10f, rect.anchoredPosition.x);
            choices.OnClick(0);
            Game.Frames(60);
            // Opened to the left by the mask's 80 px width: -10 - 80 = -90.
            Assert.Equal(-90f, rect.anchoredPosition.x);
            choices.OnClick(0);
            Game.Frames(60);
            // The second tap brings it back to its corner at -10.
            Assert.Equal(-10f, rect.anchoredPosition.x);
        }

        // A native banner as a scene sets it up: three games of our own to show until the ad loads. Built inactive, so
        // that Awake finds its parts.
        static AdBannerNative Banner()
        {
            var go = new GameObject("AdBannerNative");
            go.SetActive(false);
            var native = go.AddComponent<ADFbNative>();
            native.HideObjectIfError = new Transform[0];
            native.ShowObjectIfError = new Transform[0];
            var banner = go.AddComponent<AdBannerNative>();
            banner.icon = new GameObject("icon").AddComponent<Image>();
            banner.title = new GameObject("title").AddComponent<Text>();
            banner.btn = new GameObject("btn").AddComponent<Button>();
            banner.ad = new GameObject("ad");
            banner.farm = new GameObject("farm");
            banner.recommondSpritesAndroid = new List<Sprite>();
            banner.recommondNameAndroid = new List<string> { "Farm", "Zoo", "Sea" };
            banner.recommondUrlAndroid = new List<string> { "https://games.example/farm", "https://games.example/zoo", "https://games.example/sea" };
            // Resources.Load gives a blank placeholder when no file exists and caches it by type
            // and path, so each of the three names gets its own sprite object, which the
            // Assert.Same below relies on.
            foreach (string name in banner.recommondNameAndroid)
                banner.recommondSpritesAndroid.Add(Resources.Load<Sprite>("Atlas/Games/" + name));
            foreach (var part in new[] { banner.icon.gameObject, banner.title.gameObject, banner.btn.gameObject, banner.ad, banner.farm })
                part.transform.SetParent(go.transform, false);
            return banner;
        }

        [Fact]
        public void TheNativeBannerShowsOneOfItsGamesUntilTheAdLoads()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            // A fixed seed makes the Random sequence, and so the games picked, the same on every
            // run.
            UnityEngine.Random.InitState(1);
            AdBannerNative banner = Banner();
            // Hidden while its ad loads and shown again, it loads the ad anew.
            banner.gameObject.SetActive(true);
            Game.Frames(2);
            banner.gameObject.SetActive(false);
            banner.gameObject.SetActive(true);
            Assert.True(banner.farm.activeSelf);
            // 30 frames later the ad has loaded: ad is shown and farm is hidden.
            Game.Frames(30);
            Assert.True(banner.ad.activeSelf);
            Assert.False(banner.farm.activeSelf);
            banner.gameObject.SetActive(false);

            // Over 300 reshows, no error may be logged and the title and icon must come from the
            // same index, which keeps every index picked inside the three lists.
            for (int i = 0; i < 300; i++)
            {
                banner.gameObject.SetActive(true);
                Assert.Empty(Engine.Errors);
                Assert.Equal(banner.recommondNameAndroid[banner.index], banner.title.text);
                Assert.Same(banner.recommondSpritesAndroid[banner.index], banner.icon.sprite);
                banner.gameObject.SetActive(false);
            }
            Game.Frames(1);
        }
    }
}
