// Stand-in for Unity's services: Application, Debug, Time, Input, Screen, PlayerPrefs, Resources, assets, GUI, Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestScene(index);
        public static void ExternalEval(string script) => Engine.Did("ExternalEval " + script);
        public static void OpenURL(string url) => Engine.Did("OpenURL " + url);
        /// <summary>
        /// Quit only logs the call and does not end the process, unlike Unity, which shuts the
        /// player down.
        /// </summary>
        public static void Quit() => Engine.Did("Application.Quit");
        /// <summary>
        /// Reachability is read from the "network" setting rather than from the device. Only the
        /// value "none" reports NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability => Engine.Settings.TryGetValue("network", out var n) && n == "none" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static string absoluteURL => "";
        public static string identifier => "com.rummy.client";
        public static string persistentDataPath
        {
            get
            {
                var dir = Engine.Settings.TryGetValue("data", out var d) && !string.IsNullOrEmpty(d) ? d : Path.Combine(Path.GetTempPath(), "rummy-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string streamingAssetsPath => Path.Combine(persistentDataPath, "StreamingAssets");
    }

    public interface ILogger { bool logEnabled { get; set; } }
    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static ILogger unityLogger { get; } = new Logger();
        static void Write(string kind, object message) { if (unityLogger.logEnabled) Console.WriteLine(kind + message); }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[warning] ", message);
        public static void LogError(object message) => Write("[error] ", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// In this stub, realtimeSinceStartup is advanced by each tick's dt, not by the wall clock
        /// as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
        internal static void Advance(float dt)
        {
            frameCount++;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        /// <summary>
        /// GetKeyDown gives the same answer as GetKey here. Both are true only during the one frame
        /// after PressKey. In Unity, GetKey stays true while the key is held and GetKeyDown is true
        /// only on the frame it goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        public static LocationService location { get; } = new LocationService();
    }

    public struct LocationInfo { public float latitude, longitude; }
    public class LocationService
    {
        bool started;
        static bool Has(string k, out float v) { v = 0; return Engine.Settings.TryGetValue(k, out var s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v); }
        bool Known => Has("latitude", out _) && Has("longitude", out _);
        public bool isEnabledByUser => Known;
        public LocationServiceStatus status => !started ? LocationServiceStatus.Stopped : Known ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
        public void Start() => started = true;
        public void Stop() => started = false;
        public LocationInfo lastData
        {
            get { Has("latitude", out var la); Has("longitude", out var lo); return new LocationInfo { latitude = la, longitude = lo }; }
        }
    }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// Width and height are fixed at 1080 by 1920, unlike Unity, which reports the real screen
        /// or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo { public static string deviceUniqueIdentifier => "device-" + Environment.MachineName.ToLowerInvariant(); }
    public static class Handheld { public static void Vibrate() => Engine.Did("Handheld.Vibrate"); }
    public static class Cursor { public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { } }
    public static class Random { static readonly System.Random r = new System.Random(); public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : r.Next(minInclusive, maxExclusive); }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string file => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, string> Data => data ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        internal static void Reload() => data = null;
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Data));
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// SetString writes the whole file on every call. Unity keeps the change in memory until
        /// Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            // This Load never looks for an asset. It returns a new object named after the path for
            // any concrete non-component Object type, where Unity returns null if nothing is at
            // that path.
            if (!typeof(Object).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract || typeof(Component).IsAssignableFrom(systemTypeInstance)) return null;
            var o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = path;
            return o;
        }
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }

    public class Texture : Object
    {
        internal int w = 4, h = 4;
        public int width => w;
        public int height => h;
    }
    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { w = width; h = height; }
    }
    public static class ImageConversion
    {
        /// <summary>
        /// LoadImage decodes nothing and leaves the texture size unchanged. It only reports true
        /// for non-empty data. Unity decodes PNG or JPG and resizes the texture.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data) => data != null && data.Length > 0;
    }
    public class Sprite : Object
    {
        internal Sprite() { }
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    /// <summary>
    /// Play has an empty body, so no sound is played.
    /// </summary>
    public class AudioSource : Behaviour { public void Play() { } }
    public class Animator : Behaviour { }
    public class Canvas : Behaviour { }

    public class GUIContent { public GUIContent() { } }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); public TextAnchor alignment; public bool wordWrap; }
    public class GUI
    {
        public static Color backgroundColor { get; set; } = Color.white;
        public static void Box(Rect position, GUIContent content) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
    public class Event { public Vector2 mousePosition; public static Event current { get; set; } = new Event(); }

    public class TextEditor
    {
        static string clipboard = "";
        public string text = "";
        public void SelectAll() { }
        /// <summary>
        /// Copy and Paste share a static field rather than the system clipboard that Unity's
        /// TextEditor uses.
        /// </summary>
        public bool Copy() { clipboard = text; return true; }
        public bool Paste() { text = clipboard; return true; }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly object[] args;
        internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }
        public void Dispose() { }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject("android.app.Activity");
            return default;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object r = null;
            switch (methodName)
            {
                case "getIntent": r = new AndroidJavaObject("android.content.Intent"); break;
                case "getStringExtra":
                    var key = args[0]?.ToString();
                    r = extras.TryGetValue(key, out var x) ? x : Engine.Settings.TryGetValue("intent." + key, out var v) ? v : null;
                    break;
                case "putExtra":
                    extras[args[0]?.ToString() ?? ""] = args.Length > 1 ? args[1]?.ToString() : null;
                    r = this;
                    break;
                default: Call(methodName, args); break;
            }
            return r is ReturnType t ? t : default;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "putExtra") { Call<AndroidJavaObject>(methodName, args); return; }
            // No Java code is called. The method name and arguments are only logged through
            // Engine.Did.
            Engine.Did(methodName + (args.Length == 0 ? "" : " " + string.Join(" ", args.Select(Describe))));
        }

        static string Describe(object a) => a is AndroidJavaObject o
            ? (o.className == "android.content.Intent" && o.args.Length > 1 && o.args[1] is AndroidJavaObject target ? target.className : o.className)
              + string.Concat(o.extras.Select(e => $" {e.Key}={e.Value}"))
            : a?.ToString();
    }

    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.RequestScene(Engine.SceneIndex(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestScene(Engine.SceneIndex(sceneName));
    }
}
