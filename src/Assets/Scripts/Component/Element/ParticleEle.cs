/*
 * Drives one sprite particle by simple per-frame integration. It waits hidden for DelayTime, then
 * updates velocity, optional gravity, position and rotation each frame until ElapseTime passes
 * Lifetime, and then destroys itself. ParticleEleContainer creates it, calls Initialize and then
 * fills the public motion fields.
 */
namespace Assets.Scripts.Component.Element
{
    using Assets.Scripts.Util;
    using System;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class ParticleEle : MonoBehaviour
    {
        private UI2DSprite curSprite;
        public Sprite Sprite;
        public float DelayTime;
        public float Lifetime;
        /// <summary>
        /// Seconds since creation; both DelayTime and Lifetime are measured against it, so Lifetime
        /// includes the delay.
        /// </summary>
        public float ElapseTime;
        public Vector3 Position;
        public Vector3 Velocity;
        public Vector3 Acceleration;
        public bool IsGEnable;
        public float Rotation;
        public float RotationSpeed;
        public float Scale;
        public float Opacity;
        public bool Active;
        /// <summary>
        /// Gravity, subtracted from the y velocity per second when IsGEnable is set. At 960 and a
        /// 0.02 s frame, y speed drops by 19.2 each frame.
        /// </summary>
        public float G = 960;
        public int Depth = 60;

        protected void Start()
        {

        }

        public void Initialize(Sprite sprite, Vector3 pos)
        {
            Sprite = sprite;
            curSprite = gameObject.AddUISprite("UISprite", Sprite, Depth, pos);
            curSprite.gameObject.SetActive(false);
        }

        protected void Update()
        {
            // This is checked before ElapseTime grows, so the particle is removed on the first
            // frame after it has passed Lifetime.
            if (ElapseTime > Lifetime)
            {
                Active = false;
                gameObject.SetActive(false);
                Destroy(gameObject);
                return;
            }

            if (ElapseTime > DelayTime)
            {
                if (!curSprite.gameObject.activeSelf)
                {
                    curSprite.gameObject.SetActive(true);
                }

                Velocity += Acceleration * Time.deltaTime;

                if (IsGEnable)
                {
                    // Assigning a Vector2 resets Velocity.z to 0.
                    Velocity = new Vector2(Velocity.x, Velocity.y - G * Time.deltaTime);
                }

                Position += Velocity * Time.deltaTime;
                Rotation += RotationSpeed * Time.deltaTime;

                transform.localPosition = Position;
                transform.localEulerAngles = new Vector3(0, 0, Rotation * Convert.ToSingle(114.59155902616465));
                transform.localScale = new Vector3(Scale, Scale, 1f);
            }
            else
            {
                if (curSprite.gameObject.activeSelf)
                {
                    curSprite.gameObject.SetActive(false);
                }
            }

            ElapseTime += Time.deltaTime;
        }
    }
}
