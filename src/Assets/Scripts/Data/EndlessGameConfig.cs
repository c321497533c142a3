/*
 * Tunes endless mode. The const fields are defaults, and the matching static fields are the
 * working values. Intial copies ten of the defaults into their working fields. GameIntial resets
 * the per-run state: game state, combo, difficulty and move time. The grid sizes, UpDifficult,
 * DownSpeed and ChangeNeedScore are not copied.
 */
using Assets.Scripts.Component.Page;
using System.Collections.Generic;

namespace Assets.Scripts.Data
{
	public class EndlessGameConfig
	{
		public const int GRID_X_SIZE = 10;

		public const int GRID_Y_SIZE = 30;

		public const int EndLessMaxRow = 30;

		public const int OneLineHandWoodMaxNum = 2;

		public const int BubbleType = 5;

		public const int SameBubblePro = 40;

		public const int NoHandPro = 35;

		public const int BubblePro = 90;

		public const int ElePro = 1;

		public const int WoodPro = 1;

		public const int AirPro = 5;

		public const int CoinPro = 3;

		public const int UpDifficult = 20;

		public const float DownSpeed = 3.6f;

		public const float ChangeNeedScore = 50000f;

		/// <summary>
		/// Each working field starts equal to its constant, so the defaults hold even before Intial
		/// runs.
		/// </summary>
		public static int bubbleTypeColor = 5;

		public static int maxRow = 30;

		public static int probabilitySame = 40;

		public static int probabilityNoHand = 35;

		public static int oneRowWoodMaxNum = 2;

		public static int probabilityBubble = 90;

		public static int probabilityEle = 1;

		public static int probabilityAir = 5;

		public static int probabilityCoin = 3;

		public static int probabilityWood = 1;

		public static int Difficult = 1;

		/// <summary>
		/// -1 is the combo value GameIntial restores.
		/// </summary>
		public static int Combo = -1;

		public static GameState gameState;

		public static int endlessMoveTime = 0;

		public static List<int> takePros = new List<int>();

		public static void Intial()
		{
			EndlessGameConfig.bubbleTypeColor = EndlessGameConfig.BubbleType;
			EndlessGameConfig.maxRow = EndlessGameConfig.EndLessMaxRow;
			EndlessGameConfig.probabilitySame = EndlessGameConfig.SameBubblePro;
			EndlessGameConfig.probabilityNoHand = EndlessGameConfig.NoHandPro;
			EndlessGameConfig.oneRowWoodMaxNum = EndlessGameConfig.OneLineHandWoodMaxNum;
			EndlessGameConfig.probabilityBubble = EndlessGameConfig.BubblePro;
			EndlessGameConfig.probabilityEle = EndlessGameConfig.ElePro;
			EndlessGameConfig.probabilityAir = EndlessGameConfig.AirPro;
			EndlessGameConfig.probabilityCoin = EndlessGameConfig.CoinPro;
			EndlessGameConfig.probabilityWood = EndlessGameConfig.WoodPro;
		}

		public static void GameIntial()
		{
			EndlessGameConfig.gameState = GameState.Start;
			// Difficulty restarts at 1 and the move timer at 0 for each new run.
			EndlessGameConfig.Combo = -1;
			EndlessGameConfig.Difficult = 1;
			EndlessGameConfig.endlessMoveTime = 0;
		}
	}
}
