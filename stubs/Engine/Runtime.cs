// Stand-in for the game engine's held values (renderers, audio, animator, camera), its logging,
// settings, application, JSON, scenes and attributes. Nothing draws or sounds: each object holds
// the values set on it so that the host can read them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Texture : Object { }
    public class RenderTexture : Texture { public int width, height, depth; public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; } }
    public class Sprite : Object { }
    public class Font : Object { }
    /// <summary>
    /// Unlike Unity, which gives null for a shader it cannot find, this always returns a new shader
    /// carrying the name.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
        /// <summary>
        /// Unlike Unity, only "_Color" is stored; any other property name is ignored.
        /// </summary>
        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        Material materialValue;
        public bool enabled = true;
        public Material material { get => materialValue ??= new Material(Shader.Find("Standard")); set => materialValue = value; }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 p) => positions[index] = p;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting = true;
        public int clearCount;
        public void Clear() => clearCount++;
    }

    public class ParticleSystem : Component
    {
        public int emitted;
        public bool isPlaying;
        public void Emit(int count) => emitted += count;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        /// <summary>
        /// Unity's Camera.main gives only an enabled camera tagged MainCamera, or null; this falls
        /// back to any camera, tagged or not, and does not check whether it is enabled.
        /// </summary>
        public static Camera main =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().OrderBy(c => c.tag == "MainCamera" ? 0 : 1).FirstOrDefault(c => !c.destroyed);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend, reverbZoneMix = 1, minDistance = 1, maxDistance = 500;
        public bool loop;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener { public static float volume = 1; }
    public static class Screen { public static bool fullScreen = true; }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
        /// <summary>
        /// Unlike Unity, where this path is read-only, the host can set it here, and setting it
        /// makes PlayerPrefs drop its cache and reread from the new folder.
        /// </summary>
        public static string persistentDataPath { get => dataPath; set { dataPath = value; PlayerPrefs.Reload(); } }
        /// <summary>The build file's version.</summary>
        public static string version => typeof(Application).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion.Split('+')[0];
        public static bool isPlaying => true;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace passed on is always empty, unlike Unity, which supplies one.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        public static void Quit()
        {
            Host.BroadcastQuit();
            Host.QuitRequested = true;
        }
    }

    /// <summary>Ints kept in a file under persistentDataPath, so that they outlive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
        static Dictionary<string, int> Values => values ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
        internal static void Reload() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Unlike Unity, which writes prefs on Save or at quit, each SetInt writes the whole file
        /// at once; only ints are kept.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>Public and [SerializeField] fields, over System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            var keep = info.Properties.Where(p => p.AttributeProvider is FieldInfo f && !typeof(Object).IsAssignableFrom(f.FieldType)).ToList();
            info.Properties.Clear();
            foreach (var p in keep) info.Properties.Add(p);
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => f.IsDefined(typeof(SerializeField))))
                {
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        /// <summary>
        /// The prettyPrint argument is ignored, so the output is always compact, unlike Unity.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => ToJson(obj);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal SceneManagement.LoadSceneMode mode;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public readonly Type type; public RequireComponent(Type type) { this.type = type; } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene { public string name; public int buildIndex; }

    /// <summary>No scene is a file: loading drops the scene's objects and raises sceneLoaded, where the host builds the new one.</summary>
    public static class SceneManager
    {
        /// <summary>The scenes of the build, by index; settable by the host.</summary>
        public static readonly List<string> scenesInBuild = new List<string>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int index) => LoadScene(scenesInBuild[index]);
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var scene = new Scene { name = name, buildIndex = scenesInBuild.IndexOf(name) };
            // Unlike Unity, which finishes a load later in the frame, a Single load here destroys
            // the old root objects and raises sceneLoaded before returning.
            if (mode == LoadSceneMode.Single)
            {
                Host.DestroyNow(Host.objects.Where(o => o.transform.parent == null && !o.keptOnLoad && !o.destroyed).ToList());
                active = scene;
            }
            sceneLoaded?.Invoke(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(scenesInBuild[index]);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { sceneName = name, mode = mode };
            loading.Add(op);
            return op;
        }

        /// <summary>Progress rises each frame; it stops at 0.9 until activation is allowed, then the scene loads.</summary>
        internal static void StepAsync()
        {
            foreach (var op in loading.ToList())
            {
                // Loading takes a fixed number of steps rather than real time: progress goes 0.3,
                // 0.6, 0.9, and the scene loads on the next step that finds activation allowed.
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
                if (!op.allowSceneActivation) continue;
                loading.Remove(op);
                LoadScene(op.sceneName, op.mode);
                op.progress = 1;
                op.isDone = true;
            }
        }

        internal static void Reset() { loading.Clear(); active = new Scene { name = "", buildIndex = -1 }; }
    }
}
