/*
 * Turns whitespace-separated text tables into objects. The first line names the columns, and each
 * later line becomes one new T whose public fields are set by reflection from the cell under the
 * column of the same name. Text comes from Engine.DataManager by file name, or as a raw string.
 * The keyed readers store each object under its GetKey(), while the list and script readers keep
 * row order. Each entry point sets the static m_errorTip, and it then prefixes every message
 * GetValue logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

public class TextReader
{
    /// <summary>
    /// Prefix for messages logged by GetValue, shared by all calls and overwritten by each entry
    /// point that sets it.
    /// </summary>
    private static string m_errorTip;

    /// <summary>
    /// Adds rows into the caller's dictionary; entries already there survive unless a row yields
    /// the same key.
    /// </summary>
    public static void ReadConfigsRef<K, T>(string fileName, string errorTip, ref Dictionary<K, T> outDic) where T : IConfig<K>, new()
    {
        string str = Engine.DataManager.Instance.GetText(fileName);

        ReadStrConfigs<K, T>(str, errorTip, ref outDic);
    }

    public static Dictionary<K, T> ReadConfigs<K, T>(string fileName, string errorTip) where T : IConfig<K>, new()
    {
        Dictionary<K, T> configs = new Dictionary<K, T>();
        string str = Engine.DataManager.Instance.GetText(fileName);

        ReadStrConfigs<K, T>(str, errorTip, ref configs);

        return configs;
    }

    /// <summary>
    /// Builds a new dictionary exactly as ReadConfigs does.
    /// </summary>
    public static Dictionary<K, T> WriteConfig<K, T>(string fileName, string errorTip) where T : IConfig<K>, new()
    {
        Dictionary<K, T> configs = new Dictionary<K, T>();
        string str = Engine.DataManager.Instance.GetText(fileName);

        ReadStrConfigs<K, T>(str, errorTip, ref configs);

        return configs;
    }

    public static List<T> ReadConfigList<T>(string fileName, string errorTip) where T : new()
    {
        m_errorTip = errorTip;
        string fileStr = Engine.DataManager.Instance.GetText(fileName);
        string[] lines = SplitTextToLines(fileStr);

        int lineNum = lines.Length;
        // Empty text or a header with no rows gives null, not an empty list.
        if (lineNum <= 1)
        {
            return null;
        }

        string strLine1 = lines[0];
        // \s matches one whitespace character, so each tab or space separates cells and two in a
        // row make an empty cell: "1\t\tx" splits into "1", "", "x".
        Regex regex = new Regex(@"\s");
        string[] colNames = regex.Split(strLine1);
        int colNum = colNames.Length;

        List<T> configs = new List<T>(lineNum - 1);
        for (int l = 1; l < lineNum; ++l)
        {
            string[] lineItems = regex.Split(lines[l]);
            // One row with the wrong cell count discards the whole table, including rows already
            // parsed.
            if (lineItems.Length != colNum)
            {
                return null;
            }

            T value = GetValue<T>(colNum, colNames, lineItems);
            configs.Add(value);
        }
        return configs;
    }

    public static void ReadStrConfigs<K, T>(string content, string errorTip, ref Dictionary<K, T> configs) where T : IConfig<K>, new()
    {
        m_errorTip = errorTip;
        string[] lines = SplitTextToLines(content);

        int lineNum = lines.Length;
        if (lineNum <= 1)
        {
            return;
        }

        string strLine1 = lines[0];
        Regex regex = new Regex(@"\s");
        string[] colNames = regex.Split(strLine1);
        int colNum = colNames.Length;

        for (int l = 1; l < lineNum; ++l)
        {
            string[] lineItems = regex.Split(lines[l]);
            // A row with the wrong cell count stops the load, but rows before it stay in the
            // dictionary.
            if (lineItems.Length != colNum)
            {
                return;
            }

            T value = GetValue<T>(colNum, colNames, lineItems);
            K key = value.GetKey();
            // Indexer assignment, so a later row with a duplicate key replaces the earlier one
            // instead of throwing.
            configs[key] = value;
        }
    }

    public static void WriteStrConfigs<K, T>(string content, string errorTip, ref Dictionary<K, T> configs) where T : IConfig<K>, new()
    {
        m_errorTip = errorTip;
        string[] lines = SplitTextToLines(content);

        int lineNum = lines.Length;
        if (lineNum <= 1)
        {
            return;
        }

        string strLine1 = lines[0];
        Regex regex = new Regex(@"\s");
        string[] colNames = regex.Split(strLine1);
        int colNum = colNames.Length;

        for (int l = 1; l < lineNum; ++l)
        {
            string[] lineItems = regex.Split(lines[l]);
            if (lineItems.Length != colNum)
            {
                return;
            }

            T value = GetValue<T>(colNum, colNames, lineItems);
            K key = value.GetKey();
            configs[key] = value;
        }
    }

    private static string[] SplitTextToLines(string content)
    {
        // Each \r becomes \n, so \r\n gives \n\n, which the \n+ split below treats as one break;
        // blank lines vanish the same way.
        content = new Regex(@"\r").Replace(content, "\n");

        // Only line breaks are trimmed, so a final row's trailing tab survives and a last row whose
        // last cell is empty keeps that cell.
        content = content.Trim('\n');

        // Empty input gives one empty line, which callers treat as no data.
        string[] lines = new Regex(@"\n+").Split(content);

        return lines;
    }

    /// <summary>
    /// Columns with no matching public field are logged and skipped; fields whose type is not int,
    /// string, float or uint stay at their default.
    /// </summary>
    private static T GetValue<T>(int colNum, string[] colNames, string[] lineItems) where T : new()
    {
        T obj = new T();

        Type type = obj.GetType();

        for (int col = 0; col < colNum; col++)
        {
            string keyName = colNames[col];
            if (keyName == null)
            {
                continue;
            }

            FieldInfo fieldInfo = type.GetField(keyName);
            if (fieldInfo == null)
            {
                Logger.LogError(m_errorTip + HtmlUtil.StringDebugColor(type.Name, UnityEngine.Color.green) + ".cs文件中" + HtmlUtil.StringDebugColor("不存在", UnityEngine.Color.white) + "字段：" + HtmlUtil.StringDebugColor(keyName, UnityEngine.Color.white) + "。如果你确定不需要这个字段，请在配置表将这个字段的c前缀去掉");
                continue;
            }

            Type fieldType = fieldInfo.FieldType;

            try
            {
                if (fieldType.Equals(typeof(int)))
                {
                    fieldInfo.SetValue(obj, int.Parse(lineItems[col]));
                }
                else if (fieldType.Equals(typeof(string)))
                {
                    // The literal nil leaves a string field at its default instead of storing the
                    // text.
                    if (!lineItems[col].Equals("nil"))
                    {
                        fieldInfo.SetValue(obj, lineItems[col]);
                    }
                }
                else if (fieldType.Equals(typeof(float)))
                {
                    fieldInfo.SetValue(obj, float.Parse(lineItems[col], System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (fieldType.Equals(typeof(uint)))
                {
                    fieldInfo.SetValue(obj, uint.Parse(lineItems[col]));
                }
            }
            catch (FormatException)
            {
                // Only format errors are caught, so the field keeps its default and later columns
                // still load, while an OverflowException, such as "-1" for a uint, escapes to the
                // caller.
                Logger.Log(m_errorTip, "配置格式不对，请检查字段：", keyName);

            }
        }

        return obj;
    }

    /// <summary>
    /// 专门给lua传文件数据的方法
    /// </summary>
    public static List<List<SimDic>> ReadConfigForLua(string fileName, string errorTip)
    {
        // Cells stay raw strings; unlike ReadConfigList, an empty table or a bad row returns the
        // rows gathered so far rather than null.
        List<List<SimDic>> configs = new List<List<SimDic>>();

        m_errorTip = errorTip;
        string fileStr = Engine.DataManager.Instance.GetText(fileName);
        string[] lines = SplitTextToLines(fileStr);

        int lineNum = lines.Length;
        if (lineNum <= 1)
        {
            return configs;
        }

        string strLine1 = lines[0];
        Regex regex = new Regex(@"\s");
        string[] colNames = regex.Split(strLine1);
        int colNum = colNames.Length;

        for (int l = 1; l < lineNum; ++l)
        {
            string[] lineItems = regex.Split(lines[l]);
            if (lineItems.Length != colNum)
            {
                return configs;
            }

            List<SimDic> value = GetValueForLua(colNum, colNames, lineItems);
            configs.Add(value);
        }

        return configs;
    }

    private static List<SimDic> GetValueForLua(int colNum, string[] colNames, string[] lineItems)
    {
        List<SimDic> configs = new List<SimDic>();

        for (int col = 0; col < colNum; col++)
        {
            string keyName = colNames[col];
            if (keyName == null)
            {
                continue;
            }

            // One name and cell pair per column, in header order, with no type conversion.
            configs.Add(new SimDic(keyName, lineItems[col]));
       }

        return configs;
    }
}
