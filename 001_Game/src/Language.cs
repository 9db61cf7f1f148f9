/*
 * The game's own text by key, from the "language" table (one "key<TAB>text" pair a line). A key
 * the table lacks gives the key itself.
 */
using System.Collections.Generic;

public static class Language
{
    private static Dictionary<string, string> s_dicTexts;

    public static string Get(string key)
    {
        if (s_dicTexts == null)
        {
            s_dicTexts = new Dictionary<string, string>();
            foreach (string line in Engine.DataManager.Instance.GetText("language").Split('\n'))
            {
                string[] pair = line.TrimEnd('\r').Split('\t');
                if (pair.Length >= 2)
                    s_dicTexts[pair[0]] = pair[1];
            }
        }
        string text;
        return s_dicTexts.TryGetValue(key, out text) ? text : key;
    }
}
