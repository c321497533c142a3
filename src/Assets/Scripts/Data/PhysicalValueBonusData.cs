/*
 * Tracks a 30-minute recovery cycle for physical values and grants the points earned since the
 * stored start of the cycle. Instance lazily loads the object from encrypted PlayerPrefs, or
 * starts a new cycle at the current time. GetPhysicalValueBonusTimeSpan reports the time left in
 * the cycle. Once a full cycle has passed, it also moves the cycle start forward, adds points to
 * PlayerData.PhysicalValues and triggers a save through GameRoot.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// 体力恢复数据
    /// </summary>
    [Serializable]
    public class PhysicalValueBonusData
    {
        private static PhysicalValueBonusData _instance;
        /// <summary>
        /// Scratch values that are set only in the catch-up branch of
        /// GetPhysicalValueBonusTimeSpan.
        /// </summary>
        private TimeSpan timePass;
        private int PhysicalValuesAdd;

        public PhysicalValueBonusData() { }

        /// <summary>
        /// Start of the current recovery cycle. The catch-up step moves it forward, so it marks the
        /// start of the partial cycle rather than the moment of the last grant.
        /// </summary>
        [XmlElement]
        public DateTime PhysicalValueBonusDataTime;


        public static PhysicalValueBonusData Instance
        {
            get
            {
                if (_instance == null)
                {
                    var str = PlayerPrefs.GetString("PhysicalValueBonusData");
                    if (!string.IsNullOrEmpty(str))
                    {
                        // A decrypt or parse failure is swallowed and leaves _instance null, so a
                        // fresh cycle starting now replaces the stored one.
                        try
                        {
                            _instance = (PhysicalValueBonusData)SerializerHelper.Deserialize(typeof(PhysicalValueBonusData), Security.Decrypt(str));
                        }
                        catch (Exception ex)
                        {
                            var msg = ex.Message;
                        }
                    }
                    if (_instance == null)
                    {
                        _instance = new PhysicalValueBonusData();
                        _instance.Intial();
                    }
                }
                return _instance;
            }
        }

        public void Save()
        {
            // Writes the shared instance, which is not necessarily the object Save was called on.
            var str = SerializerHelper.Serialize(_instance);
            Debugger.Debug("#### Save PhysicalValueBonusData");
            PlayerPrefs.SetString("PhysicalValueBonusData", Security.Encrypt(str));
        }

        public void Intial()
        {
            this.PhysicalValueBonusDataTime = DateTime.Now;
        }

        /// <summary>
        /// 获取体力补充的时间
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetPhysicalValueBonusTimeSpan() //默认恢复体力的时间
        {
            TimeSpan timeSpanRes = TimeSpan.FromMinutes(30);
            // A start time later than now reports a full 30 minutes and grants nothing.
            if (DateTime.Now < PhysicalValueBonusDataTime) //当前时间小于指定时间
            {
                return timeSpanRes;
            }
            if (DateTime.Now >= PhysicalValueBonusDataTime && DateTime.Now <= this.PhysicalValueBonusDataTime.AddMinutes(30)) //在恢复周期内
            {
                // Example: a start of 10:00 and a current time of 10:12 give 18 minutes left.
                // Exactly 30 minutes after the start still lands in this branch and returns zero.
                timeSpanRes = TimeSpan.FromMinutes(30) - (DateTime.Now - PhysicalValueBonusDataTime);
                return timeSpanRes;
            }
            else //大于30分钟，则对时间做计算叠加
            {
                // Example: 95 minutes elapsed moves the start to now minus 5 minutes (95 mod 30),
                // which keeps the partial cycle, and grants 3 points. More than 5 cycles still
                // grants only 5.
                timePass = DateTime.Now - PhysicalValueBonusDataTime;
                PhysicalValueBonusDataTime = DateTime.Now.AddMinutes(-(timePass.TotalMinutes % 30.0));

                PhysicalValuesAdd = (int)(timePass.TotalMinutes / 30.0);
                if (PhysicalValuesAdd < 0)
                {
                    PhysicalValuesAdd = 0;
                }
                else if (PhysicalValuesAdd > 5) //溢出补偿
                {
                    PhysicalValuesAdd = 5;
                }
                // The total is clamped to 0..5 after adding, so points beyond the cap are lost.
                // The method then returns zero even though the kept partial cycle is still
                // running.
                PlayerData.Instance.PhysicalValues += PhysicalValuesAdd;
                if (PlayerData.Instance.PhysicalValues < 0)
                {
                    PlayerData.Instance.PhysicalValues = 0;
                }
                else if (PlayerData.Instance.PhysicalValues > 5)
                {
                    PlayerData.Instance.PhysicalValues = 5;
                }
                timeSpanRes = TimeSpan.FromMinutes(0);
                GameRoot.Instance.DataSave("PhysicalValueBonusData_PlayerData");
                return timeSpanRes;
            }
        }
    }
}
