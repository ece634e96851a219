// Stand-in for the engine's scenes, resources, saved prefs, application and log (UnityEngine,
// UnityEngine.SceneManagement); the host registers scene builders and assets through its members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage { English, Korean, Japanese }

    public static class Application
    {
        /// Starts from the machine's language; a test may set it.
        public static SystemLanguage systemLanguage =
            System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;
        public static string version => "1.0";
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _Assets = new Dictionary<string, Object>();

        /// The host's member: registers an asset under a path.
        public static void Register(string path, Object asset) { _Assets[path] = asset; }

        public static T Load<T>(string path) where T : Object =>
            _Assets.TryGetValue(path, out var asset) ? asset as T : null;
    }

    /// Kept in memory; written by Save and when the program quits to the plain text file the host names.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> _Values = new Dictionary<string, string>();
        static string _Path;

        /// The host's member: names the file and reads it back.
        public static void Open(string path)
        {
            _Path = path;
            _Values.Clear();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('\t')))
                    _Values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            _Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) { _Values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue = "") =>
            _Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) { _Values[key] = value; }

        public static void Save()
        {
            if (_Path != null) File.WriteAllLines(_Path, _Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> _Builders = new Dictionary<int, Action>();
        static int _Active = -1, _Pending = -1;

        /// The host's member: the builder that makes a scene's objects.
        public static void Register(int buildIndex, Action builder) { _Builders[buildIndex] = builder; }

        /// Takes effect at the end of the frame.
        public static void LoadScene(int buildIndex) { _Pending = buildIndex; }

        public static Scene GetActiveScene() => new Scene { buildIndex = _Active };

        internal static void LoadPending()
        {
            if (_Pending < 0) return;
            _Active = _Pending;
            _Pending = -1;
            Engine.DestroyScene();
            Engine.BuildScene(_Builders[_Active]);
        }
    }
}
