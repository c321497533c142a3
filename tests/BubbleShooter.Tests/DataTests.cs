using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Assets.Game.Util;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace BubbleShooter.Tests
{
    public class DataTests
    {
        [Fact]
        public void ProgressIsKeptForALaterStartAndACorruptSaveFallsBackToDefaults()
        {
            if (Fresh.Enter(this)) return;
            Game.Start();
            Game.Click("UI Root/HomePage/bg/btnEndless");
            Game.Click("UI Root/ChosePropertyPop/topMask/topPanel/item#1/PropUp/addGo/_buttonGo", 1);
            PlayerData.Instance.PhysicalValues = 2;
            Game.Click("UI Root/ChosePropertyPop/btnPlay", 1);
            Assert.Equal(60, PlayerData.Instance.Coins);
            Engine.Pause(true);
            Fresh.Again(this, nameof(LaterStart));
            Fresh.Again(this, nameof(StartWithACorruptPlayerSave));
        }

        public void LaterStart()
        {
            Game.Start();
            Assert.Equal(60, PlayerData.Instance.Coins);
            Assert.Equal(2, PlayerData.Instance.PhysicalValues);
            Assert.Equal(2, CommonSetting.Instance.LaunchCount);
            Engine.Pause(true);
        }

        public void StartWithACorruptPlayerSave()
        {
            PlayerPrefs.SetString("PlayerData", PlayerPrefs.GetString("PlayerData").Substring(8));
            Game.Start();
            Assert.Equal(100, PlayerData.Instance.Coins);
            Assert.Equal(5, PlayerData.Instance.PhysicalValues);
            Assert.Equal(3, CommonSetting.Instance.LaunchCount);
        }

        // An old version's save: a file named by its key (backslashes included), AES with the old key, XML.
        static void OldSave(string key, object value)
        {
            string folder = Path.Combine(Application.persistentDataPath, ".config", ".isolated-storage", "store");
            Directory.CreateDirectory(folder);
            byte[] secret = Encoding.UTF8.GetBytes("YOUR_16_BYTE_KEY");
            using (Aes aes = Aes.Create())
            {
                aes.Key = secret;
                byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(SerializerHelper.Serialize(value)), secret);
                File.WriteAllText(Path.Combine(folder, @"__AEData\1.0.3\__Shared\" + key), Convert.ToBase64String(data));
            }
        }

        [Fact]
        public void OldDataIsBroughtOverOnceAtTheFirstStart()
        {
            if (Fresh.Enter(this)) return;
            OldSave("GetMoney", 777);
            OldSave("PhysicalValues", 3);
            OldSave("IsPlayMusics", false);
            OldSave("Island_CoinUnlock", true);
            OldSave("island_Level4", new OldSenceLevelData { MaxStarNum = 2, HighScore = 12345 });
            Game.Start();
            Assert.Equal(777, PlayerData.Instance.Coins);
            Assert.Equal(3, PlayerData.Instance.PhysicalValues);
            Assert.False(CommonSetting.Instance.IsMusic);
            Assert.True(ClassicGameData.Instance.SceneDataGet(3).IsPayUnlock);
            Assert.Equal(12345, ClassicGameData.Instance.SceneDataGet(2).SceneLevelDataGet(4).HighScore);
            Fresh.Again(this, nameof(LaterStartDoesNotBringItOverAgain));
        }

        public void LaterStartDoesNotBringItOverAgain()
        {
            OldSave("GetMoney", 999);
            Game.Start();
            Assert.Equal(777, PlayerData.Instance.Coins);
            Assert.False(CommonSetting.Instance.IsMusic);
            Assert.DoesNotContain("music Sounds/background", Game.Printed);
        }
    }
}
