/*
 * Checks how the scenes on the puzzle map unlock, clicking map items by the paths under Earth and
 * the popup under Pop. One test checks that the popup blocks the map and that its buttons lead to
 * the store while coins are short, then pays coins through TipsUnLockScenePop. The other gives
 * scene 1 full stars and checks that scene 2 opens and is announced once.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Xunit;

namespace BubbleShooter.Tests
{
    public class SceneUnlockTests
    {
        const string Earth = "UI Root/ChooseScenePage/earth/earthGo/earthBg/";
        const string Pop = "UI Root/TipsUnLockScenePop/Container/bg/";

        /// <summary>
        /// Clicks the lock sprite of the given map item and requires the unlock popup to be open
        /// before the caller goes on.
        /// </summary>
        static void OpenLockedScene(int item)
        {
            Game.Click(Earth + "Item#" + item + "/earthItem/Scene_Lock", 1);
            Assert.True(Game.Shown(Pop + "btnUnlock"));
        }

        [Fact]
        public void ALockedSceneOpensTheUnlockPopupAndCoinsUnlockIt()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            Game.Click("UI Root/HomePage/bg/btnShop", 1);
            Game.Escape();
            Game.Click("UI Root/HomePage/bg/btnPuzzle");
            Assert.True(Game.Shown(Earth + "Item#1/earthItem/Scene_1"));
            // At a fresh start only the first scene is open, and items 2 to 5 show their lock.
            for (int i = 2; i <= 5; i++)
                Assert.True(Game.Shown(Earth + "Item#" + i + "/earthItem/Scene_Lock"));

            OpenLockedScene(2);
            Assert.Equal("    Collect 120       in the last scene\nto unlock it, or pay now:\n[ffe600]12000 [-]coins", Program.At(Pop + "contentLabel").GetComponent<UILabel>().text);
            // Program.Click returns false here because the map's scene button does not take the
            // click while the popup is open.
            Assert.False(Program.Click(Earth + "Item#1/earthItem/Scene_1"));
            Game.Click(Pop + "btnClose", 1);
            Assert.False(Game.Shown("UI Root/TipsUnLockScenePop"));

            OpenLockedScene(3);
            // The coins a fresh start gives are below the 12000 price, so the unlock button sends
            // the player to the store; Escape then returns to the map page.
            Game.Click(Pop + "btnUnlock", 1);
            Assert.True(Game.Shown("UI Root/StorePop"));
            Game.Escape();
            Assert.Same(ChooseScenePage.Instance, PageBase.CurPage);
            OpenLockedScene(3);
            Game.Click(Pop + "coinSprite/coinAddGo", 1);
            Assert.True(Game.Shown("UI Root/StorePop"));
            Game.Escape();

            // 12500 leaves 500 after the 12000 price, and the unlocked scene opens its level list.
            PlayerData.Instance.Coins = 12500;
            OpenLockedScene(3);
            Game.Click(Pop + "btnUnlock", 120);
            Assert.Equal(500, PlayerData.Instance.Coins);
            Assert.False(ClassicGameData.Instance.SceneDataGet(3).IsLocked);
            Assert.Same(ChooseClassicLevelPage.Instance, PageBase.CurPage);
        }

        [Fact]
        public void OneHundredTwentyStarsInASceneUnlockTheNext()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            SceneData scene1 = ClassicGameData.Instance.SceneDataGet(1);
            // Forty levels at three stars make the 120 stars that scene 2 asks for, so no coins
            // are paid.
            for (int i = 0; i < 40; i++)
                scene1.SceneLevelDataList[i].MaxStarNum = 3;
            Game.Click("UI Root/HomePage/bg/btnPuzzle");
            Assert.True(Game.Shown(Earth + "Item#2/earthItem/Scene_1"));
            Assert.True(Game.Shown(Earth + "Item#3/earthItem/Scene_Lock"));
            Assert.False(ClassicGameData.Instance.SceneDataGet(2).IsLocked);

            // The next level of scene 1 tells of scene 2 once, on the one background of scene 2.
            Game.Click(Earth + "Item#1/earthItem/Scene_1/_buttonGo", 120);
            Game.Click(Player.Level(1), 30);
            Game.Click(Player.Play, 70);
            // Only the last segment of the sprite path is compared.
            Assert.Equal("unlock_scene_2", Player.Sprite("UI Root/TipsNewScenePop/Container/bg").Split('/')[^1]);
            Assert.False(Game.Shown("UI Root/TipsNewScenePop/Container/bg#2"));
            Game.Click("UI Root/TipsNewScenePop/Container/bg/btnYes/_buttonGo", 10);
            Assert.False(Game.Shown("UI Root/TipsNewScenePop"));
        }
    }
}
