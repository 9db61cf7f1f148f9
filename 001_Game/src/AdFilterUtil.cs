/*
 * Scores chat text against weighted terms read from a comma-separated file and rejects it once the
 * weighted match total reaches 2. The path and term list are static, so any constructor call
 * changes the path for every caller. The list loads on the first check.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;

public class AdFilterUtil
{
    private static bool inited = false;
    private static string dictionaryPath = string.Empty;
    public static string DictionaryPath { get { return dictionaryPath; } set { dictionaryPath = value; } }

    public AdFilterUtil(string dictPath)
    {
        dictionaryPath = dictPath;
    }
    private static void init()
    {
        // Each line must be term,weight. A missing comma or a non-numeric weight throws before
        // inited is set, so the next check retries. For duplicate terms the last weight wins.
        string[] lines = File.ReadAllLines(DictionaryPath, Encoding.Default);
        charctors = new Dictionary<string, float>();

        string[] cv;
        foreach (string line in lines)
        {
            cv = line.Split(',');
            register(cv[0], float.Parse(cv[1], System.Globalization.CultureInfo.InvariantCulture));
        }
        inited = true;
    }
    private static void register(string regString, float value)
    {
        charctors[regString] = value;
    }

    private static Dictionary<string, float> charctors;
    public static bool IsValid(string msg)
    {
        if (!inited)
        {
            init();
        }
        float score = 0;
        int count = 0;
        /**
         * 获取输入的字符串是否属于Key中的Value,总和大于等于2视为非法.
         * 
         */
        foreach (KeyValuePair<string, float> kvp in charctors)
        {
            // Each key runs as a regular expression with its first character escaped. For example,
            // a weight of 0.5 matched four times adds 2 and rejects the message.
            count = Regex.Matches(msg, Regex.Escape(kvp.Key.Substring(0, 1)) + kvp.Key.Substring(1), RegexOptions.IgnoreCase).Count;
            score += count * kvp.Value;
            if (score >= 2) return false;
        }
        return true;
    }
}
