/*
 * Defines global constants: a version string, costs and a four-entry price array, plus three
 * static flags that start false.
 */
using Assets.Scripts.Data;
using System;

namespace Assets.Scripts.Data
{
	public class GameConfig
	{
		public const string Version = "1.3.0.0";

		public const float BonusHourSpace = 0.5f;

		public const int RefillPhysicalValuesCost = 100;

		public const int SaveMeCost = 100;

		public const int reduseScore = 100;

		/// <summary>
		/// Static but not readonly, so the entries and the array itself can be replaced at runtime.
		/// </summary>
		public static int[] proTakePrice = new int[]
		{
			40, 
			30, 
			10, 
			80
		};

		public static bool CheckMouse = false;

		public static bool IsPlayShow = false;

		public static bool IsMousePanelShown = false;
	}
}
