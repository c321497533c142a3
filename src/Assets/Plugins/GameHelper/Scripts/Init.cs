/*
 * Provides a coroutine that yields every frame until the given real seconds have passed, and the
 * unscaled frame time capped at max, e.g. 0.5 s with max 0.1 gives 0.1.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameHelper
{
    /// <summary>
    /// Timing helpers that ignore Time.timeScale.
    /// </summary>
    public static class Init
    {
        public static IEnumerator WaitForRealSeconds(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end)
                yield return null;
        }

        public static float UnscaleDeltaTime(float max)
        {
            return Math.Min(Time.unscaledDeltaTime, max);
        }
    }
}
