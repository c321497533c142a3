/*
 * Spawns and tracks a burst of ParticleEle objects whose count, lifetime, offset, speed,
 * acceleration, spin and size are each drawn between a min and a max bound. Initialize copies
 * those bounds from a ParticleEleContainerData preset and must run first, since it also creates
 * the ParticleEles list. AddParticles then clears any previous burst and builds a new one through
 * InitializeParticle. Each particle removes itself at the end of its life. Once this object has no
 * children, Update calls CompleteAction and destroys the container.
 */
namespace Assets.Scripts.Component.Element
{
    using Assets.Scripts.Util;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class ParticleEleContainer : MonoBehaviour
    {
        public List<Sprite> Sprites;
        public Sprite Sprite;
        public int minNumParticles;
        public int maxNumParticles;
        public float delaytime;
        public float minLifetime;
        public float maxLifetime;
        public Vector3 minInitialPosition;
        public Vector3 maxInitialPosition;
        public float minInitialSpeed;
        public float maxInitialSpeed;
        public float minAcceleration;
        public float maxAcceleration;
        public float minRotationSpeed;
        public float maxRotationSpeed;
        public float minScale;
        public float maxScale;
        public Color minColor;
        public Color maxColor;
        public float opactiy;
        public List<ParticleEle> ParticleEles;
        public Action CompleteAction;

        /// <summary>
        /// Copied onto every particle before its Initialize, so all sprites in one burst share this
        /// depth.
        /// </summary>
        public int Depth = 60;
        /// <summary>
        /// Selects the direction rule: empty uses the full circle and "PassLevel" uses the upper
        /// arc. Any other value leaves the direction at zero, so those particles get zero velocity
        /// and acceleration and move only under gravity, if enabled.
        /// </summary>
        public string ParticleEleContainerType = string.Empty;

        protected void Start()
        {

        }

        public virtual void Initialize(ParticleEleContainerData particleEleContainerData, List<Sprite> sprites = null)
        {
            // Presets with an empty fileName skip this and leave Sprite as it was. For those
            // presets a sprites list is then needed for particles to have an image.
            if (!string.IsNullOrEmpty(particleEleContainerData.fileName))
            {
                Sprite = Res.SpriteGet(particleEleContainerData.directoryName, particleEleContainerData.fileName);
            }

            if (sprites != null)
            {
                Sprites = sprites;
            }

            minNumParticles = particleEleContainerData.minNumParticles;
            maxNumParticles = particleEleContainerData.maxNumParticles;
            delaytime = particleEleContainerData.delaytime;
            minLifetime = particleEleContainerData.minLifetime;
            maxLifetime = particleEleContainerData.maxLifetime;

            minInitialPosition = particleEleContainerData.minInitialPosition;
            maxInitialPosition = particleEleContainerData.maxInitialPosition;

            minInitialSpeed = particleEleContainerData.minInitialSpeed;
            maxInitialSpeed = particleEleContainerData.maxInitialSpeed;

            minAcceleration = particleEleContainerData.minAcceleration;
            maxAcceleration = particleEleContainerData.maxAcceleration;

            minRotationSpeed = particleEleContainerData.minRotationSpeed;
            maxRotationSpeed = particleEleContainerData.maxRotationSpeed;

            minScale = particleEleContainerData.minScale;
            maxScale = particleEleContainerData.maxScale;

            minColor = particleEleContainerData.minColor;
            maxColor = particleEleContainerData.maxColor;

            opactiy = particleEleContainerData.opactiy;

            ParticleEles = new List<ParticleEle>();
        }

        public void ClearParticleEles()
        {
            if (ParticleEles != null && ParticleEles.Count > 0)
            {
                for (int i = 0; i < ParticleEles.Count; i++)
                {
                    if (ParticleEles[i] != null)
                    {
                        Destroy(ParticleEles[i].gameObject);
                    }
                }

                ParticleEles.Clear();
            }
        }

        /// <summary>
        /// 产生的子物体数量、生命、初始位置等各项参数都是随机的
        /// </summary>
        public void AddParticles(Vector2 pos, bool isGEnable = false)
        {
            ClearParticleEles();

            // This is the integer overload, so the maximum is excluded: bounds of 15 and 30 give
            // 15 to 29 particles.
            int numParticles = Random.Range(minNumParticles, maxNumParticles);
            for (int i = 0; i < numParticles; i++)
            {
                InitializeParticle(pos, isGEnable);
            }
        }

        /// <summary>
        /// 产生的子物体数量、生命、初始位置等各项参数都是随机的
        /// </summary>
        public void InitializeParticle(Vector3 pos, bool isGEnable = false)
        {
            ParticleEle particleEle = gameObject.AddGo("Particle").AddComponent<ParticleEle>();
            particleEle.Depth = Depth;
            if (Sprite != null)
            {
                particleEle.Initialize(Sprite, pos);
            }

            // When a Sprites list is given, each particle takes a random entry. Integer
            // Random.Range(0, Count) keeps the index between 0 and Count - 1.
            if (Sprites != null && Sprites.Count > 0)
            {
                particleEle.Initialize(Sprites[Random.Range(0, Sprites.Count)], pos);
            }

            ParticleEles.Add(particleEle);

            // The 0 is promoted, so the float overload runs and the delay can be any value from 0
            // to delaytime inclusive.
            particleEle.DelayTime = Random.Range(0, delaytime);
            particleEle.Lifetime = Random.Range(minLifetime, maxLifetime);
            particleEle.ElapseTime = 0;

            // Each axis of the offset is drawn separately, so bounds of (-10,-10,0) to (10,10,0)
            // scatter particles up to 10 units either way around pos in x and y.
            particleEle.Position = pos + new Vector3(Random.Range(minInitialPosition.x, maxInitialPosition.x), Random.Range(minInitialPosition.y, maxInitialPosition.y), Random.Range(minInitialPosition.z, maxInitialPosition.z));

            Vector2 randomDirection = new Vector2(0, 0);
            if (string.IsNullOrEmpty(ParticleEleContainerType))
            {
                randomDirection = PickRandomDirection();
            }
            else if (ParticleEleContainerType == "PassLevel")
            {
                randomDirection = PickRandomDirection_PassLevel();
            }

            // Speed and acceleration share the one unit direction: a speed of 200 at 90 degrees
            // gives a Velocity of (0, 200).
            particleEle.Velocity = Random.Range(minInitialSpeed, maxInitialSpeed) * randomDirection;
            particleEle.Acceleration = Random.Range(minAcceleration, maxAcceleration) * randomDirection;
            particleEle.IsGEnable = isGEnable;

            particleEle.Rotation = 0;
            particleEle.RotationSpeed = Random.Range(minRotationSpeed, maxRotationSpeed);

            particleEle.Scale = Random.Range(minScale, maxScale);
            particleEle.Opacity = 1;
            particleEle.Active = true;
        }

        /// <summary>
        /// The angle is in radians, as Math.Cos and Math.Sin take it, and is drawn across 0 to
        /// 6.2831855, so the unit vector can point any way.
        /// </summary>
        protected virtual Vector2 PickRandomDirection()
        {
            float radomAngel = Random.Range(0f, 6.2831855f);

            return new Vector2((float)Math.Cos(radomAngel), (float)Math.Sin(radomAngel));
        }

        /// <summary>
        /// The bounds are passed high first, and the angle still falls between them. As a result
        /// every direction has a y component of at least 0.5, which is sin of 30 degrees.
        /// </summary>
        protected virtual Vector2 PickRandomDirection_PassLevel()
        {
            //range = (150º ~ 30º)
            float radomAngel = Random.Range(2.617994f, 0.5235987f);

            return new Vector2((float)Math.Cos(radomAngel), (float)Math.Sin(radomAngel));
        }

        protected void Update()
        {
            // This fires once the container has no child objects. It also fires if nothing has
            // been added yet when Update first runs, so AddParticles should be called before then.
            if (gameObject.transform.childCount == 0)
            {
                if (CompleteAction != null)
                {
                    CompleteAction();
                }

                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
    }
}
