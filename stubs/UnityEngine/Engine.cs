// Stand-in for Unity's time, input, application, screen, settings, audio, animation and asset
// types (not Unity): plain behaviour, set and read by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixed;
        internal static float frameDelta = 1f / 60f;
        public static float timeScale = 1f;
        public static float time;
        public static float unscaledDeltaTime => 1f / 60f;
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// deltaTime here ignores timeScale and gives a fixed 1/60 outside fixed steps, unlike
        /// Unity, where it is the measured frame time scaled by timeScale.
        /// </summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
    }

    public enum KeyCode
    {
        A, B, C, D, E, G, Q, R, S, V, W, X, Z, Space, Escape, LeftShift, Mouse0, Mouse1
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        public static float scroll;
        public static Vector2 mouseDelta;
        public static bool simulateMouseWithTouches;

        /// <summary>Host side: sets whether a key is held for the coming frames.</summary>
        public static void SetKey(KeyCode k, bool down) { if (down) now.Add(k); else now.Remove(k); }
        public static void Reset() { now.Clear(); before.Clear(); scroll = 0; mouseDelta = Vector2.zero; }
        internal static void EndFrame()
        {
            before.Clear(); before.UnionWith(now);
            scroll = 0; mouseDelta = Vector2.zero;
        }

        public static bool GetKey(KeyCode k) => now.Contains(k);
        public static bool GetKeyDown(KeyCode k) => now.Contains(k) && !before.Contains(k);
        public static bool GetKeyUp(KeyCode k) => !now.Contains(k) && before.Contains(k);
        /// <summary>
        /// Only "Mouse ScrollWheel" gives a value in this stub and any other name gives 0, unlike
        /// Unity, which reads the axes set up in the input settings and throws for an undefined
        /// name.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : 0;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static string persistentDataPath = Path.GetTempPath();
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLoad(name); return new AsyncOperation(); }
        public static void Quit() => Engine.quit = true;
    }

    public class AsyncOperation : YieldInstruction { }

    public static class Debug
    {
        public static void LogError(object message, Object context = null) => Engine.log.Add("Error: " + message);
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        public static Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };
        // Kept in the prefs, as the player keeps the chosen resolution and quality for the next start.
        public static int width => PlayerPrefs.HasKey("Screen Width") ? int.Parse(PlayerPrefs.GetString("Screen Width")) : 1920;
        public static int height => PlayerPrefs.HasKey("Screen Height") ? int.Parse(PlayerPrefs.GetString("Screen Height")) : 1080;
        /// <summary>
        /// Only stores the size in the prefs, which width and height then report, and ignores the
        /// full-screen flag, unlike Unity, which changes the actual window.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { PlayerPrefs.SetString("Screen Width", w.ToString()); PlayerPrefs.SetString("Screen Height", h.ToString()); }
    }

    public static class QualitySettings
    {
        public static string[] names = { "Low", "Medium", "High", "Ultra" };
        public static int GetQualityLevel() => PlayerPrefs.HasKey("Quality Level") ? int.Parse(PlayerPrefs.GetString("Quality Level")) : 2;
        /// <summary>
        /// Only stores the level in the prefs and ignores applyExpensiveChanges, unlike Unity,
        /// which switches the quality settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => PlayerPrefs.SetString("Quality Level", index.ToString());
    }

    /// <summary>Preferences kept as name=value lines in a file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
            : new Dictionary<string, string>();
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static string GetString(string key) => Read().TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value)
        {
            var all = Read();
            all[key] = value;
            File.WriteAllLines(FilePath, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>Blank named placeholder for a sound asset.</summary>
    public class AudioClip : Object { public AudioClip(string name = "clip") { this.name = name; } }
    public class Sprite : Object { public Sprite(string name = "sprite") { this.name = name; } }
    public class Texture2D : Object { }

    public class Material : Object
    {
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Material(string name = "material") { this.name = name; }
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0;
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }

    /// <summary>Records each sound it plays, for the host to print; a 3D one (spatialBlend above 0) only within maxDistance of the main camera.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public float spatialBlend, maxDistance = 500f;
        void Record(AudioClip c)
        {
            var ear = spatialBlend == 0 ? null : GameObject.FindGameObjectWithTag("MainCamera");
            if (ear == null || Vector3.Distance(ear.transform.position, transform.position) <= maxDistance)
                Engine.sounds.Add(name + ": " + (c == null ? "(none)" : c.name));
        }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) => Record(c);
        public void Play() { isPlaying = true; Record(clip); }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class ParticleSystem : Component { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>
    /// Keeps parameters. In place of the animation clips, the scene gives a table of events: setting
    /// a bool true, a trigger, or a float to a value ("name=value") that the table names sends its
    /// methods to the object at the animator's next update.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, string[]> events = new Dictionary<string, string[]>();
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<string> pending = new List<string>();
        public string state = "";

        void Queue(string key) { if (events.TryGetValue(key, out var m)) pending.AddRange(m); }
        public void SetBool(string p, bool v)
        {
            parameters[p] = v;
            if (v) { state = p.StartsWith("is") ? p.Substring(2) : p; Queue(p); }
        }
        public bool GetBool(string p) => parameters.TryGetValue(p, out var v) && v is bool b && b;
        public void SetTrigger(string p) { parameters[p] = true; state = p; Queue(p); }
        public void SetFloat(string p, float v) { parameters[p] = v; Queue(p + "=" + v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public void Rebind() { parameters.Clear(); pending.Clear(); state = ""; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };

        internal void Tick()
        {
            var now = pending.ToList();
            pending.Clear();
            foreach (var m in now) if (!destroyed && gameObject.activeInHierarchy) gameObject.SendMessage(m);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at its speed while not stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public bool isStopped;
        bool hasDestination;
        /// <summary>
        /// Always returns true and walks in a straight line with no navigation mesh, unlike Unity,
        /// which plans a path and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        internal void Tick()
        {
            if (isStopped || !hasDestination) return;
            Vector3 to = destination - transform.position;
            to.y = 0;
            if (to.magnitude < 1e-4f) return;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(destination.x, transform.position.y, destination.z), speed * Time.deltaTime);
            transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
