/*
 * Persists a singleton that has no data fields of its own. Instance deserializes the string under
 * the PlayerPrefs key "DailyChallengeContentData" without decrypting it. If the key is empty or
 * loading throws, it falls back to a new instance. Save writes the serialized instance back as
 * plain, unencrypted text.
 */
namespace Assets.Scripts.Data
{
	using System;
	using System.Xml.Serialization;
	using Assets.Game.Util;
	using Assets.Scripts.Util;
	using UnityEngine;
	
	[Serializable]
	public class DailyChallengeContentData
	{
		private static DailyChallengeContentData _instance;
		
		public DailyChallengeContentData()
		{
		}
		
		public static DailyChallengeContentData Instance
		{
			get
			{
				if (DailyChallengeContentData._instance == null)
				{
					string text = PlayerPrefs.GetString("DailyChallengeContentData");
					if (!string.IsNullOrEmpty(text))
					{
						try
						{
							DailyChallengeContentData._instance = (DailyChallengeContentData)SerializerHelper.Deserialize(typeof(DailyChallengeContentData), text);
						}
						catch (Exception ex)
						{
							// Swallowed, so a bad saved string leads to the fresh instance below.
							string message = ex.Message;
						}
					}
					if (DailyChallengeContentData._instance == null)
					{
						DailyChallengeContentData._instance = new DailyChallengeContentData();
						DailyChallengeContentData._instance.Intial();
					}
				}
				return DailyChallengeContentData._instance;
			}
		}
		
		public void Intial()
		{
		}
		
		public void Save()
		{
			string value = SerializerHelper.Serialize(DailyChallengeContentData._instance);
			PlayerPrefs.SetString("DailyChallengeContentData", value);
		}
	}
}
