// Part of the stand-in for the Unity engine: PlayerPrefs kept in a key=value text file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // One entry a line; backslash, newline and '=' in keys and values are escaped.
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int i = IndexOfSeparator(line);
                        if (i > 0) values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                    }
                return values;
            }
        }

        static int IndexOfSeparator(string line)
        {
            for (int i = 0; i < line.Length; i++) { if (line[i] == '\\') i++; else if (line[i] == '=') return i; }
            return -1;
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Ints are stored as text in the same table as strings, so GetInt reads a string that
        /// parses as a number and GetString returns an int's digits, unlike Unity, which keeps the
        /// types apart and gives the default on a mismatch.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
            => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value ?? "";

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var sb = new StringBuilder();
            foreach (var kv in Values) sb.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        // Drops the in-memory copy; the next read loads the file again.
        internal static void Clear() => values = null;
        internal static void SaveIfLoaded() { if (values != null) Save(); }
    }
}
