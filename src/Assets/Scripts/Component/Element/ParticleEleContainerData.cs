/*
 * Holds the bounds for one particle burst, plus a static table of seven named presets. Intial
 * builds a fresh dictionary on each call, fills a new instance per preset and adds it under its
 * key. It must therefore run before any lookup in ParticleEleContainerDatas, and calling it again
 * replaces every preset. ParticleEleContainer.Initialize copies these fields one by one and loads
 * a shared sprite from directoryName and fileName when fileName is non-empty.
 */
namespace Assets.Scripts.Component.Element
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class ParticleEleContainerData
    {
        /// <summary>
        /// Null until Intial runs. The keys are "Btn", "BubbleDis", "Ice", "ScoreStar",
        /// "PassLevelFireworks", "PassLevel" and "NewRecord"; indexing with any other key throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, ParticleEleContainerData> ParticleEleContainerDatas;

        /// <summary>
        /// Directory and file of the single particle sprite. An empty fileName means the container
        /// loads none, so its caller has to pass a sprites list instead.
        /// </summary>
        public string directoryName;
        public string fileName;
        public float delaytime;
        /// <summary>
        /// Used with integer Random.Range, so a burst never reaches maxNumParticles.
        /// </summary>
        public int minNumParticles;
        public int maxNumParticles;
        /// <summary>
        /// Lifetime is counted from spawn, so it includes the random delay before a particle shows.
        /// </summary>
        public float minLifetime;
        public float maxLifetime;
        /// <summary>
        /// Per-axis bounds of a random offset added to the spawn point. Bounds of zero on every
        /// axis, as in most presets below, start every particle exactly on the point.
        /// </summary>
        public Vector3 minInitialPosition;
        public Vector3 maxInitialPosition;
        /// <summary>
        /// Speed and acceleration are multiplied by the same random unit direction. A zero
        /// acceleration range therefore means particles keep their initial velocity, changed only
        /// by gravity when it is enabled.
        /// </summary>
        public float minInitialSpeed;
        public float maxInitialSpeed;
        public float minAcceleration;
        public float maxAcceleration;
        /// <summary>
        /// Drawn per particle. ParticleEle multiplies it by a fixed factor before using it as the z
        /// Euler angle, so bounds of 0 and 0 mean no spin.
        /// </summary>
        public float minRotationSpeed;
        public float maxRotationSpeed;
        /// <summary>
        /// Uniform scale applied to the x and y of each particle.
        /// </summary>
        public float minScale;
        public float maxScale;
        public Color minColor;
        public Color maxColor;
        public float opactiy;

        public static void Intial()
        {
            // A new dictionary is made on each call, so a second call starts from an empty table
            // and Add cannot hit a key left from an earlier call.
            ParticleEleContainerDatas = new Dictionary<string, ParticleEleContainerData>();

            // "Btn" uses lizi1 from TRoot. It makes 15 to 29 particles with no delay, scattered up
            // to 10 units around the point, with speed 80 to 300, no acceleration and no spin,
            // each living 0.3 to 0.5 s.
            ParticleEleContainerData particleEleContainerData_Btn = new ParticleEleContainerData();
            particleEleContainerData_Btn.directoryName = "TRoot";
            particleEleContainerData_Btn.fileName = "lizi1";
            particleEleContainerData_Btn.delaytime = 0f;//range = [0,delaytime]
            particleEleContainerData_Btn.minNumParticles = 15;//range = [minNumParticles,maxNumParticles)
            particleEleContainerData_Btn.maxNumParticles = 30;
            particleEleContainerData_Btn.minLifetime = 0.3f;
            particleEleContainerData_Btn.maxLifetime = 0.5f;
            particleEleContainerData_Btn.minInitialPosition = new Vector3(-10f, -10f, 0f);
            particleEleContainerData_Btn.maxInitialPosition = new Vector3(10f, 10f, 0f);
            particleEleContainerData_Btn.minInitialSpeed = 80;
            particleEleContainerData_Btn.maxInitialSpeed = 300;
            particleEleContainerData_Btn.minAcceleration = 0;
            particleEleContainerData_Btn.maxAcceleration = 0;
            particleEleContainerData_Btn.minRotationSpeed = 0;
            particleEleContainerData_Btn.maxRotationSpeed = 0;
            particleEleContainerData_Btn.minScale = 0.3f;
            particleEleContainerData_Btn.maxScale = 0.8f;
            // Every preset in this method sets both colour bounds to white and opactiy to 1.
            particleEleContainerData_Btn.minColor = Color.white;
            particleEleContainerData_Btn.maxColor = Color.white;
            particleEleContainerData_Btn.opactiy = 1;

            ParticleEleContainerDatas.Add("Btn", particleEleContainerData_Btn);

            // "BubbleDis" uses lizi2 from PlayScreen and makes only 5 or 6 particles, since 7 is
            // excluded. All start on the point at speed 50 to 130 and spin between -0.785 and
            // 0.785 per second before ParticleEle's angle factor is applied.
            ParticleEleContainerData particleEleContainerData_BubbleDis = new ParticleEleContainerData();
            particleEleContainerData_BubbleDis.directoryName = "PlayScreen";
            particleEleContainerData_BubbleDis.fileName = "lizi2";
            particleEleContainerData_BubbleDis.delaytime = 0f;//range = [0,delaytime]
            particleEleContainerData_BubbleDis.minNumParticles = 5;//range = [minNumParticles,maxNumParticles)
            particleEleContainerData_BubbleDis.maxNumParticles = 7;
            particleEleContainerData_BubbleDis.minLifetime = 0.3f;
            particleEleContainerData_BubbleDis.maxLifetime = 0.5f;
            particleEleContainerData_BubbleDis.minInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_BubbleDis.maxInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_BubbleDis.minInitialSpeed = 50;
            particleEleContainerData_BubbleDis.maxInitialSpeed = 130;
            particleEleContainerData_BubbleDis.minAcceleration = 0;
            particleEleContainerData_BubbleDis.maxAcceleration = 0;
            particleEleContainerData_BubbleDis.minRotationSpeed = -0.785f;
            particleEleContainerData_BubbleDis.maxRotationSpeed = 0.785f;
            particleEleContainerData_BubbleDis.minScale = 0.3f;
            particleEleContainerData_BubbleDis.maxScale = 0.5f;
            particleEleContainerData_BubbleDis.minColor = Color.white;
            particleEleContainerData_BubbleDis.maxColor = Color.white;
            particleEleContainerData_BubbleDis.opactiy = 1;

            ParticleEleContainerDatas.Add("BubbleDis", particleEleContainerData_BubbleDis);

            // "Ice" has an empty fileName, so the container gets no shared sprite and needs a
            // sprites list. It makes 20 to 49 particles at speed 50 to 120 and scale 0.6 to 1.3.
            ParticleEleContainerData particleEleContainerData_Ice = new ParticleEleContainerData();
            particleEleContainerData_Ice.directoryName = "PlayScreen";
            particleEleContainerData_Ice.fileName = string.Empty;
            particleEleContainerData_Ice.delaytime = 0f;//range = [0,delaytime]
            particleEleContainerData_Ice.minNumParticles = 20;//range = [minNumParticles,maxNumParticles)
            particleEleContainerData_Ice.maxNumParticles = 50;
            particleEleContainerData_Ice.minLifetime = 0.3f;
            particleEleContainerData_Ice.maxLifetime = 0.6f;
            particleEleContainerData_Ice.minInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_Ice.maxInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_Ice.minInitialSpeed = 50;
            particleEleContainerData_Ice.maxInitialSpeed = 120;
            particleEleContainerData_Ice.minAcceleration = 0;
            particleEleContainerData_Ice.maxAcceleration = 0;
            particleEleContainerData_Ice.minRotationSpeed = -0.785f;
            particleEleContainerData_Ice.maxRotationSpeed = 0.785f;
            particleEleContainerData_Ice.minScale = 0.6f;
            particleEleContainerData_Ice.maxScale = 1.3f;
            particleEleContainerData_Ice.minColor = Color.white;
            particleEleContainerData_Ice.maxColor = Color.white;
            particleEleContainerData_Ice.opactiy = 1;

            ParticleEleContainerDatas.Add("Ice", particleEleContainerData_Ice);

            // "ScoreStar" makes 30 to 59 particles living 0.5 to 1.6 s, and shares the top speed
            // range of 200 to 800 with "NewRecord". Its directoryName has no effect while fileName
            // is empty, because the container only loads a sprite when fileName has text.
            ParticleEleContainerData particleEleContainerData_ScoreStar = new ParticleEleContainerData();
            particleEleContainerData_ScoreStar.directoryName = "TRoot";
            particleEleContainerData_ScoreStar.fileName = string.Empty;
            particleEleContainerData_ScoreStar.delaytime = 0f;//range = [0,delaytime]
            particleEleContainerData_ScoreStar.minNumParticles = 30;//range = [minNumParticles,maxNumParticles)
            particleEleContainerData_ScoreStar.maxNumParticles = 60;
            particleEleContainerData_ScoreStar.minLifetime = 0.5f;
            particleEleContainerData_ScoreStar.maxLifetime = 1.6f;
            particleEleContainerData_ScoreStar.minInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_ScoreStar.maxInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_ScoreStar.minInitialSpeed = 200;
            particleEleContainerData_ScoreStar.maxInitialSpeed = 800;
            particleEleContainerData_ScoreStar.minAcceleration = 0;
            particleEleContainerData_ScoreStar.maxAcceleration = 0;
            particleEleContainerData_ScoreStar.minRotationSpeed = -0.785f;
            particleEleContainerData_ScoreStar.maxRotationSpeed = 0.785f;
            particleEleContainerData_ScoreStar.minScale = 0.6f;
            particleEleContainerData_ScoreStar.maxScale = 1.2f;
            particleEleContainerData_ScoreStar.minColor = Color.white;
            particleEleContainerData_ScoreStar.maxColor = Color.white;
            particleEleContainerData_ScoreStar.opactiy = 1;

            ParticleEleContainerDatas.Add("ScoreStar", particleEleContainerData_ScoreStar);

            // "PassLevelFireworks" has the same count and lifetime bounds as "Ice", but uses speed
            // 80 to 150 and scale up to 1.2.
            ParticleEleContainerData particleEleContainerData_PassLevelFireworks = new ParticleEleContainerData();
            particleEleContainerData_PassLevelFireworks.directoryName = "TRoot";
            particleEleContainerData_PassLevelFireworks.fileName = string.Empty;
            particleEleContainerData_PassLevelFireworks.delaytime = 0f;//range = [0,delaytime]
            particleEleContainerData_PassLevelFireworks.minNumParticles = 20;//range = [minNumParticles,maxNumParticles)
            particleEleContainerData_PassLevelFireworks.maxNumParticles = 50;
            particleEleContainerData_PassLevelFireworks.minLifetime = 0.3f;
            particleEleContainerData_PassLevelFireworks.maxLifetime = 0.6f;
            particleEleContainerData_PassLevelFireworks.minInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_PassLevelFireworks.maxInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_PassLevelFireworks.minInitialSpeed = 80;
            particleEleContainerData_PassLevelFireworks.maxInitialSpeed = 150;
            particleEleContainerData_PassLevelFireworks.minAcceleration = 0;
            particleEleContainerData_PassLevelFireworks.maxAcceleration = 0;
            particleEleContainerData_PassLevelFireworks.minRotationSpeed = -0.785f;
            particleEleContainerData_PassLevelFireworks.maxRotationSpeed = 0.785f;
            particleEleContainerData_PassLevelFireworks.minScale = 0.6f;
            particleEleContainerData_PassLevelFireworks.maxScale = 1.2f;
            particleEleContainerData_PassLevelFireworks.minColor = Color.white;
            particleEleContainerData_PassLevelFireworks.maxColor = Color.white;
            particleEleContainerData_PassLevelFireworks.opactiy = 1;

            ParticleEleContainerDatas.Add("PassLevelFireworks", particleEleContainerData_PassLevelFireworks);

            // "PassLevel" is the only preset with a delay and makes 60 to 119 particles. Each
            // particle waits 0 to 1 s and lives 0.9 to 1.8 s from spawn. A particle drawn with
            // delay 0.95 and lifetime 0.92 is removed without ever showing.
            ParticleEleContainerData particleEleContainerData_PassLevel = new ParticleEleContainerData();
            particleEleContainerData_PassLevel.directoryName = "TRoot";
            particleEleContainerData_PassLevel.fileName = string.Empty;
            particleEleContainerData_PassLevel.delaytime = 1f;//range = [0,delaytime]
            particleEleContainerData_PassLevel.minNumParticles = 60;//range = [minNumParticles,maxNumParticles)
            particleEleContainerData_PassLevel.maxNumParticles = 120;
            particleEleContainerData_PassLevel.minLifetime = 0.9f;
            particleEleContainerData_PassLevel.maxLifetime = 1.8f;
            particleEleContainerData_PassLevel.minInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_PassLevel.maxInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_PassLevel.minInitialSpeed = 200;
            particleEleContainerData_PassLevel.maxInitialSpeed = 600;
            particleEleContainerData_PassLevel.minAcceleration = 0;
            particleEleContainerData_PassLevel.maxAcceleration = 0;
            particleEleContainerData_PassLevel.minRotationSpeed = -0.785f;
            particleEleContainerData_PassLevel.maxRotationSpeed = 0.785f;
            particleEleContainerData_PassLevel.minScale = 0.6f;
            particleEleContainerData_PassLevel.maxScale = 1.2f;
            particleEleContainerData_PassLevel.minColor = Color.white;
            particleEleContainerData_PassLevel.maxColor = Color.white;
            particleEleContainerData_PassLevel.opactiy = 1;

            ParticleEleContainerDatas.Add("PassLevel", particleEleContainerData_PassLevel);

            // "NewRecord" shares the count and speed bounds of "ScoreStar", but lives 0.1 to 1 s
            // and scales up to 1.3.
            ParticleEleContainerData particleEleContainerData_NewRecord = new ParticleEleContainerData();
            particleEleContainerData_NewRecord.directoryName = "TRoot";
            particleEleContainerData_NewRecord.fileName = string.Empty;
            particleEleContainerData_NewRecord.delaytime = 0f;//range = [0,delaytime]
            particleEleContainerData_NewRecord.minNumParticles = 30;//range = [minNumParticles,maxNumParticles)
            particleEleContainerData_NewRecord.maxNumParticles = 60;
            particleEleContainerData_NewRecord.minLifetime = 0.1f;
            particleEleContainerData_NewRecord.maxLifetime = 1f;
            particleEleContainerData_NewRecord.minInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_NewRecord.maxInitialPosition = new Vector3(0, 0, 0);
            particleEleContainerData_NewRecord.minInitialSpeed = 200;
            particleEleContainerData_NewRecord.maxInitialSpeed = 800;
            particleEleContainerData_NewRecord.minAcceleration = 0;
            particleEleContainerData_NewRecord.maxAcceleration = 0;
            particleEleContainerData_NewRecord.minRotationSpeed = -0.785f;
            particleEleContainerData_NewRecord.maxRotationSpeed = 0.785f;
            particleEleContainerData_NewRecord.minScale = 0.6f;
            particleEleContainerData_NewRecord.maxScale = 1.3f;
            particleEleContainerData_NewRecord.minColor = Color.white;
            particleEleContainerData_NewRecord.maxColor = Color.white;
            particleEleContainerData_NewRecord.opactiy = 1;

            // A new preset needs its own instance and a key not already added in this method;
            // otherwise Dictionary.Add throws ArgumentException.
            ParticleEleContainerDatas.Add("NewRecord", particleEleContainerData_NewRecord);
        }
    }
}
