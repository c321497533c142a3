/*
 * Acts as the app's root object. At start it publishes itself as the static Instance, loads
 * resources and saved settings, starts background music, shows the home page and fetches ad timing
 * from a remote config in the background. UI input is routed by setting the UI camera's event mask
 * to one named layer at a time. A short BUSY state blocks the normal layer, and Update reverts it
 * after 0.2 seconds. Saved data is flushed when the app is paused.
 */
using Assets.Scripts.Component;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;

using DG.Tweening;

using UnityEngine;
using System;
using GameHelper;
using Util;

namespace Assets.Scripts
{
    public class GameRoot : MonoBehaviour
    {
        public const string UI = "UI";
        public const string POP = "POP";
        public const string BUSY = "BUSY";
        public const string RESET = "RESET";
        /// <summary>
        /// Ad timing defaults, which Start may overwrite with clamped values from the remote
        /// config.
        /// </summary>
        public static int PauseAdInterval = 1;
        public static float PauseAdDelay = 1f;
        public static int PropAdInterval = 3;
        public static float PropAdDelay = 1f;
		public static StoreData StoreData;

        [HideInInspector]
        public UICamera Camera;
		/// <summary>
		/// Seconds left in a BUSY lockout; once it drops below zero, Update restores the stored
		/// layer.
		/// </summary>
		private float _busyTimer;
        private string _curLayer;

        public static GameRoot Instance { get; private set; }

        public string CurLayer
        {
            get { return _curLayer; }
            // RESET reapplies the stored layer. BUSY switches input to the busy layer without
            // storing it, so a later RESET returns to the layer that was active before. Any other
            // name becomes the stored layer.
            set
            {
                if (value.Equals(RESET))
                {
                    Camera.eventReceiverMask = 1 << LayerMask.NameToLayer(_curLayer);
                    return;
                }
                Camera.eventReceiverMask = 1 << LayerMask.NameToLayer(value);
                if (!value.Equals(BUSY))
                    _curLayer = value;
				else
					_busyTimer = 0.2f;
            }
        }

        public Pop CurPop { get; set; }

        [HideInInspector]
        public AudioSource BgMusic;
        [HideInInspector]
        public AudioClip BgClipMain;
        [HideInInspector]
        public AudioClip BgClipGame;

		private void Awake()
		{
			Application.targetFrameRate = 60;
		}

        protected void Start()
        {
			// Instance is only assigned here, so it is null for code that runs earlier, such as
			// other objects' Awake.
			Instance = this;
            Camera = GetComponentInChildren<UICamera>();

			OldDataConfig.RetrieveDataFromOldVersion();
            // The stored layer is seeded with UI and then applied through RESET, so input starts
            // on the UI layer.
            _curLayer = UI;
            CurLayer = RESET;
			DOTween.Init();

            // Resources are loaded before the audio clips below are looked up by name.
            Res.Intial();
			ParticleEleContainerData.Intial();

            BgClipMain = Res.AudioClips["background"];
            BgClipGame = Res.AudioClips["background1"];

            BgMusic = gameObject.AddGo("BgMusic").AddComponent<AudioSource>();
            BgMusic.clip = BgClipMain;
            BgMusic.loop = true;
            BgMusic.playOnAwake = false;

            if (CommonSetting.Instance.IsMusic)
                BgMusic.Play();

            StoreData = new StoreData ();

            CommonSetting.Instance.LaunchCount++;

            HomePage.Instance.Show(true);

            TipsPhysicalValuePop.Instance.Close();

            // The response is read as four comma-separated integers: pause interval, pause delay
            // in milliseconds, prop interval, and prop delay in milliseconds. An error, an empty
            // body or any other field count leaves all defaults untouched, and each field that
            // fails to parse keeps its own default.
            Http.DownloadStringAsync("http://config.example/bubble/ad", delegate(Exception error, string content)
            {
                if (error != null || string.IsNullOrEmpty(content))
                    return;

                string[] parts = content.Split(',');
                if (parts.Length != 4)
                    return;

                if (int.TryParse(parts[0], out int pauseInterval))
                {
                    // Capped at 3; lower values, including negatives, pass through unchanged.
                    PauseAdInterval = Math.Min(pauseInterval, 3);
                }

                int delay = 0;

                if (int.TryParse(parts[1], out delay))
                {
                    // Milliseconds are capped at 2000 and converted to seconds, so 1500 becomes
                    // 1.5 and 5000 becomes 2.
                    PauseAdDelay = Math.Min(delay, 2000) / 1000f;
                }

                if (int.TryParse(parts[2], out int propInterval))
                {
                    PropAdInterval = Math.Min(propInterval, 9);
                }

                if (int.TryParse(parts[3], out delay))
                {
                    PropAdDelay = Math.Min(delay, 2000) / 1000f;
                }

            });
        }

        private void OnApplicationFocus(bool focusStatus)
        {
        }

        private void OnApplicationPause(bool pausetatus)
        {
            if (pausetatus)
            {
                DataSave();
            }
        }

        private void OnApplicationQuit()
        {
        }

        /// <summary>
        /// An empty type saves every data store. Otherwise a store is saved when its name appears
        /// anywhere in type, so "PlayerData,CommonSetting" saves two. PlayerPrefs is flushed in
        /// every case.
        /// </summary>
        public void DataSave(string type = "")
        {
            if (string.IsNullOrEmpty(type) || type.Contains("PlayerData"))
                PlayerData.Instance.Save();

            if (string.IsNullOrEmpty(type) || type.Contains("RoleBatteryData"))
                RoleBatteryData.Instance.Save();

            if (string.IsNullOrEmpty(type) || type.Contains("PropSlotData"))
                PropSlotData.Instance.Save();

            if (string.IsNullOrEmpty(type) || type.Contains("ClassicGameData"))
                ClassicGameData.Instance.Save();

            if (string.IsNullOrEmpty(type) || type.Contains("PhysicalValueBonusData"))
                PhysicalValueBonusData.Instance.Save();

            if (string.IsNullOrEmpty(type) || type.Contains("CommonSetting"))
                CommonSetting.Instance.Save();

            PlayerPrefs.Save();
        }

        protected void Update()
        {
			// Counts down only while a BUSY lockout is pending. With 0.016 s frames, 0.2 goes
			// below zero on the thirteenth frame, and input returns to the stored layer.
			if (_busyTimer > 0) 
			{
				_busyTimer -= Time.deltaTime;
				if (_busyTimer < 0)
					this.CurLayer = RESET;
			}
            TipsPhysicalValuePop.Instance.UpdateSelf();
        }
    }
}
