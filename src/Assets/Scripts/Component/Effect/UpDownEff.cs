using System;
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// Idle sine bob of the given amplitude around origin, peakSpeed (px/s) at its fastest, starting at origin.y + startOffset moving in dir.
    /// </summary>
    public class UpDownEff : MonoBehaviour
    {
        private Vector2 _origin;
        private float _amplitude;
        private float _angularSpeed;
        private float _phase;

        /// <summary>
        /// Until this runs, Update places the object at x 0, y 0. amplitude must be nonzero.
        /// </summary>
        public void Intial(Vector2 origin, float peakSpeed, float amplitude, float startOffset, int dir = 1)
        {
            _origin = origin;
            _amplitude = amplitude;
            // The peak speed of A·sin(ωt) is A·ω, so ω = peakSpeed / amplitude. 20 px/s over 10 px
            // gives 2 rad/s.
            _angularSpeed = peakSpeed / amplitude;
            // The offset is clamped to ±amplitude. Asin gives a phase in [−π/2, π/2], where the
            // bob is moving up.
            _phase = (float)Math.Asin(Math.Max(-1f, Math.Min(1f, startOffset / amplitude)));
            if (dir < 0)
                _phase = (float)Math.PI - _phase;
            Apply();
        }

        private void Update()
        {
            _phase += Time.deltaTime * _angularSpeed;
            Apply();
        }

        private void Apply()
        {
            transform.localPosition = new Vector3(_origin.x, _origin.y + _amplitude * (float)Math.Sin(_phase), transform.localPosition.z);
        }
    }
}
