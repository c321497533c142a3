using System;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// A level save of the old version (MaxStarNum and HighScore elements).
    /// </summary>
    [Serializable]
    public class OldSenceLevelData
    {
        public static readonly OldSenceLevelData Instance = new OldSenceLevelData();

        public int MaxStarNum;
        public int HighScore;

        public OldSenceLevelData() { }

        public object GetOldSenceLevelData(string xml)
        {
            return SerializerHelper.Deserialize(typeof(OldSenceLevelData), xml);
        }
    }
}
