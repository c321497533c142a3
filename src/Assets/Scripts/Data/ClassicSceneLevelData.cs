/*
 * Holds read-only level layouts for the five classic scenes. Instance builds it once by
 * XML-deserializing five text assets from Res.SceneLevelData into Scene_1 to Scene_5. LevelDataGet
 * maps a scene serial and a level serial to an entry in that scene's Items. Nothing is saved, and
 * LevelDatasList is created empty and never filled here.
 */
namespace Assets.Scripts.Data
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Assets.Scripts.Util;
	using Assets.Game.Util;
	
	[Serializable]
	public class ClassicSceneLevelData
	{
		private static ClassicSceneLevelData _instance;
		
		public List<LevelDatas> LevelDatasList;
		
		public LevelDatas Scene_1;
		
		public LevelDatas Scene_2;
		
		public LevelDatas Scene_3;
		
		public LevelDatas Scene_4;
		
		public LevelDatas Scene_5;
		
		public ClassicSceneLevelData()
		{
		}
		
		public static ClassicSceneLevelData Instance
		{
			get
			{
				if (ClassicSceneLevelData._instance == null)
				{
					ClassicSceneLevelData._instance = new ClassicSceneLevelData();
					ClassicSceneLevelData._instance.Intial();
				}
				return ClassicSceneLevelData._instance;
			}
		}
		
		public void Intial()
		{
			this.LevelDatasList = new List<LevelDatas>();
			this.Scene_1 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_1_Level_Data"].text);
			this.Scene_2 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_2_Level_Data"].text);
			this.Scene_3 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_3_Level_Data"].text);
			this.Scene_4 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_4_Level_Data"].text);
			this.Scene_5 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_5_Level_Data"].text);
		}
		
		public LevelData LevelDataGet(int inSceneSerial, int inLevelSerial)
		{
			LevelData result = null;
			LevelDatas levelDatas = null;
			// Scene serials outside 1 to 5 leave levelDatas null, so the method returns null.
			switch (inSceneSerial)
			{
			case 1:
				levelDatas = this.Scene_1;
				break;
			case 2:
				levelDatas = this.Scene_2;
				break;
			case 3:
				levelDatas = this.Scene_3;
				break;
			case 4:
				levelDatas = this.Scene_4;
				break;
			case 5:
				levelDatas = this.Scene_5;
				break;
			}
			if (levelDatas == null)
			{
				return result;
			}
			// Level serials are 1-based: level 1 reads Items[0] and level 80 reads Items[79].
			// Serials below 1 or above MaxLevel return null.
			if (inLevelSerial < 1 || inLevelSerial > ClassicGameConfig.MaxLevel)
			{
				return result;
			}
			result = levelDatas.Items[inLevelSerial - 1];
			return result;
		}
	}
}
