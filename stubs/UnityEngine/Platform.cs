// Stand-in for the Unity engine's platform services: Time, Input, Debug, Application, PlayerPrefs, WWW, Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using LitJson;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1;

        internal static void Reset() { deltaTime = time = 0; frameCount = 0; timeScale = 1; }
        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Touches of the current frame, fed by the host; the mouse follows the first touch, as on a phone.</summary>
    public static class Input
    {
        static List<Touch> s_touches = new List<Touch>();
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            s_touches.Clear();
            s_touches.Add(new Touch { position = position, phase = phase });
            mousePosition = position;
        }
        public static void ClearTouches() { s_touches.Clear(); }

        static bool Phase(int button, params TouchPhase[] phases) { return button == 0 && s_touches.Count > 0 && phases.Contains(s_touches[0].phase); }
        public static bool GetMouseButtonDown(int button) { return Phase(button, TouchPhase.Began); }
        public static bool GetMouseButton(int button) { return Phase(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }
        public static bool GetMouseButtonUp(int button) { return Phase(button, TouchPhase.Ended, TouchPhase.Canceled); }
        /// <summary>
        /// In this stub it always returns 0 for any axis name; Unity reads the axis set up in the
        /// Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>The stand-in device is a phone.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>The setting UNITY_PERSISTENT_DATA_PATH points it anywhere; by default a folder beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This stub only logs the URL with an [OpenURL] prefix; Unity hands the URL to the system
        /// to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
    }

    /// <summary>Kept as JSON in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values = new Dictionary<string, object>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            s_values.Clear();
            if (!File.Exists(FilePath)) return;
            JsonData data = JsonMapper.ToObject(File.ReadAllText(FilePath));
            foreach (string key in data.Keys)
            {
                JsonData v = data[key];
                s_values[key] = v.IsInt ? (object)(int)v : v.IsDouble ? (object)(float)(double)v : (string)v;
            }
        }

        public static void Save()
        {
            JsonData data = new JsonData();
            data.SetJsonType(JsonType.Object);
            foreach (KeyValuePair<string, object> pair in s_values)
            {
                data[pair.Key] = pair.Value is float ? new JsonData((double)(float)pair.Value) : pair.Value is int ? new JsonData((int)pair.Value) : new JsonData((string)pair.Value);
            }
            File.WriteAllText(FilePath, data.ToJson());
        }

        static T Get<T>(string key, T defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        /// <summary>
        /// Every Set writes the whole file at once in this stub; Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { s_values[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    /// <summary>A real HTTP GET. The setting UNITY_HOST_MAP ("ads.example=127.0.0.1:8089,...") maps host names to this machine.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task m_task;
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            m_task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await s_client.GetAsync(MapHost(url));
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        static string MapHost(string url)
        {
            UriBuilder uri = new UriBuilder(url);
            foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=');
                if (pair.Length != 2 || !pair[0].Trim().Equals(uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
                string[] address = pair[1].Trim().Split(':');
                uri.Host = address[0];
                if (address.Length > 1) uri.Port = int.Parse(address[1]);
            }
            return uri.Uri.AbsoluteUri;
        }

        internal void Wait() { m_task.Wait(); }

        /// <summary>
        /// This does nothing here, so the request task runs to its end; Unity's Dispose aborts the
        /// download and frees its resources.
        /// </summary>
        public void Dispose() { }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// This draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
