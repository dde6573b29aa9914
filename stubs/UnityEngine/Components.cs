// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use, audio with a
// clock but no sound device, and file downloads.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave;

namespace UnityEngine
{
    /// <summary>
    /// Plays no clips: the host gives it the events its clips would hold. Setting a trigger sends
    /// that trigger's messages to the object's scripts after their delay; events with no trigger are
    /// sent once after the object starts.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly List<(string trigger, float delay, string method)> events = new List<(string, float, string)>();
        private readonly List<(float left, string method)> pending = new List<(float, string)>();
        private bool hasStarted;

        public void AddEvent(string trigger, float delay, string method) => events.Add((trigger, delay, method));

        public void SetTrigger(string name) => pending.AddRange(events.Where(e => e.trigger == name).Select(e => (e.delay, e.method)));

        /// <summary>
        /// The value is stored but drives no events in this stub, whereas in Unity integer
        /// parameters can change which animation state plays.
        /// </summary>
        public void SetInteger(string name, int value) => integers[name] = value;

        internal void Tick(float deltaTime)
        {
            if (!enabled)
                return;
            if (!hasStarted)
            {
                hasStarted = true;
                SetTrigger(null);
            }

            for (int i = 0; i < pending.Count; i++)
                pending[i] = (pending[i].left - deltaTime * speed, pending[i].method);
            foreach (var due in pending.Where(p => p.left <= 0).ToList())
            {
                pending.Remove(due);
                gameObject.SendMessage(due.method);
            }
        }
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public float length => samples / (float)frequency;
        private float[] data;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool SetData(float[] data, int offsetSamples)
        {
            System.Array.Copy(data, 0, this.data, offsetSamples * channels, System.Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            System.Array.Copy(this.data, offsetSamples * channels, data, 0, System.Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        internal static AudioClip FromWave(WaveStream wave)
        {
            using (wave)
                return Create("", (int)(wave.Length / wave.WaveFormat.BlockAlign), wave.WaveFormat.Channels, wave.WaveFormat.SampleRate, false);
        }
    }

    /// <summary>
    /// Sends no sound anywhere; its time runs with unscaled time and pitch while playing, wraps
    /// when looping and stops at the clip's end.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }
        private double startAt;

        public void Play()
        {
            // Playing again restarts the clip.
            if (isPlaying)
                time = 0;
            startAt = 0;
            isPlaying = clip != null;
        }

        public void PlayScheduled(double dspTime)
        {
            Play();
            startAt = dspTime;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        /// <summary>
        /// Plays nothing in this stub and leaves isPlaying and time unchanged. Unity plays the clip
        /// once over the source's own clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }

        internal void Tick(float seconds)
        {
            if (!isPlaying || AudioSettings.dspTime < startAt)
                return;
            time += seconds * pitch;
            if (time >= clip.length)
            {
                if (loop)
                    time %= clip.length;
                else
                    Stop();
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class AudioSettings
    {
        public static double dspTime { get; internal set; }
    }

    /// <summary>
    /// Reads file:/// addresses from disk.
    /// </summary>
    public class WWW
    {
        public byte[] bytes { get; }
        /// <summary>
        /// Always done here, since the constructor reads the file at once. In Unity, a download
        /// completes over later frames.
        /// </summary>
        public bool isDone => true;
        public float progress => 1;

        public WWW(string url)
        {
            string path = url.Substring("file:///".Length);
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        public AudioClip GetAudioClipCompressed(bool threeD) => AudioClip.FromWave(new WaveFileReader(new MemoryStream(bytes)));
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 1;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// Always maps as an orthographic camera with no rotation and ignores position.z. Unity
        /// also handles perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                center.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// A box of the given size around its object.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool OverlapPoint(Vector2 point) =>
            Mathf.Abs(point.x - transform.position.x) <= size.x / 2 && Mathf.Abs(point.y - transform.position.y) <= size.y / 2;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
            Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.OverlapPoint(point));
    }

    /// <summary>
    /// There are no project settings here: a layer name gets its number when it is first named.
    /// </summary>
    public static class LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
                layers.Add(layerName);
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }
}
