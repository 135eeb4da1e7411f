// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file that the start program names.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Each value is stored as its type letter, a colon and its text ("i:3", "f:0.5", "s:abc"); a Get of
    /// another type answers the default, as Unity does. The file is read on first use and written by
    /// every Set and Save; with no FilePath the prefs live in memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, string> values;

        public static string FilePath
        {
            get => filePath;
            set { filePath = value; values = null; }
        }

        static Dictionary<string, string> Values => values ??= filePath != null && File.Exists(filePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0)
            => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f)
            => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);

        public static void Save()
        {
            if (filePath == null) return;
            var folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(folder);
            File.WriteAllText(filePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions
                { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        static string Get(string key, char type)
            => Values.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;

        static void Set(string key, char type, string text)
        {
            Values[key] = type + ":" + text;
            Save();
        }
    }
}
