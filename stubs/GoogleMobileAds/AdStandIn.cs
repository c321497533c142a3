// Stand-in switch and frame hook shared by the Google Mobile Ads and Audience Network stand-ins: no network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class AdStandIn
    {
        // Set by a test: every ad load (AdMob and Audience Network) then raises its failed callback.
        public static bool FailLoads;

        public const string FailMessage = "No fill (stand-in)";

        private static readonly List<Action> pending = new List<Action>();

        static AdStandIn()
        {
            Engine.LateTick += (deltaTime, unscaledDeltaTime) => RunPending();
        }

        // A load: the loaded callback, or the failed one when a test made loads fail.
        internal static void Load(Action loaded, Action<string> failed)
        {
            if (FailLoads)
            {
                failed(FailMessage);
            }
            else
            {
                loaded();
            }
        }

        internal static void NextFrame(Action action)
        {
            pending.Add(action);
        }

        // Runs at the end of each frame: raises the callbacks deferred by the loads made before it.
        private static void RunPending()
        {
            if (pending.Count == 0)
            {
                return;
            }
            Action[] due = pending.ToArray();
            pending.Clear();
            foreach (Action action in due)
            {
                action();
            }
        }
    }
}
