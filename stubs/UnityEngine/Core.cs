// Stand-in for the engine's services: attributes, Time, Debug (to standard output), Application
// (paths from the settings UNITY_DATA_PATH, UNITY_STREAMING_ASSETS_PATH and
// UNITY_PERSISTENT_DATA_PATH; Quit with wantsToQuit), Screen, Display (UNITY_DISPLAYS of them),
// Cursor, PlayerPrefs (kept in a file under persistentDataPath) and JsonUtility (Unity's field rules
// over Newtonsoft.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    // Methods marked with it run when Engine.Start is called.
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime and unscaledDeltaTime both return Engine.FrameTime in this stub, unlike Unity,
        /// where only deltaTime is multiplied by timeScale.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        /// <summary>
        /// realtimeSinceStartup equals time in this stub, unlike Unity, where it is wall-clock time
        /// since startup and does not follow timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get { return Engine.FrameCount; } }
        public static float timeScale { get; set; } = 1f;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stack trace handed to logMessageReceived is the exception text for LogException
            // and empty for every other call.
            Application.RaiseLog(text, type == LogType.Exception ? message.ToString() : "", type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, OSXEditor = 0, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        static string Setting(string name, string fallback) { return Environment.GetEnvironmentVariable(name) is string s && s != "" ? s : fallback; }
        public static string dataPath { get { return Setting("UNITY_DATA_PATH", AppContext.BaseDirectory.TrimEnd('/', '\\')); } }
        public static string streamingAssetsPath { get { return Setting("UNITY_STREAMING_ASSETS_PATH", Path.Combine(AppContext.BaseDirectory, "StreamingAssets")); } }
        public static string persistentDataPath
        {
            get
            {
                string path = Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName, productName));
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// companyName and productName are fixed here, unlike Unity, which takes them from the
        /// player settings. They also form the default persistentDataPath.
        /// </summary>
        public static string companyName { get { return "DefaultCompany"; } }
        public static string productName { get { return "Program"; } }
        public static string version { get { return Setting("UNITY_APP_VERSION", "1.0"); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// The platform is always LinuxPlayer in this stub, whatever system the program runs on,
        /// unlike Unity, which reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }

        public static event Func<bool> wantsToQuit;
        public static event Action quitting;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, string trace, LogType type) { logMessageReceived?.Invoke(text, trace, type); }

        // Asks wantsToQuit; when none refuses, raises quitting (the host ends its loop on it).
        public static void Quit()
        {
            if (wantsToQuit != null && wantsToQuit.GetInvocationList().Cast<Func<bool>>().Any(f => !f())) return;
            quitting?.Invoke();
        }

        // No browser here: the address is written to the log.
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public class Display
    {
        static Display[] s_Displays;
        public static Display[] displays
        {
            get
            {
                int n = int.TryParse(Environment.GetEnvironmentVariable("UNITY_DISPLAYS"), out int c) && c > 0 ? c : 1;
                if (s_Displays == null || s_Displays.Length != n) s_Displays = Enumerable.Range(0, n).Select(i => new Display { active = i == 0 }).ToArray();
                return s_Displays;
            }
        }
        public static Display main { get { return displays[0]; } }
        public bool active { get; private set; }
        public int systemWidth { get; private set; } = 1920;
        public int systemHeight { get; private set; } = 1080;
        public int renderingWidth { get { return systemWidth; } }
        public int renderingHeight { get { return systemHeight; } }
        public void Activate() { active = true; Debug.Log("Display " + (Array.IndexOf(displays, this) + 1) + " activated"); }
        public void SetParams(int width, int height, int x, int y) { systemWidth = width; systemHeight = height; }
    }

    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static Texture2D current { get; private set; }
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
    }

    public static class PlayerPrefs
    {
        static string s_File;
        static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != s_File)
                {
                    s_File = file;
                    s_Values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
                }
                return s_Values;
            }
        }
        /// <summary>
        /// Every Set call writes the whole file at once in this stub, unlike Unity, which keeps
        /// changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        /// <summary>
        /// s_File is null until Values has been read once; in that case the path is built again
        /// here, and Values then loads the file before it is written back.
        /// </summary>
        public static void Save() { File.WriteAllText(s_File ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(Values)); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        /// <summary>
        /// Json.NET reads whole numbers back as long and decimals as double. This is why the type
        /// checks here accept long and double as well as int and float.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class JsonUtility
    {
        // Unity's rules: public fields and [SerializeField] fields, no properties.
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                return fields;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                Type t = p.PropertyType;
                if (t == typeof(string) || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) p.ValueProvider = new Empty(p.ValueProvider, t);
                return p;
            }
        }
        // Unity writes a null string, array or list as an empty one.
        class Empty : IValueProvider
        {
            readonly IValueProvider m_Inner;
            readonly Type m_Type;
            public Empty(IValueProvider inner, Type type) { m_Inner = inner; m_Type = type; }
            public object GetValue(object target)
            {
                return m_Inner.GetValue(target) ?? (m_Type == typeof(string) ? "" : m_Type.IsArray ? Array.CreateInstance(m_Type.GetElementType(), 0) : Activator.CreateInstance(m_Type));
            }
            public void SetValue(object target, object value) { m_Inner.SetValue(target, value); }
        }
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (json.TrimStart().StartsWith("[")) throw new ArgumentException("JSON must represent an object type.");
            return JsonConvert.DeserializeObject(json, type, s_Settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings); }
    }
}
