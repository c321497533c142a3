/*
 * Holds the player's persistent profile: coins, physical values, free-reward times, scores, mouse
 * counters, account identifiers, handled order lists and social login data. Instance lazily
 * restores it from the encrypted "PlayerData" PlayerPrefs entry and falls back to defaults from
 * Intial when nothing usable is stored. Save writes the shared instance back under the same key.
 * Other data classes read and change its fields directly; for example, the recovery timer adds
 * physical values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Assets.Game.Util;
using Assets.Scripts.Component.Page;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// 玩家信息
    /// </summary>
    [Serializable]
    public class PlayerData 
    {
        private static PlayerData _instance;

        [XmlElement]
        public int Coins;
        [XmlElement]
        public int PhysicalValues;
        [XmlElement]
        public DateTime GetFreeHeartTime;
        [XmlElement]
        public DateTime GetFreeCoinTime;
        [XmlElement]
        public int GetFreeCoinCount;
        [XmlElement]
        public int Score;
        [XmlElement]
        public string MouseType;
        [XmlElement]
        public int MouseCount;
        [XmlElement]
        public int MouseCoinCount;
        [XmlElement]
        public DateTime MouseShowTime; //地鼠显示时间
        [XmlElement]
        public int BonusScore;
        [XmlElement]
        public int HighScore;
        [XmlElement]
        public bool IsNewRecord;

        [XmlElement]
        public string Name = string.Empty;

        [XmlElement]
        public string UserIp = string.Empty;

        [XmlElement]
        public string UId = string.Empty;

        [XmlElement]
        public string DataID = string.Empty;

        [XmlElement]
        public string GuestID = string.Empty;
           
        [XmlElement]
        public string GoodsLD;
        [XmlElement]
        public List<string> HandledOrderList;
        [XmlElement]
        public List<string> HandledReissueList;

        [XmlElement]
        public string SocialPlatform;
        [XmlElement]
        public bool SocialBound;
        public string SocialToken;
        [XmlElement]
        public string AeCenterToken;
        [XmlElement]
        public string AeCenterDataId;
        [XmlElement]
        public bool SocialLoginRewarded;

        public PlayerData() { }


        public static PlayerData Instance
        {
            get
            {
                if (_instance == null)
                {
                    var str = PlayerPrefs.GetString("PlayerData");
                    if (!string.IsNullOrEmpty(str))
                    {
                        // A decrypt or parse failure is swallowed, so corrupt saved data gives way
                        // to a default profile, and the next Save overwrites the stored entry.
                        try
                        {
                            _instance = (PlayerData)SerializerHelper.Deserialize(typeof(PlayerData), Security.Decrypt(str));
                        }
                        catch (Exception ex)
                        {
                            var msg = ex.Message;
                        }
                    }
                    if (_instance == null)
                    {
                        _instance = new PlayerData();
                        _instance.Intial();
                    }
                    // Neither deserialized data nor Intial guarantees these lists exist; creating
                    // them here lets callers add entries without null checks.
                    if (_instance.HandledOrderList == null)
                    {
                        _instance.HandledOrderList = new List<string>();
                    }

                    if (_instance.HandledReissueList == null)
                    {
                        _instance.HandledReissueList = new List<string>();
                    }
                }
                return _instance;
            }
        }
        
        public void Intial()
        {
            Name = "Player";
            // A new profile starts with 100 coins.
            Coins = 100;
            // Five matches the cap that PhysicalValueBonusData clamps physical values to.
            PhysicalValues = 5;
            // Both free-reward times start at a fixed moment in the past, so they fall before any
            // current time.
            GetFreeHeartTime = GetFreeCoinTime = new DateTime(1970, 1, 1);
            Score = 0;
            BonusScore = 0;
            GetFreeCoinCount = 0;
            HighScore = 0;
            IsNewRecord = false;
            // An empty platform name means no social platform is set on a new profile.
            this.SocialPlatform = string.Empty;
        }

        public void Save()
        {
            // Serializes _instance, so calling Save on any other PlayerData object still stores
            // the singleton.
            var str = SerializerHelper.Serialize(_instance);
            Debugger.Debug("#### Save PlayerData");
            PlayerPrefs.SetString("PlayerData", Security.Encrypt(str));
        }

        
    }
}
