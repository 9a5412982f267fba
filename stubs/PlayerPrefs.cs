// Stands in for PlayerPrefs, kept in PlayerPrefs.txt under Application.persistentDataPath
// (lines key=type:value, i int, f float, s string, with \ = and newlines escaped), and for
// PreviewLabs.PlayerPrefs, which hands its bools and colours on to it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unity's PlayerPrefs also has SetFloat, HasKey, DeleteKey and DeleteAll; here only ints and
    /// strings can be set, and floats come only from the file.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            int eq = line.IndexOf('=');
                            if (eq < 0 || line.Length < eq + 3)
                            {
                                continue;
                            }
                            string text = Unescape(line.Substring(eq + 3));
                            char type = line[eq + 1];
                            values[Unescape(line.Substring(0, eq))] = type == 'i' ? int.Parse(text, CultureInfo.InvariantCulture)
                                : type == 'f' ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                        }
                    }
                }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");

        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each Set writes the whole file at once, unlike Unity, which keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in Values)
            {
                char type = kv.Value is int ? 'i' : kv.Value is float ? 'f' : 's';
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
                b.Append(Escape(kv.Key)).Append('=').Append(type).Append(':').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
        }
    }
}

namespace PreviewLabs
{
    using System.Globalization;
    using System.Linq;
    using UnityEngine;

    public static class PlayerPrefs
    {
        public static bool GetBool(string key, bool defaultValue = false) => UnityEngine.PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        public static void SetBool(string key, bool value) => UnityEngine.PlayerPrefs.SetInt(key, value ? 1 : 0);

        // Kept as "r,g,b,a".
        public static Color GetColor(string key, Color defaultValue = default)
        {
            string[] p = UnityEngine.PlayerPrefs.GetString(key, "").Split(',');
            if (p.Length != 4)
            {
                return defaultValue;
            }
            float F(int i) => float.Parse(p[i], CultureInfo.InvariantCulture);
            return new Color(F(0), F(1), F(2), F(3));
        }

        public static void SetColor(string key, Color value) =>
            UnityEngine.PlayerPrefs.SetString(key, string.Join(",", new[] { value.r, value.g, value.b, value.a }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))));
    }
}
