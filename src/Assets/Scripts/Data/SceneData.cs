/*
 * Describes one scene and its level records: serial, name, lock and paid-unlock state, and the
 * star total. TotalStarNumRefresh derives the star total and the remaining unlock cost from the
 * levels' best stars. SceneLevelDataGet finds a level by its serial, as the old-data import does.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
namespace Assets.Scripts.Data
{
    /// <summary>
    /// 关卡数据
    /// </summary>
    [Serializable]
    public class SceneData
    {
        /// <summary>
        /// 关卡(场景)序列号
        /// </summary>
        [XmlElement]
        public int SceneSerial;

        /// <summary>
        /// 关卡(场景)名(英文)
        /// </summary>
        [XmlElement]
        public string SceneName;



        /// <summary>
        /// 获取总星星数(a,b,c,d)
        /// </summary>
        [XmlElement]
        public int TotalStarNum;


        /// <summary>
        /// 是否锁住
        /// </summary>
        [XmlElement]
        public bool IsLocked;

        /// <summary>
        /// 是否充钱解锁的
        /// </summary>
        [XmlElement]
        public bool IsPayUnlock;

        /// <summary>
        /// 如果需要解锁，所缺的钱
        /// </summary>
        [XmlElement]
        public int PayUnlockNeed;

        /// <summary>
        /// 解锁后是否提示
        /// </summary>
        [XmlElement]
        public bool IsUnlockTip;

        /// <summary>
        /// 子关卡数据
        /// </summary>
        [XmlElement]
        public List<SceneLevelData> SceneLevelDataList;

        public SceneData() { }


        /// <summary>
        /// Example: if ClassicGameConfig.UnlockStarNum were 30 and the levels' best stars summed to
        /// 24, PayUnlockNeed would be 600; a sum of 30 or more gives 0. With no levels, the method
        /// returns after zeroing the total and leaves PayUnlockNeed unchanged.
        /// </summary>
        public void TotalStarNumRefresh()
        {
            this.TotalStarNum = 0;

            if (this.SceneLevelDataList == null || this.SceneLevelDataList.Count <= 0)
            { return; }

            for (int i = 0; i < this.SceneLevelDataList.Count; i++)
            {
                SceneLevelData sd = this.SceneLevelDataList[i];

                this.TotalStarNum += sd.MaxStarNum;
            }
            this.PayUnlockNeed = (ClassicGameConfig.UnlockStarNum - this.TotalStarNum) * 100;
            if (this.PayUnlockNeed < 0)
            {
                this.PayUnlockNeed = 0;
            }
        }

        /// <summary>
        /// A linear scan that returns the first level whose serial matches. It returns null when
        /// the list is null, empty or has no match, so callers must check the result.
        /// </summary>
        public SceneLevelData SceneLevelDataGet(int levelSerial)
        {
            SceneLevelData sceneLevelData = null;
            if (this.SceneLevelDataList == null || this.SceneLevelDataList.Count <= 0)
            { return sceneLevelData; }

            for (int i = 0; i < this.SceneLevelDataList.Count; i++)
            {
                SceneLevelData sd = this.SceneLevelDataList[i];
                if (sd.LevelSerial == levelSerial)
                {
                    sceneLevelData = sd;
                    break;
                }

            }
            return sceneLevelData;
        }


    }
}
