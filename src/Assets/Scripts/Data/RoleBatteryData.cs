/*
 * Persists the selected and unlocked roles, battery types and scenes, each stored as UnlockedState
 * entries. Instance restores the data from the encrypted "RoleBatteryData" PlayerPrefs entry. If
 * that entry is empty or fails to load, it builds defaults with one entry per category that is
 * both unlocked and selected. Save writes the current Instance back under the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// 角色地雷选择器
    /// </summary>
    [Serializable]
    public class RoleBatteryData
    {
        private static RoleBatteryData _instance;

        public RoleBatteryData() { }

        /// <summary>
        /// 当前角色
        /// </summary>
        [XmlElement]
        public UnlockedState RoleSelected;
        /// <summary>
        /// 己解锁角色
        /// </summary>
        [XmlElement]
        public List<UnlockedState> RoleUnlocked;

        /// <summary>
        /// 当前地雷种类
        /// </summary>
        [XmlElement]
        public UnlockedState BatterySelected;
        /// <summary>
        /// 己解锁地雷种类
        /// </summary>
        [XmlElement]
        public List<UnlockedState> BatteryUnlocked;

        /// <summary>
        /// 当前场景类型
        /// </summary>
        [XmlElement]
        public UnlockedState SceneSelected;

        /// <summary>
        /// 已解锁场景类型
        /// </summary>
        [XmlElement]
        public List<UnlockedState> SceneUnlocked;



        public static RoleBatteryData Instance
        {
            get
            {
                if (_instance == null)
                {
                    var str = PlayerPrefs.GetString("RoleBatteryData");
                    if (!string.IsNullOrEmpty(str))
                    {
                        // Load errors are swallowed, and the defaults then replace the stored
                        // choices.
                        try
                        {
                            _instance = (RoleBatteryData)SerializerHelper.Deserialize(typeof(RoleBatteryData), Security.Decrypt(str));
                        }
                        catch (Exception ex)
                        {
                            var msg = ex.Message;
                        }
                    }
                    if (_instance == null)
                    {
                        _instance = new RoleBatteryData();
                        _instance.Intial();
                    }
                }
                return _instance;
            }
        }

        public void Save()
        {
            // Goes through Instance, so a save before any load creates and stores the default
            // data.
            var str = SerializerHelper.Serialize(Instance);
            Debugger.Debug("#### Save RoleBatteryData");
            PlayerPrefs.SetString("RoleBatteryData", Security.Encrypt(str));
        }

        /// <summary>
        /// Replaces all three lists, so calling it on loaded data discards the earlier unlocks and
        /// selections.
        /// </summary>
        public void Intial()
        {
            //角色
            this.RoleUnlocked = new List<UnlockedState>();
            this.RoleUnlocked.Add(new UnlockedState("Roundy", true));//添加默认开启的角色
            // FirstOrDefault returns the entry just added, so after Intial the selection and the
            // list hold the same object, and a change to one shows in the other.
            this.RoleSelected = this.RoleUnlocked.FirstOrDefault(p => p.Name == "Roundy");//添加默认选择的角色

            //地雷
            this.BatteryUnlocked = new List<UnlockedState>();
            this.BatteryUnlocked.Add(new UnlockedState("bt1", true));//添加默认开启的地雷种类
            // The battery selection is paired with its list entry in the same way as the role.
            this.BatterySelected = this.BatteryUnlocked.FirstOrDefault(p => p.Name == "bt1");//添加默认选择的地雷种类

            //场景
            this.SceneUnlocked = new List<UnlockedState>();
            this.SceneUnlocked.Add(new UnlockedState("Default", true));
            this.SceneSelected = this.SceneUnlocked.FirstOrDefault(p => p.Name == "Default");

        }
    }
}
