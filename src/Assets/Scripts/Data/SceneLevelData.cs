/*
 * Stores one level's results: the stars from the current play and the best stars, the scores, the
 * record flag and the coins earned. Its best star count feeds SceneData's star total.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
namespace Assets.Scripts.Data
{
    /// <summary>
    /// 关卡、场景地图子关卡数据
    /// 关卡(场景)数据
    /// </summary>
    [Serializable]
    public class SceneLevelData
    {
        /// <summary>
        /// 子关卡(场景地图)序列号
        /// </summary>
        [XmlElement]
        public int LevelSerial;

        //子关卡(场景地图)当次获得星数
        [XmlElement]
        public int StarNum;

        /// <summary>
        /// 子关卡(场景地图)获得最高星数(a,b,c,d)
        /// </summary>
        [XmlElement]
        public int MaxStarNum;

        [XmlElement]
        public int Score;

        [XmlElement]
        public int BonusScore;

        [XmlElement]
        public int HighScore;

        [XmlElement]
        public bool IsNewRecord;

        [XmlElement]
        public int GetCoin;

        public SceneLevelData() { }

        /// <summary>
        /// Resets every result field but keeps LevelSerial, so the record stays tied to its level.
        /// </summary>
        public void Intial()
        {
            this.StarNum = 0;
            this.MaxStarNum = 0;
            this.Score = 0;
            this.BonusScore = 0;
            this.HighScore = 0;
            this.IsNewRecord = false;
            this.GetCoin = 0;
        }
    }
}
