/*
 * Multiplies the scale the object had at Start by a wobble that restarts every 1.5 s: two sine
 * swings fading linearly to zero over 0.5 s, then factor 1 until the cycle ends. E.g. at 0.0625 s
 * the factor is 1 + 0.2 × 0.875 × sin(π/2) = 1.175.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// Looping punch-scale shake: a damped scale wobble every 1.5 s.
    /// </summary>
    public class PunchScaleShakeEff : MonoBehaviour
    {
        private const float Period = 1.5f;
        private const float Duration = 0.5f;
        private const float Strength = 0.2f;

        private Vector3 _baseScale;
        private float _time;

        private void Start()
        {
            _baseScale = transform.localScale;
        }

        private void Update()
        {
            _time = (_time + Time.deltaTime) % Period;
            float factor = 1f;
            if (_time < Duration)
                factor += Strength * (1f - _time / Duration) * (float)Math.Sin(_time / Duration * 4f * Math.PI);
            transform.localScale = _baseScale * factor;
        }
    }
}
