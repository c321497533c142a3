// The stand-in engine's frame loop (what the Unity player does): Start and Update for each behaviour, coroutines, tweens, end-of-frame Destroy.
// The host (play/ or a test) feeds Input, then calls Step for each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();

        // Runs after Update and the coroutines each frame, with the scaled and the unscaled delta time (DOTween, UICamera).
        internal static event Action<float, float> LateTick;

        // Where the engine prints what it does: sounds, opened URLs, log lines.
        public static Action<string> Printer = Console.WriteLine;

        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        public static void Step(float seconds)
        {
            Time.BeginFrame(seconds);
            Input.BeginFrame();
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            // As in Unity, a behaviour enabled during this frame's Updates gets its first Update in the next frame.
            foreach (var behaviour in behaviours.Where(b => b.started && Running(b)).ToArray())
            {
                if (behaviour.started && Running(behaviour))
                    behaviour.Send("Update");
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine) || !coroutine.owner.gameObject.activeInHierarchy)
                    continue;
                try
                {
                    coroutine.Advance();
                }
                catch (Exception e)
                {
                    coroutine.finished = true;
                    Report(e);
                }
                if (coroutine.finished)
                    coroutines.Remove(coroutine);
            }
            if (LateTick != null)
                LateTick(Time.deltaTime, seconds);
            for (int i = 0; i < destroyQueue.Count; i++)
                destroyQueue[i] = new KeyValuePair<Object, float>(destroyQueue[i].Key, destroyQueue[i].Value - Time.deltaTime);
            foreach (var pending in destroyQueue.ToArray())
            {
                if (pending.Value > 0)
                    continue;
                destroyQueue.Remove(pending);
                if (!pending.Key.destroyed)
                    pending.Key.DestroyNow();
            }
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabledField && behaviour.gameObject.activeInHierarchy;
        }

        // Queues a mouse press, move or release at screen pixels for the next frame, one event a frame.
        public static void Press(float x, float y)
        {
            Input.Queue(0, x, y);
        }

        public static void Drag(float x, float y)
        {
            Input.Queue(1, x, y);
        }

        public static void Release(float x, float y)
        {
            Input.Queue(2, x, y);
        }

        public static void KeyDown(KeyCode key)
        {
            Input.pendingKeys.Add(key);
        }

        // The application goes to the background (true) or comes back (false): OnApplicationPause.
        public static void Pause(bool paused)
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy)
                    behaviour.Send("OnApplicationPause", paused);
            }
        }

        internal static void Quit()
        {
            if (QuitRequested)
                return;
            QuitRequested = true;
            foreach (var behaviour in behaviours.ToArray())
                behaviour.Send("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, delay));
        }

        internal static void Log(string line)
        {
            Printer(line);
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("error: " + e);
        }
    }

    public static class Time
    {
        static float _timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }

        internal static void BeginFrame(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * _timeScale;
            realtimeSinceStartup += seconds;
        }
    }

    public enum KeyCode
    {
        E,
        Escape,
        Q,
        R,
        T,
        W,
        Y
    }

    public static class Input
    {
        static readonly Queue<KeyValuePair<int, Vector3>> pendingMouse = new Queue<KeyValuePair<int, Vector3>>();
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool held, down, up;
        static Vector3 mouse;

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        internal static void Queue(int kind, float x, float y)
        {
            pendingMouse.Enqueue(new KeyValuePair<int, Vector3>(kind, new Vector3(x, y, 0)));
        }

        internal static void BeginFrame()
        {
            down = up = false;
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            if (pendingMouse.Count == 0)
                return;
            var e = pendingMouse.Dequeue();
            mouse = e.Value;
            if (e.Key == 0)
                down = held = true;
            else if (e.Key == 2)
            {
                up = true;
                held = false;
            }
        }
    }
}
