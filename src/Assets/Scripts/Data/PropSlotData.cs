/*
 * Persists which endless-mode prop slots are unlocked before a game starts. Instance restores the
 * list from the encrypted "PropSlotData" PlayerPrefs entry, or builds the default of slots 1 to 3
 * when nothing loads. Save stores the current Instance under the same key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// 无尽模式中，捕获球道具栏
    /// </summary>
    [Serializable]
    public class PropSlotData
    {
        static PropSlotData _instance;

        public PropSlotData() { }

        [XmlElement]
        public List<int> EndLessPropSlotUnlocked;//无尽模式中，游戏开始前道具栏已解锁位数

        public static PropSlotData Instance
        {
            get
            {
                if (_instance == null)
                {
                    var str = PlayerPrefs.GetString("PropSlotData");
                    if (!string.IsNullOrEmpty(str))
                    {
                        // Load errors are swallowed, and the default slots take the place of the
                        // stored list.
                        try
                        {
                            _instance = (PropSlotData)SerializerHelper.Deserialize(typeof(PropSlotData), Security.Decrypt(str));
                        }
                        catch (Exception ex)
                        {
                            var msg = ex.Message;
                        }
                    }
                    if (_instance == null)
                    {
                        _instance = new PropSlotData();
                        _instance.Intial();
                    }
                }
                return _instance;
            }
        }

        public void Save()
        {
            // Goes through Instance, which builds the default object first if none has been loaded
            // yet.
            var str = SerializerHelper.Serialize(Instance);
            Debugger.Debug("#### Save PropSlotData");
            PlayerPrefs.SetString("PropSlotData", Security.Encrypt(str));
        }

        public void Intial()
        {
            // Replaces any existing list, so calling Intial on loaded data drops every unlocked
            // slot beyond the first three.
            EndLessPropSlotUnlocked = new List<int>();
            //前三个格子免费开启
            this.EndLessPropSlotUnlocked.Add(1);
            this.EndLessPropSlotUnlocked.Add(2);
            this.EndLessPropSlotUnlocked.Add(3);
        }
    }
}
