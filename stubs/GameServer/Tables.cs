// Part of the game-server stand-in: the game's shipped config tables, read into the game's own row classes the way the
// client's TextReader reads them. The tables are the <name>.txt files of res/bundles/config/data.assetbundle (a folder or
// a zip): a header line of field names, then one row per line, cells split by single whitespace characters, "nil" for
// an absent string; a row with another cell count ends the table. An absent table reads as empty, and the handlers then
// fall back to plain rules. The stand-in's own data files (cdkeys.txt, notice.txt) lie beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace GameServer
{
    public static class Tables
    {
        /// <summary>The data bundle; found above the working directory or the program when not set.</summary>
        public static string DataPath = FindData();
        static readonly Dictionary<string, object> s_cache = new Dictionary<string, object>();

        static string FindData()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
                {
                    string data = Path.Combine(dir, "res", "bundles", "config", "data.assetbundle");
                    if (File.Exists(Path.Combine(dir, "Game.csproj")) && (Directory.Exists(data) || File.Exists(data)))
                        return data;
                }
            return null;
        }

        /// <summary>A data file of the stand-in's own, kept beside the program (null when absent).</summary>
        public static string Own(string file)
        {
            string path = Path.Combine(AppContext.BaseDirectory, file);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        static string ReadText(string table)
        {
            string file = table + ".txt";
            string own = Own(file);
            if (own != null) return own;
            if (DataPath == null) return null;
            if (Directory.Exists(DataPath))
            {
                string path = Directory.EnumerateFiles(DataPath, file, SearchOption.AllDirectories).FirstOrDefault();
                return path == null ? null : File.ReadAllText(path);
            }
            if (!File.Exists(DataPath)) return null;
            using (ZipArchive zip = ZipFile.OpenRead(DataPath))
            {
                ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => e.Name == file);
                if (entry == null) return null;
                using (var reader = new StreamReader(entry.Open())) return reader.ReadToEnd();
            }
        }

        /// <summary>The rows of a table in file order (empty when the table is absent).</summary>
        public static List<T> Rows<T>(string table) where T : new()
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue(table, out object cached)) return (List<T>)cached;
                var rows = new List<T>();
                string text = ReadText(table);
                if (text != null)
                {
                    string[] lines = Regex.Split(text.Replace("\r", "\n").Trim(), @"\n+");
                    var cell = new Regex(@"\s");
                    string[] names = cell.Split(lines[0]);
                    FieldInfo[] fields = names.Select(n => typeof(T).GetField(n)).ToArray();
                    for (int l = 1; l < lines.Length; l++)
                    {
                        string[] cells = cell.Split(lines[l]);
                        if (cells.Length != names.Length) break;
                        var row = new T();
                        for (int c = 0; c < cells.Length; c++)
                            if (fields[c] != null) Set(row, fields[c], cells[c]);
                        rows.Add(row);
                    }
                }
                s_cache[table] = rows;
                return rows;
            }
        }

        static void Set(object row, FieldInfo f, string text)
        {
            Type t = f.FieldType;
            try
            {
                if (t == typeof(int)) f.SetValue(row, int.Parse(text, CultureInfo.InvariantCulture));
                else if (t == typeof(float)) f.SetValue(row, float.Parse(text, CultureInfo.InvariantCulture));
                else if (t == typeof(uint)) f.SetValue(row, uint.Parse(text, CultureInfo.InvariantCulture));
                else if (t == typeof(string) && text != "nil") f.SetValue(row, text);
            }
            catch (FormatException) { }
            catch (OverflowException) { }
        }

        /// <summary>The first row that matches, or null.</summary>
        public static T Find<T>(string table, Func<T, bool> match) where T : class, new()
        {
            return Rows<T>(table).FirstOrDefault(match);
        }

        /// <summary>The (id, count) pairs of a cost or reward text in any of the tables' spellings: "{id,n}{id,n}",
        /// "id,n|id,n", "[{id,n}]".</summary>
        public static List<KeyValuePair<int, int>> Pairs(string text)
        {
            var pairs = new List<KeyValuePair<int, int>>();
            if (string.IsNullOrEmpty(text)) return pairs;
            float[] nums = Numbers(text);
            for (int i = 0; i + 1 < nums.Length; i += 2)
                pairs.Add(new KeyValuePair<int, int>((int)nums[i], (int)nums[i + 1]));
            return pairs;
        }

        /// <summary>The numbers of a text, in order ("1,5.5|2,8" gives 1, 5.5, 2, 8).</summary>
        public static float[] Numbers(string text)
        {
            if (string.IsNullOrEmpty(text)) return new float[0];
            return Regex.Matches(text, @"-?\d+(\.\d+)?").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
