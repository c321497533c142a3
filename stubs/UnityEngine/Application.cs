// Stand-in for UnityEngine.Application, Screen, SystemInfo, Debug, Random and LayerMask: a 480x800 Android-like device.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        OSXWebPlayer,
        WindowsWebPlayer,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        static string _persistentDataPath;

        public static int targetFrameRate { get; set; }

        public static RuntimePlatform platform
        {
            // Always Android here, whatever the host, unlike Unity, which reports the platform
            // actually running.
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static NetworkReachability internetReachability
        {
            // Always NotReachable, unlike Unity, which reports the device's current connection.
            get { return NetworkReachability.NotReachable; }
        }

        // A folder in the user's home; BUBBLE_DATA_PATH points it elsewhere (the tests use a temporary folder).
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("BUBBLE_DATA_PATH");
                    if (string.IsNullOrEmpty(path))
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "BubbleShooter");
                    Directory.CreateDirectory(path);
                    _persistentDataPath = path;
                }
                return _persistentDataPath;
            }
        }

        /// <summary>
        /// Only logs the URL; Unity would open it in the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.Log("open-url " + url);
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 480; }
        }

        public static int height
        {
            get { return 800; }
        }

        public static float dpi
        {
            get { return 160f; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Stand-in device"; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine("error: " + message);
        }
    }

    public static class Random
    {
        static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : _random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so this never returns max, unlike Unity's float Range,
            // where max is inclusive; Range(0f, 10f) gives values in [0, 10).
            return min + (float)_random.NextDouble() * (max - min);
        }
    }

    public struct LayerMask
    {
        internal int value;

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        // Unity's built-in "UI" layer is 5; the game's own layers follow the first free user layer (8).
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "UI": return 5;
                case "POP": return 8;
                case "BUSY": return 9;
                case "Default": return 0;
            }
            return -1;
        }
    }
}
