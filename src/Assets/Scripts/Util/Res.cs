using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// The game's resource registry. Everything comes from Unity's Resources folders
    /// through Resources.Load: prefabs, sounds, bitmap fonts, the Spine data of the
    /// character, the level files, sprites (by atlas) and the text tables (words_N).
    /// </summary>
    public static class Res
    {
        /// <summary>Prefabs by name: "Bubble" (BubbleEle) and "Role" (RolePlayEle + SkeletonAnimation).</summary>
        public static Dictionary<string, GameObject> GameObjects = new Dictionary<string, GameObject>();

        /// <summary>Sound effects and music, from Resources/Sounds.</summary>
        public static Dictionary<string, AudioClip> AudioClips = new Dictionary<string, AudioClip>();

        /// <summary>NGUI bitmap fonts for combo and score numbers, from Resources/Fonts.</summary>
        public static Dictionary<string, UIFont> UIFonts = new Dictionary<string, UIFont>();

        /// <summary>Spine data of the characters, from Resources/Spine.</summary>
        public static Dictionary<string, SkeletonDataAsset> SkeletonDataAssets = new Dictionary<string, SkeletonDataAsset>();

        /// <summary>Level files of the classic scenes (XML of LevelDatas), "Scene_1_Level_Data".."Scene_5_Level_Data".</summary>
        public static Dictionary<string, TextAsset> SceneLevelData = new Dictionary<string, TextAsset>();

        /// <summary>The TrueType font of every text label.</summary>
        public static Font Arial;

        private static readonly string[] GameObjectKeys = { "Bubble", "Role" };

        private static readonly string[] AudioClipKeys =
        {
            "ele", "bubble_dis", "bubble_no_dis", "bubble_shoot", "bubble_combo", "bubble_fall",
            "bombo", "change_bubble", "get_money", "background", "background1", "level_begin",
            "level_up", "level_failed", "youwin", "allpass", "endlessover", "star_give",
            "star2_give", "star3_give", "waring", "buy_pro", "button_click", "modeclick",
            "unlocksence", "roundyCry", "mouseclick", "mousejump", "mousecall"
        };

        private static readonly string[] UIFontKeys = { "combo_1_1", "combo_2_1", "combo_3_1", "score_1" };

        private static readonly string[] SkeletonDataAssetKeys = { "RoundyData" };

        private static readonly string[] SceneLevelDataKeys =
        {
            "Scene_1_Level_Data", "Scene_2_Level_Data", "Scene_3_Level_Data", "Scene_4_Level_Data", "Scene_5_Level_Data"
        };

        private static readonly Dictionary<string, Dictionary<string, string>> Words = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Loads every table. GameRoot.Start calls it once, before any other use.
        /// </summary>
        public static void Intial()
        {
            // Each table is replaced rather than cleared, so a dictionary read before this call
            // keeps its old contents. Resources.Load gives null for a missing asset, and that null
            // is stored under its key.
            GameObjects = new Dictionary<string, GameObject>();
            foreach (string key in GameObjectKeys)
            {
                GameObjects[key] = Resources.Load<GameObject>(key);
            }

            AudioClips = new Dictionary<string, AudioClip>();
            foreach (string key in AudioClipKeys)
            {
                AudioClips[key] = Resources.Load<AudioClip>("Sounds/" + key);
            }

            UIFonts = new Dictionary<string, UIFont>();
            foreach (string key in UIFontKeys)
            {
                UIFonts[key] = Resources.Load<UIFont>("Fonts/" + key);
            }

            SkeletonDataAssets = new Dictionary<string, SkeletonDataAsset>();
            foreach (string key in SkeletonDataAssetKeys)
            {
                SkeletonDataAssets[key] = Resources.Load<SkeletonDataAsset>("Spine/" + key);
            }

            SceneLevelData = new Dictionary<string, TextAsset>();
            foreach (string key in SceneLevelDataKeys)
            {
                SceneLevelData[key] = Resources.Load<TextAsset>(key);
            }

            Arial = Resources.Load<Font>("Fonts/Arial");

            // WordsGet parses the text tables lazily, so clearing makes each table reload on next
            // use.
            Words.Clear();
        }

        /// <summary>
        /// The sprite <paramref name="name"/> of the atlas <paramref name="atlas"/> (Resources/Atlas/atlas/name).
        /// <paramref name="localized"/> is set on sprites that carry text, so it would pick the localized
        /// variant; the game ships English only, so it returns the same sprite either way.
        /// </summary>
        public static Sprite SpriteGet(this string atlas, string name, bool localized = false)
        {
            // The sprite is loaded on every call and not cached here. Atlas "a" with name "b"
            // loads "Atlas/a/b".
            return Resources.Load<Sprite>("Atlas/" + atlas + "/" + name);
        }

        /// <summary>
        /// The text of <paramref name="key"/> in the text table <paramref name="file"/> (a TextAsset of
        /// KEY=text lines, where "\n" stands for a new line). <paramref name="upperCase"/> asks for the text
        /// in capitals (the "NEW" badge passes true). A missing key gives the key itself.
        /// </summary>
        public static string WordsGet(string file, string key, bool upperCase = false)
        {
            Dictionary<string, string> table;
            // Each file is parsed once and cached. This includes the empty table of a missing
            // file, which is not retried until Intial clears the cache.
            if (!Words.TryGetValue(file, out table))
            {
                table = ParseWords(Resources.Load<TextAsset>(file));
                Words[file] = table;
            }
            string text;
            if (!table.TryGetValue(key, out text))
            {
                text = key;
            }
            // The key fallback is upper-cased too. ToUpperInvariant ignores the device culture.
            return upperCase ? text.ToUpperInvariant() : text;
        }

        private static Dictionary<string, string> ParseWords(TextAsset asset)
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            if (asset == null || asset.text == null)
            {
                return table;
            }
            // CRLF and lone CR both become LF before splitting, so every line-ending style splits
            // the same way.
            string[] lines = asset.text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            foreach (string line in lines)
            {
                int eq = line.IndexOf('=');
                // Skips lines with no '=', lines starting with '=', and lines whose first
                // non-blank character is '#'.
                if (eq <= 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                // Only the first '=' splits, so "A=x=y" gives key A and value "x=y". A leading
                // byte order mark, as on a file's first line, is stripped from the key.
                string key = line.Substring(0, eq).Trim().TrimStart('\uFEFF');
                // The value is not trimmed, and a later line with the same key overwrites an
                // earlier one. A literal backslash-n becomes a new line.
                table[key] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            return table;
        }
    }
}
