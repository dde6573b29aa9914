// Stand-in for the Unity engine (UnityEngine): plain values, time, input, application, logging and
// resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NAudio.Wave;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 back => new Vector3(0, 0, -1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator *(float f, Vector3 v) => v * f;

        /// <summary>
        /// Does not clamp t, unlike Unity's Vector3.Lerp, which clamps it to 0..1. Here t = 2 from
        /// (0,0,0) to (1,0,0) gives (2,0,0).
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Never returns max, because NextDouble stays below 1. Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }

        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            time += deltaTime;
            AudioSettings.dspTime += seconds;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = time = 0;
            AudioSettings.dspTime = 0;
        }
    }

    public enum KeyCode
    {
        A, D, P, R, S, T, W, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// Keys and touches that the host queues go down on the next frame, and are down for that frame only.
    /// </summary>
    public static class Input
    {
        private static List<KeyCode> queuedKeys = new List<KeyCode>(), keysDown = new List<KeyCode>();
        private static List<Touch> queuedTouches = new List<Touch>();

        public static Touch[] touches { get; private set; } = new Touch[0];
        public static bool anyKeyDown => keysDown.Count > 0 || touches.Length > 0;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void QueueKey(KeyCode key) => queuedKeys.Add(key);

        public static void QueueTouch(Vector2 position) => queuedTouches.Add(new Touch { phase = TouchPhase.Began, position = position });

        internal static void NextFrame()
        {
            keysDown = queuedKeys;
            queuedKeys = new List<KeyCode>();
            touches = queuedTouches.ToArray();
            queuedTouches.Clear();
        }

        internal static void Clear()
        {
            queuedKeys.Clear();
            queuedTouches.Clear();
            NextFrame();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size of 1080 by 1920, unlike Unity, which reports the real screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public enum SystemLanguage
    {
        Chinese, English, French, ChineseSimplified, ChineseTraditional
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// A folder under the user's application data folder, made on first use.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "unity3d", "64");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Gives only Chinese or English, chosen from the current UI culture. Unity also reports
        /// other languages such as French.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;

        // There is no browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        // The host plays the scenes as the editor does, which counts as a development build.
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/ beside the running program, whatever the file's extension; null when
        /// there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;

            Object asset;
            if (typeof(T) == typeof(TextAsset))
                asset = new TextAsset { text = File.ReadAllText(file) };
            else if (typeof(T) == typeof(AudioClip))
                asset = AudioClip.FromWave(new WaveFileReader(file));
            else
                asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileName(path);
            return (T)asset;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    public class AndroidJavaObject
    {
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
    }
}
