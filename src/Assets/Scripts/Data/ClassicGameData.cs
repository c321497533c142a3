/*
 * Stores classic-mode progress: the last selected scene, per-scene data and the unlocked prop
 * slots. Instance loads lazily from the PlayerPrefs key "ClassicGameData" by decrypting and
 * XML-deserializing it. If the key is empty or loading throws, Instance builds defaults with
 * Intial. Save encrypts and writes the shared instance back under the same key.
 * PropSlotUnlockedRefresh reads IsLocked, which SceneDataUnlockRefresh changes, so slots reflect
 * new unlocks only when the scene refresh runs first.
 */
namespace Assets.Scripts.Data
{
	using Game.Util;
	using System;
	using System.Collections.Generic;
	using System.Security;
	using System.Xml.Serialization;
	using UnityEngine;
	
	[Serializable]
	public class ClassicGameData
	{
		private static ClassicGameData _instance;
		[XmlElement]
		public int SceneSerialLastSelected;
		[XmlElement]
		public List<SceneData> SceneDataList;
		[XmlElement]
		public List<int> PropSlotUnlocked;
		
		public ClassicGameData()
		{
		}
		
		public static ClassicGameData Instance
		{
			get
			{
				if (ClassicGameData._instance == null)
				{
					string xml = PlayerPrefs.GetString("ClassicGameData");
					if (!string.IsNullOrEmpty(xml))
					{
						try
						{
							// Any exception from decrypting or deserializing is swallowed, leaving
							// _instance null so the defaults below are used.
							ClassicGameData._instance = (ClassicGameData)SerializerHelper.Deserialize(typeof(ClassicGameData), Security.Decrypt(xml));
						}
						catch (Exception ex)
						{
							string message = ex.Message;
						}
					}
					if (ClassicGameData._instance == null)
					{
						ClassicGameData._instance = new ClassicGameData();
						ClassicGameData._instance.Intial();
					}
				}
				return ClassicGameData._instance;
			}
		}
		
		public void Save()
		{
			// Serializes the static instance rather than this; the two are the same object when it
			// was obtained through Instance.
			string text = SerializerHelper.Serialize(ClassicGameData._instance);
			Debugger.Debug("#### Save ClassicGameData", new object[0]);
			PlayerPrefs.SetString("ClassicGameData", Security.Encrypt(text));
		}
		
		public void Intial()
		{
			this.SceneSerialLastSelected = 1;
			this.SceneDataList = new List<SceneData>();
			// Creates scenes 1 to 5, named Scene_1 to Scene_5, each with MaxLevel levels numbered
			// from 1. Only scene 1 starts unlocked.
			for (int i = 1; i <= 5; i++)
			{
				SceneData sceneData = new SceneData();
				sceneData.SceneSerial = i;
				sceneData.SceneName = "Scene_" + i.ToString();
				sceneData.TotalStarNum = 0;
				sceneData.IsLocked = true;
				if (i == 1)
				{
					sceneData.IsLocked = false;
				}
				sceneData.IsPayUnlock = false;
				sceneData.SceneLevelDataList = new List<SceneLevelData>();
				for (int j = 1; j <= ClassicGameConfig.MaxLevel; j++)
				{
					SceneLevelData sceneLevelData = new SceneLevelData();
					sceneLevelData.LevelSerial = j;
					sceneLevelData.Intial();
					sceneData.SceneLevelDataList.Add(sceneLevelData);
				}
				this.SceneDataList.Add(sceneData);
			}
			this.PropSlotUnlocked = new List<int>();
			this.PropSlotUnlocked.Add(1);
			this.PropSlotUnlockedRefresh();
		}
		
		/// <summary>
		/// Matches on SceneSerial, not on list position. Returns null when the list is null, empty
		/// or has no match.
		/// </summary>
		public SceneData SceneDataGet(int SceneSerial)
		{
			SceneData result = null;
			if (this.SceneDataList != null && this.SceneDataList.Count > 0)
			{
				for (int i = 0; i < this.SceneDataList.Count; i++)
				{
					SceneData sceneData = this.SceneDataList[i];
					if (sceneData.SceneSerial == SceneSerial)
					{
						result = sceneData;
						break;
					}
				}
			}
			return result;
		}
		
		public void SceneDataUnlockRefresh()
		{
			for (int i = 0; i < this.SceneDataList.Count; i++)
			{
				SceneData sceneData = this.SceneDataList[i];
				sceneData.TotalStarNumRefresh();
				SceneData nextSceneData = null;
				// Only scenes 1 to 4 have a successor. Example: scene 2 with 120 or more stars
				// unlocks scene 3. Nothing here ever locks a scene again.
				if (sceneData.SceneSerial <= 4)
				{
					nextSceneData = this.SceneDataGet(sceneData.SceneSerial + 1);
				}
				if (nextSceneData != null && sceneData.TotalStarNum >= ClassicGameConfig.UnlockStarNum && nextSceneData.IsLocked)
				{
					nextSceneData.IsLocked = false;
				}
			}
		}
		
		public void PropSlotUnlockedRefresh()
		{
			// Rebuilds from scratch. Slot 1 is always present; the first unlocked scene past scene
			// 1 adds slot 2, and the second adds slot 3. Example: scenes 2, 3 and 4 unlocked give
			// {1, 2, 3}.
			this.PropSlotUnlocked.Clear();
			this.PropSlotUnlocked.Add(1);
			for (int i = 0; i < this.SceneDataList.Count; i++)
			{
				SceneData sceneData = this.SceneDataList[i];
				if (sceneData.SceneSerial > 1 && !sceneData.IsLocked)
				{
					if (!this.PropSlotUnlocked.Contains(2))
					{
						this.PropSlotUnlocked.Add(2);
					}
					else if (!this.PropSlotUnlocked.Contains(3))
					{
						this.PropSlotUnlocked.Add(3);
					}
				}
			}
		}
	}
}
