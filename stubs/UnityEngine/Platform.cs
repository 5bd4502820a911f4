// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, Application, WWW, Input, Screen, Resources, Analytics; plain, only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Kept in persistentDataPath/playerprefs.json: written on every Set, read when the host sets the data path.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        static Dictionary<string, string> strings = new Dictionary<string, string>();

        sealed class Saved
        {
            public Dictionary<string, int> Ints { get; set; }
            public Dictionary<string, string> Strings { get; set; }
        }

        static string FilePath => Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "playerprefs.json");

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => ints.ContainsKey(key) || strings.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            strings.Remove(key);
            ints[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            ints.Remove(key);
            strings[key] = value ?? "";
            Write();
        }

        static void Write()
        {
            if (FilePath != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(new Saved { Ints = ints, Strings = strings }));
        }

        internal static void Load()
        {
            ints = new Dictionary<string, int>();
            strings = new Dictionary<string, string>();
            if (FilePath == null || !File.Exists(FilePath)) return;
            Saved saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(FilePath));
            ints = saved?.Ints ?? ints;
            strings = saved?.Strings ?? strings;
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("Open URL: " + url);
        }
    }

    /// <summary>A download: http(s) through HttpClient without blocking frames, file:// read from disk.</summary>
    public class WWW
    {
        static HttpClient http = new HttpClient();
        Task fetch;
        string fetchedText = "", fetchedError;

        public WWW(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsFile)
            {
                try { fetchedText = File.ReadAllText(uri.LocalPath); }
                catch (Exception e) { fetchedError = e.Message; }
                fetch = Task.CompletedTask;
            }
            else fetch = Download(url);
        }

        async Task Download(string url)
        {
            try
            {
                using HttpResponseMessage response = await http.GetAsync(url).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.IsSuccessStatusCode) fetchedText = body;
                else fetchedError = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e) { fetchedError = e.Message; }
        }

        public bool isDone => fetch.IsCompleted;

        /// <summary>Waits up to one frame's real time for the download: frames pass in real time while it is pending.</summary>
        internal bool DoneWithinFrame() => fetch.Wait(TimeSpan.FromSeconds(EngineHost.FrameStep));
        /// <summary>Null on success, otherwise what failed.</summary>
        public string error => isDone ? fetchedError : null;
        public string text => isDone ? fetchedText : "";

        /// <summary>Like Unity: '+' for spaces, %XX for the rest.</summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public static class Input
    {
        internal static bool buttonDown;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>True during the frame the host's Press runs (left button only).</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The asset the host registered under that path; null if none.</summary>
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) && o ? o : null;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            EngineHost.AnalyticsEvents.Add(customEventName);
            Debug.Log("Analytics event: " + customEventName);
        }

        public static void FlushEvents() { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The game only imports this namespace.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.Networking
{
    /// <summary>The game only imports this namespace.</summary>
    public static class UnityWebRequest { }
}
