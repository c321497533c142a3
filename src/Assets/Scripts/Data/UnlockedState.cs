/*
 * Pairs a name with an unlocked flag; RoleBatteryData keeps lists of these for roles, batteries
 * and scenes.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// 解锁状态
    /// </summary>
    [Serializable]
    public class UnlockedState
    {
        [XmlElement]
        public string Name;
        [XmlElement]
        public bool IsUnlocked;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild entries when loading.
        /// </summary>
        public UnlockedState()
        {

        }

        public UnlockedState(string name, bool isUnlocked)
        {
            this.Name = name;
            this.IsUnlocked = isUnlocked;
        }
    }
}
