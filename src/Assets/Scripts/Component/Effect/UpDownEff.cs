using System;
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// Idle sine bob around origin: amplitude b, peak speed a (px/s), starting at origin.y + startOffset moving in dir.
    /// </summary>
    public class UpDownEff : MonoBehaviour
    {
        private Vector2 _origin;
        private float _amplitude;
        private float _angularSpeed;
        private float _phase;

        public void Intial(Vector2 origin, float a, float b, float startOffset, int dir = 1)
        {
            _origin = origin;
            _amplitude = b;
            _angularSpeed = a / b;
            _phase = (float)Math.Asin(Math.Max(-1f, Math.Min(1f, startOffset / b)));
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
