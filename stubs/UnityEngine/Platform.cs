// Stand-in for the Unity engine: application, screen, time, logging, saved prefs, resources,
// renderers, sound, and the Android side behind AndroidJavaObject. No rendering, physics or sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string dataPath, streamingAssetsPath, persistentDataPath;
        public static int targetFrameRate;
    }

    public static class Screen { public static int width = 720, height = 1280; }

    public static class Input { public static bool multiTouchEnabled = true; }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public static class Physics { public static Vector3 gravity; }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        static DateTime last = DateTime.Now;
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        /// <summary>Real time since the last frame, at most a third of a second as Unity caps it.</summary>
        internal static void Tick()
        {
            var now = DateTime.Now;
            deltaTime = Math.Min((float)(now - last).TotalSeconds, 1 / 3f) * timeScale;
            last = now;
            time += deltaTime;
        }
    }

    /// <summary>Kept in a file under persistentDataPath, so values last between runs.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.json");
                if (f != file)
                {
                    file = f;
                    values = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>The file under dataPath/Resources with any extension, as text; null when missing.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public class AudioSource : Component { public bool mute; }

    public class Renderer : Component { public Material[] materials = new Material[0]; }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class ParticleSystem : Component { }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> engine = new Dictionary<string, Shader>();

        /// <summary>A shader object of the given name, as a bundle brings its own copy.</summary>
        public Shader(string name) { this.name = name; }

        /// <summary>The engine's one shader of that name.</summary>
        public static Shader Find(string name) => engine.TryGetValue(name, out var s) ? s : engine[name] = new Shader(name);
    }

    /// <summary>
    /// Stands in for the app's Java side (ad, billing and stats SDKs): each call is logged and kept in
    /// Calls; a call that wants an answer gets Answers[method] ({0}.. filled from the arguments),
    /// default when none. It never reports a payment.
    /// </summary>
    public class AndroidJavaObject
    {
        public static readonly List<string> Calls = new List<string>();
        public static readonly Dictionary<string, string> Answers = new Dictionary<string, string>();

        public void Call(string methodName, params object[] args) => Record(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answers.TryGetValue(methodName, out var a) ? (T)Convert.ChangeType(string.Format(a, args), typeof(T)) : default;
        }

        static void Record(string methodName, object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Debug.Log("Android: " + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        /// <summary>currentActivity of com.unity3d.player.UnityPlayer: the app's Java side.</summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
