/*
 * Copies progress from files in an isolated-storage folder into the current data singletons.
 * RetrieveDataFromOldVersion scans that folder for files whose names contain __Shared and matches
 * each name against a list of fixed keys or a scene/level pattern. A matching file goes through
 * ReadFileData, which decrypts it and strips XML namespace attributes, and SerializerHelper or
 * OldSenceLevelData then turns the text into a value. The values go into PlayerData, CommonSetting
 * and ClassicGameData scene records, and GameRoot saves everything at the end.
 */
using Assets.Game.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// 老数据相关配置
    /// </summary>
    public static class OldDataConfig
    {
        /// <summary>
        /// Matches xmlns or xmlns:prefix declarations and xsi or xsi:name attributes together with
        /// their quoted values; ReadFileData deletes every match, so the decrypted XML reaches the
        /// deserializer without namespace declarations.
        /// </summary>
        private const string FilterPattern = "xmlns(:\\w+)?=\"([^\"]+)\"|xsi(:\\w+)?=\"([^\"]+)\"";

        /// <summary>
        /// A regex prefix, not a literal string, that a file name must contain for the fixed keys:
        /// __AEData, a segment of digits and dots, then __Shared, separated by backslashes. Each
        /// key name is appended to it, and the match is unanchored, so the key may be followed by
        /// more text.
        /// </summary>
        private const string KeyPatternPrefix = @"__AEData\\[\d\.]+\\__Shared\\";
        /// <summary>
        /// Captures the scene name and the level number. For example, a name ending in
        /// __Shared\Farm_Level12 gives group 1 "Farm" and group 2 "12". Because \w includes the
        /// underscore, backtracking splits the name at the last _Level that is followed by digits.
        /// </summary>
        private const string LevelPattern = @"__AEData\\[\d\.]+\\__Shared\\([\w^_]+)_Level(\d+)";

        /// <summary>
        /// Decrypt uses the UTF-8 bytes of this string as both the AES key and the IV.
        /// </summary>
        private const string Key = "YOUR_16_BYTE_KEY";

        private static Dictionary<string, int> _priceDictionary = null;

        /// <summary>
        /// Does nothing more once CommonSetting.NotNeedRestoreFromOldVersion is true. A missing
        /// folder or an unreadable file is only logged, and the final DataSave runs on every path
        /// past the early return.
        /// </summary>
        public static void RetrieveDataFromOldVersion()
        {
            if (CommonSetting.Instance.NotNeedRestoreFromOldVersion)
            {
                return;
            }
            Debugger.Debug("#### Start retrieve data from old version ####");
            // The flag is set before any file is touched, so a run that fails on every file is
            // still not repeated on a later call while the setting holds.
            CommonSetting.Instance.NotNeedRestoreFromOldVersion = true;
            var path = Path.Combine(Path.Combine(Application.persistentDataPath, ".config"), ".isolated-storage");
            Debugger.Debug("#### Path=>" + path);
            if (Directory.Exists(path))
            {
                var directory = new DirectoryInfo(path);
                // Searches all subdirectories. The name filter only preselects files; the regex
                // checks below decide what each file is.
                var files = directory.GetFiles("*__Shared*", SearchOption.AllDirectories);
                Debugger.Debug("#### Find files " + files.Length);
                for (int i = 0; i < files.Length; i++)
                {
                    // Each file has its own try, so a read, decrypt, parse or cast failure skips
                    // only that file and the loop goes on.
                    try
                    {
                        string data = string.Empty;

                        // The fixed keys are tested in order and the first match wins. Each branch
                        // ends with continue, so the level pattern below is never tried for these
                        // files.
                        if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "GetMoney"))
                        {
                            data = ReadFileData(files[i].FullName);
                            // The cast unboxes the deserialized object, so a stored value of
                            // another type throws InvalidCastException, which the catch logs.
                            PlayerData.Instance.Coins = (int)SerializerHelper.Deserialize(typeof(int), data);
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }
                        else if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "PhysicalValues"))
                        {
                            data = ReadFileData(files[i].FullName);
                            PlayerData.Instance.PhysicalValues = (int)SerializerHelper.Deserialize(typeof(int), data);
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }
                        else if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "IsPlayMusics"))
                        {
                            data = ReadFileData(files[i].FullName);
                            // Boolean keys overwrite the current settings outright, whatever those
                            // settings held.
                            CommonSetting.Instance.IsMusic = (bool)SerializerHelper.Deserialize(typeof(bool), data);
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }
                        else if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "IsPlaySounds"))
                        {
                            data = ReadFileData(files[i].FullName);
                            CommonSetting.Instance.IsSound = (bool)SerializerHelper.Deserialize(typeof(bool), data);
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }
                        else if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "BubbleTypeContainsNum"))
                        {
                            data = ReadFileData(files[i].FullName);
                            CommonSetting.Instance.IsBubbleTypeContainsNum = (bool)SerializerHelper.Deserialize(typeof(bool), data);
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }
                        else if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "Farm_CoinUnlock"))
                        {
                            data = ReadFileData(files[i].FullName);
                            // The coin-unlock keys map Farm to scene 2, Island to 3, YanShi to 4
                            // and Sea to 5.
                            var scene = ClassicGameData.Instance.SceneDataGet(2);
                            var isCoinUnlock = (bool)SerializerHelper.Deserialize(typeof(bool), data);
                            // Only a scene that is still locked is opened, and it is then marked
                            // as paid-unlocked. A false flag or an already open scene leaves the
                            // record unchanged.
                            if (scene.IsLocked && isCoinUnlock)
                            {
                                scene.IsLocked = false;
                                scene.IsPayUnlock = true;
                            }
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }
                        else if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "Island_CoinUnlock"))
                        {
                            data = ReadFileData(files[i].FullName);
                            var scene = ClassicGameData.Instance.SceneDataGet(3);
                            var isCoinUnlock = (bool)SerializerHelper.Deserialize(typeof(bool), data);
                            if (scene.IsLocked && isCoinUnlock)
                            {
                                scene.IsLocked = false;
                                scene.IsPayUnlock = true;
                            }
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }
                        else if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "YanShi_CoinUnlock"))
                        {
                            data = ReadFileData(files[i].FullName);
                            var scene = ClassicGameData.Instance.SceneDataGet(4);
                            var isCoinUnlock = (bool)SerializerHelper.Deserialize(typeof(bool), data);
                            if (scene.IsLocked && isCoinUnlock)
                            {
                                scene.IsLocked = false;
                                scene.IsPayUnlock = true;
                            }
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }
                        else if (Regex.IsMatch(files[i].Name, OldDataConfig.KeyPatternPrefix + "Sea_CoinUnlock"))
                        {
                            data = ReadFileData(files[i].FullName);
                            var scene = ClassicGameData.Instance.SceneDataGet(5);
                            var isCoinUnlock = (bool)SerializerHelper.Deserialize(typeof(bool), data);
                            if (scene.IsLocked && isCoinUnlock)
                            {
                                scene.IsLocked = false;
                                scene.IsPayUnlock = true;
                            }
                            Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                            continue;
                        }

                        // Files that match neither a fixed key nor the level pattern are skipped
                        // without a log line.
                        var match = Regex.Match(files[i].Name, OldDataConfig.LevelPattern);
                        if (!match.Success)
                            continue;

                        // int.Parse throws OverflowException for a digit run too long for int, and
                        // the catch logs it.
                        int levelIndex = int.Parse(match.Groups[2].Value);
                        data = ReadFileData(files[i].FullName);
                        SceneData scenedata = null;
                        SceneLevelData scenelevel = null;
                        OldSenceLevelData oldData = null;
                        // Lowercasing with the invariant culture lets "Farm" and "FARM" both reach
                        // case "farm"; a scene name outside the five cases falls through to the
                        // log alone. The level scenes here are farm 1, island 2, yanshi 3, sea 4
                        // and forest 5.
                        switch (match.Groups[1].Value.ToLower(CultureInfo.InvariantCulture))
                        {
                            case "farm":
                                scenedata = ClassicGameData.Instance.SceneDataGet(1);
                                scenelevel = scenedata.SceneLevelDataGet(levelIndex);
                                // The as cast yields null instead of throwing when the parsed
                                // result has a different type.
                                oldData = OldSenceLevelData.Instance.GetOldSenceLevelData(data) as OldSenceLevelData;
                                // Inside the switch, continue moves on to the next file, so a
                                // missing level or an unparsable record also skips the success
                                // log.
                                if (scenedata == null || scenelevel == null || oldData == null)
                                    continue;
                                // Only the best star count and the high score are copied; the
                                // level's other fields keep their current values.
                                scenelevel.MaxStarNum = oldData.MaxStarNum;
                                scenelevel.HighScore = oldData.HighScore;
                                break;
                            case "island":
                                scenedata = ClassicGameData.Instance.SceneDataGet(2);
                                scenelevel = scenedata.SceneLevelDataGet(levelIndex);
                                oldData = OldSenceLevelData.Instance.GetOldSenceLevelData(data) as OldSenceLevelData;
                                if (scenedata == null || scenelevel == null || oldData == null)
                                    continue;
                                scenelevel.MaxStarNum = oldData.MaxStarNum;
                                scenelevel.HighScore = oldData.HighScore;
                                break;
                            case "yanshi":
                                scenedata = ClassicGameData.Instance.SceneDataGet(3);
                                scenelevel = scenedata.SceneLevelDataGet(levelIndex);
                                oldData = OldSenceLevelData.Instance.GetOldSenceLevelData(data) as OldSenceLevelData;
                                if (scenedata == null || scenelevel == null || oldData == null)
                                    continue;
                                scenelevel.MaxStarNum = oldData.MaxStarNum;
                                scenelevel.HighScore = oldData.HighScore;
                                break;
                            case "sea":
                                scenedata = ClassicGameData.Instance.SceneDataGet(4);
                                scenelevel = scenedata.SceneLevelDataGet(levelIndex);
                                oldData = OldSenceLevelData.Instance.GetOldSenceLevelData(data) as OldSenceLevelData;
                                if (scenedata == null || scenelevel == null || oldData == null)
                                    continue;
                                scenelevel.MaxStarNum = oldData.MaxStarNum;
                                scenelevel.HighScore = oldData.HighScore;
                                break;
                            case "forest":
                                scenedata = ClassicGameData.Instance.SceneDataGet(5);
                                scenelevel = scenedata.SceneLevelDataGet(levelIndex);
                                oldData = OldSenceLevelData.Instance.GetOldSenceLevelData(data) as OldSenceLevelData;
                                if (scenedata == null || scenelevel == null || oldData == null)
                                    continue;
                                scenelevel.MaxStarNum = oldData.MaxStarNum;
                                scenelevel.HighScore = oldData.HighScore;
                                break;
                        }

                        // Reached after a level record is copied, or when the scene name matched
                        // no case.
                        Debugger.Debug("####" + (i + 1) + " " + files[i].Name);
                    }
                    catch (Exception ex)
                    {
                        Debugger.Debug(string.Format("#### Retrieve old data from {0} failed by {1}", files[i].Name, ex.Message));
                    }
                }
            }
            else
            {
                Debugger.Debug("#### Path not exists");
            }

            Debugger.Debug("#######################################################");
            // Runs after the scan whether or not the folder existed, so any restored values are
            // persisted.
            GameRoot.Instance.DataSave(string.Empty);
        }

        /// <summary>
        /// The order matters: the file holds Base64 ciphertext, so it must be decrypted first, and
        /// the namespace attributes can only be stripped from the plain XML that results.
        /// </summary>
        private static string ReadFileData(string fileName)
        {
            var data = File.ReadAllText(fileName);
            data = OldDataConfig.Decrypt(data);
            data = Regex.Replace(data, FilterPattern, string.Empty);
            return data;
        }

        /// <summary>
        /// Decodes the Base64 text and decrypts it with AesManaged's default CBC mode and PKCS7
        /// padding. Malformed Base64 throws FormatException, and a wrong key or damaged data
        /// usually throws CryptographicException; the caller's per-file catch handles both.
        /// </summary>
        private static string Decrypt(string input)
        {
            Debugger.Debug("#### EncryptedData=>" + input);
            var keyBytes = Encoding.UTF8.GetBytes(OldDataConfig.Key);
            using (var rijndael = new AesManaged())
            {
                // Because the key bytes also serve as the IV, only ciphertext produced with that
                // same key and IV pair decrypts correctly.
                var decryptor = rijndael.CreateDecryptor(keyBytes, keyBytes);
                var inputBytes = Convert.FromBase64String(input);
                var outputBytes = decryptor.TransformFinalBlock(inputBytes, 0, inputBytes.Length);
                // The decrypted bytes are read as UTF-8 XML text.
                var output = Encoding.UTF8.GetString(outputBytes);
                Debugger.Debug("#### DecryptedData=>" + output);
                return output;
            }
        }
    }
}
