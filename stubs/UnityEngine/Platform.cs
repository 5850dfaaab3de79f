// Stand-in for Unity's platform services: Application, PlayerPrefs, Debug, Input, Screen, SystemInfo, Handheld, Network, AndroidJavaObject/Class, WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Chinese = 6, English = 10, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, LeftShift = 304, LeftControl = 306, LeftAlt = 308, Mouse0 = 323, Mouse1, Mouse2 }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>
        /// The platform is fixed as Android and isEditor as false, whatever the machine this runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string dataPath => EngineHost.AssetsPath;
        public static string streamingAssetsPath => Path.Combine(EngineHost.AssetsPath, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent == null)
                {
                    string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);
                    Directory.CreateDirectory(p);
                    s_Persistent = p;
                }
                return s_Persistent;
            }
        }
        static string s_Persistent;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string productName => "Game";
        public static string companyName => "DefaultCompany";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static AsyncOperation LoadLevelAdditiveAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name, SceneManagement.LoadSceneMode.Additive);

        public static void Quit() { EngineHost.SendApplicationQuit(); EngineHost.QuitRequested = true; }
        /// <summary>
        /// No browser is opened; the URL is only logged, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        /// <summary>The install's own advertising id (see SystemInfo.InstallIds) comes to the callback at the end of the frame.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            // The callback always reports tracking as enabled with no error.
            string id = SystemInfo.InstallIds()[0];
            Runtime.s_EndOfFrame.Add(() => callback(id, true, ""));
            return true;
        }
        internal static void Reset() => s_Persistent = null;
    }

    public static class Debug
    {
        public static bool developerConsoleVisible { get; set; }
        public static void Log(object message) => Write(null, message);
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the message to that object in
        /// the Editor.
        /// </summary>
        public static void Log(object message, Object context) => Write(null, message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarning(object message, Object context) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogError(object message, Object context) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);

        static void Write(string type, object message)
        {
            string text = message is Exception e ? e.GetType().Name + ": " + e.Message : message?.ToString() ?? "Null";
            string stack = message is Exception ex ? ex.StackTrace ?? "" : "";
            if (type == null) Console.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text + (stack.Length > 0 ? "\n" + stack : ""));
        }
    }

    /// <summary>PlayerPrefs kept in a plain file (PlayerPrefs.txt) under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        s_Values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return s_Values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void Save()
        {
            var lines = Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        internal static void Reset() => s_Values = null;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input state set by EngineHost; held buttons stay held until released, touches last one frame.</summary>
    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<string> s_Held = new HashSet<string>(), s_Prev = new HashSet<string>();
        internal static void Set(string key, bool down) { if (down) s_Held.Add(key); else s_Held.Remove(key); }
        internal static void EndFrame() { s_Prev.Clear(); s_Prev.UnionWith(s_Held); s_Touches = new Touch[0]; }
        internal static void Reset() { s_Held.Clear(); s_Prev.Clear(); s_Touches = new Touch[0]; s_MousePosition = Vector3.zero; }
        static bool Down(string k) => s_Held.Contains(k) && !s_Prev.Contains(k);
        static bool Up(string k) => !s_Held.Contains(k) && s_Prev.Contains(k);
        static string Key(KeyCode k) => k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2 ? "mouse" + (k - KeyCode.Mouse0) : k.ToString();
        static string[] Button(string name)
        {
            switch (name)
            {
                case "Fire1": return new[] { "button:Fire1", "mouse0", "LeftControl" };
                case "Fire2": return new[] { "button:Fire2", "mouse1", "LeftAlt" };
                case "Cancel": return new[] { "button:Cancel", "Escape" };
                // An unknown button name maps to its own key and never throws, unlike Unity, which
                // throws for a button not set up in the Input Manager.
                default: return new[] { "button:" + name };
            }
        }

        public static Vector3 mousePosition => s_MousePosition;
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];
        public static bool GetMouseButtonUp(int button) => Up("mouse" + button);
        public static bool GetKeyUp(KeyCode key) => Up(Key(key));
        public static bool GetButtonDown(string name) => Button(name).Any(Down);
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size starts at 1280 by 720 and changes only through SetResolution, not through any
        /// real window or display.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        /// <summary>
        /// The fullscreen flag is ignored; only the stored width and height change.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => InstallIds()[1];

        /// <summary>Each install (persistent data folder) is a phone of its own: its advertising id and device id are made
        /// once and kept in DeviceIds.txt there, apart from the save file.</summary>
        internal static string[] InstallIds()
        {
            string file = Path.Combine(Application.persistentDataPath, "DeviceIds.txt");
            if (!File.Exists(file)) File.WriteAllLines(file, new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString("N") });
            return File.ReadAllLines(file);
        }
    }

    public static class Handheld
    {
        /// <summary>No video here: the movie counts as played at once.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => true;
    }

    public struct NetworkPlayer
    {
        /// <summary>
        /// The address is always the loopback address, not a real network address.
        /// </summary>
        public string ipAddress => "127.0.0.1";
    }
    public static class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }

    /// <summary>No Java VM here: objects accept every call and answer empty values.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        internal static T Empty<T>()
        {
            Type t = typeof(T);
            if (t == typeof(string)) return (T)(object)"";
            if (t.IsArray) return (T)(object)Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(AndroidJavaObject).IsAssignableFrom(t)) return (T)(object)new AndroidJavaObject("");
            return default;
        }
        public void Call(string methodName, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Empty<T>();
        public T GetStatic<T>(string fieldName) => Empty<T>();
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Real HTTP(S) GET and file:// requests; the game waits on them as a yield instruction.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) { m_Task = Task.Run(() => Fetch(url)); }
        async Task Fetch(string url)
        {
            try
            {
                // a plain path is read like Android's streamingAssetsPath ("jar:file://...apk!/assets") is
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !url.Contains("://"))
                {
                    string path = url.Contains("://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                    return;
                }
                using (HttpResponseMessage resp = await s_Client.GetAsync(url).ConfigureAwait(false))
                {
                    m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { m_Error = e.InnerException?.Message ?? e.Message; }
        }
        // The request runs in the background; the first look at its result waits for it (no game time passes meanwhile).
        void Wait() { try { m_Task.Wait(); } catch (Exception) { } }
        public bool isDone { get { Wait(); return true; } }
        public override bool keepWaiting => !isDone;
        public string error { get { Wait(); return m_Error; } }
        public byte[] bytes { get { Wait(); return m_Error == null ? m_Bytes : new byte[0]; } }
        public void Dispose() { }
    }

}
