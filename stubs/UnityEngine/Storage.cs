// Stand-in for Application, PlayerPrefs and Resources. persistentDataPath is a setting: the
// environment variable PERSISTENT_DATA_PATH, else a folder in the user's local data. PlayerPrefs
// are read from a file there at first use and written back by Save(). Resources are the files of
// the Resources folder beside the built assembly (Application.dataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');

        public static void Quit()
        {
            Debug.Log("Application.Quit()");
            EngineHost.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>Each value is stored with its type: "s:", "i:" or "f:" before the text.</summary>
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values is null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static string Get(string key, string type) =>
            Values.TryGetValue(key, out string v) && v.StartsWith(type) ? v.Substring(type.Length) : null;

        public static string GetString(string key, string defaultValue) => Get(key, "s:") ?? defaultValue;

        public static int GetInt(string key, int defaultValue) =>
            Get(key, "i:") is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            Get(key, "f:") is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetString(string key, string value) => Values[key] = "s:" + value;

        public static void SetInt(string key, int value) => Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>
        /// Written only when Save is called; Unity also writes PlayerPrefs when the application
        /// quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text => Encoding.UTF8.GetString(bytes);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(full) + ".*").FirstOrDefault()
                : null;
            // Anything but a TextAsset gives null here, where Unity also loads sprites, textures
            // and other assets.
            if (file is null || typeof(T) != typeof(TextAsset)) return null;
            return new TextAsset { name = Path.GetFileName(full), bytes = File.ReadAllBytes(file) } as T;
        }

        /// <summary>
        /// Unloads nothing and returns an operation that is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
