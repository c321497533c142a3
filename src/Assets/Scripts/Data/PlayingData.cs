/*
 * Keeps in-memory state for the current endless-mode run: the game state, the move time and the
 * list of taken props. Instance never reads storage, so each process starts from Intial's values,
 * and Save writes nothing.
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
    /// 游戏存档数据
    /// </summary>
    [Serializable]
    public class PlayingData
    {
        static PlayingData _instance;
        
        /// <summary>
        /// A static scene name shared by every caller, defaulting to the endless scene.
        /// </summary>
        public static string SceneName = "Scene_Endless";

        public GameState gameState;
        public int endlessMoveTime;
        public List<int> takePros;

        public static PlayingData Instance
        {
            get
            {
                if (_instance == null)
                {
                    if (_instance == null)
                    {
                        _instance = new PlayingData();
                        _instance.Intial();
                    }
                }
                return _instance;
            }
        }

        public PlayingData() { }

        public void Intial()
        {
            gameState = GameState.Start; 
            endlessMoveTime = 0;
            // An existing list is kept, so calling Intial again resets the state and the time but
            // not the props already taken.
            if (takePros == null)
            {
                takePros = new List<int>();
            }
        }

        public void Save()
        {
            //存档不再使用
        }
    }
}
