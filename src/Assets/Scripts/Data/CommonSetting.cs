/*
 * Stores app-wide settings: music and sound toggles, shoot type, launch count, and rating, help,
 * social and restore flags. Instance decrypts and XML-deserializes the string under the
 * PlayerPrefs key "CommonSetting". If the key is empty or loading throws, it falls back to a new
 * instance filled by Intial. Save encrypts the shared instance and writes it back under the same
 * key.
 */
namespace Assets.Scripts.Data
{
	using System;
	using System.Security;
	using System.Xml.Serialization;
	using Assets.Game.Util;
	using Assets.Scripts.Util;
	using UnityEngine;
	
	[Serializable]
	public class CommonSetting
	{
		private static CommonSetting _instance;
		[XmlElement]
		public bool IsMusic;
		[XmlElement]
		public bool IsSound;
		[XmlElement]
		public bool IsBubbleTypeContainsNum;
		[XmlElement]
		public int ShootType;
		[XmlElement]
		public int LaunchCount;
		[XmlElement]
		public bool IsRated;
		[XmlElement]
		public bool IsRateScreenSkip;
		public bool ShowRateAfterPurchase;
		[XmlElement]
		public DateTime LastRateScreenShowTime;
		[XmlElement]
		public bool IsShowHelpScreen;
		[XmlElement]
		public bool IsShowFacebookTip;
		[XmlElement]
		public bool IsFacebookLogined;
		[XmlElement]
		public bool IsChristmasGet;
		[XmlElement]
		public bool NotNeedRestoreFromOldVersion;
		public CommonSetting()
		{
		}
		
		public static CommonSetting Instance
		{
			get
			{
				if (CommonSetting._instance == null)
				{
					string xml = PlayerPrefs.GetString("CommonSetting");
					if (!string.IsNullOrEmpty(xml))
					{
						try
						{
							CommonSetting._instance = (CommonSetting)SerializerHelper.Deserialize(typeof(CommonSetting), Security.Decrypt(xml));
						}
						catch (Exception ex)
						{
							// The exception is discarded, so a corrupt saved string silently
							// yields defaults.
							string message = ex.Message;
						}
					}
					if (CommonSetting._instance == null)
					{
						CommonSetting._instance = new CommonSetting();
						CommonSetting._instance.Intial();
					}
				}
				return CommonSetting._instance;
			}
		}
		
		/// <summary>
		/// Fields not set here keep their language defaults: false for the bools and
		/// DateTime.MinValue for LastRateScreenShowTime.
		/// </summary>
		public void Intial()
		{
			this.IsMusic = true;
			this.IsSound = true;
			this.IsBubbleTypeContainsNum = false;
			// ShootType starts at 1, not 0.
			this.ShootType = 1;
			this.LaunchCount = 0;
			this.IsRated = false;
			this.IsFacebookLogined = false;
			this.IsShowHelpScreen = false;
		}
		
		public void Save()
		{
			string text = SerializerHelper.Serialize(CommonSetting._instance);
			Debugger.Debug("#### Save CommonSetting", new object[0]);
			PlayerPrefs.SetString("CommonSetting", Security.Encrypt(text));
		}
	}
}
