/*
 * Holds constants and static per-run state for classic mode. GameIntial resets the run flags and
 * the combo at the start of a game. LevelPass, LevelDataSave and takePros are not touched there,
 * and Intial does nothing.
 */
namespace Assets.Scripts.Data
{
    using Component.Page;
    using System.Collections.Generic;

    public static class ClassicGameConfig
    {
        /// <summary>
        /// ClassicGameData creates this many level records per scene, and ClassicSceneLevelData
        /// rejects level serials outside 1 to this value.
        /// </summary>
        public const int MaxLevel = 80;
        /// <summary>
        /// SceneDataUnlockRefresh unlocks the next scene once a scene's TotalStarNum reaches this
        /// value.
        /// </summary>
        public const int UnlockStarNum = 120;
        public const int UnlockStarNumAll = 240;
        public const int GRID_X_SIZE = 10;
        public const int GRID_Y_SIZE = 60;
        public const int MaxBt4GenerateCount = 5;
        public const float DownSpeed = 3.794f;
        public static string[] SceneName = new string[] { "Scene_1", "Scene_2", "Scene_3", "Scene_4", "Scene_5" };

        public static GameState gameState;
        public static bool popupSaveTip;
        public static bool usingSaveMe;
        public static bool hasUsedSaveMe;
        public static int useSaveTime;
        public static int useSaveCount;
        public static bool willOver;
        /// <summary>
        /// -1 is the value GameIntial resets the combo to.
        /// </summary>
        public static int Combo = -1;
        public static bool LevelUp;
        public static bool LevelComplete;
        public static bool LevelPass;
        public static bool LevelDataSave;

        public static List<int> takePros = new List<int>();

        public static void Intial()
        {
        }

        public static void GameIntial()
        {
            ClassicGameConfig.gameState = GameState.Start;
            popupSaveTip = false;
            usingSaveMe = false;
            hasUsedSaveMe = false;
            // useSaveTime restarts at 1, while useSaveCount restarts at 0.
            useSaveTime = 1;
            useSaveCount = 0;
            willOver = false;
            LevelComplete = false;
            LevelUp = false;
            Combo = -1;
        }
    }
}
