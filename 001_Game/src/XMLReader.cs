/*
 * Parses XML text with Mono.Xml's SecurityParser and turns each direct child of the root element
 * into a new T, filled by Engine.XMLSerializeUtil.WriteToObject. The string overloads parse the
 * text and pass the root to the SecurityElement overload, which stores the objects by GetKey().
 * ReadConfigs<T> keeps them in a list instead. Every public method catches any exception, logs it
 * with errorTip and returns null, so null means failure while an empty collection means there were
 * no entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;

public class XMLReader
{
    public static Dictionary<K, T> ReadConfigs<K,T>(string fileName,  string errorTip) where T : IConfig<K>, new()
    {
        string configStr = Engine.DataManager.Instance.GetText(fileName);

        return ReadStrConfigs<K, T>(configStr,errorTip);
    }

    public static Dictionary<K, T> ReadStrConfigs<K, T>(SecurityElement doc, string errorTip) where T : IConfig<K>, new()
    {
        try
        {
            Dictionary<K, T> configs = new Dictionary<K, T>();

            T cfg = default(T);
            // A null root gives an empty dictionary, not null.
            if (doc != null)
            {
                ArrayList list = doc.Children;

                if (null == list)
                {
                    return configs;
                }

                int count = list.Count;

                for (int i = 0; i < count; ++i)
                {
                    cfg = new T();
                    Engine.XMLSerializeUtil.WriteToObject(cfg, list[i] as SecurityElement);
                    // A repeated key overwrites the earlier child.
                    configs[cfg.GetKey()] = cfg;
                }
            }

            return configs;
        }
        catch (Exception e) //捕获错误
        {
            Logger.LogError(errorTip, e);
        }

        return null;
    }

    public static Dictionary<K, T> ReadStrConfigs<K, T>(string fileStr, string errorTip) where T : IConfig<K>, new()
    {
        try
        {
            SecurityParser parser = new SecurityParser();
            parser.LoadXml(fileStr);

            SecurityElement doc = parser.ToXml();

            // That overload catches and logs its own exceptions, so this catch only sees parsing
            // failures.
            return ReadStrConfigs<K, T>(doc, errorTip);
        }
        catch (Exception e) //捕获错误
        {
            Logger.LogError(errorTip, e); 
        }

        return null;
    }

    public static List<T> ReadConfigs<T>(string fileName, string errorTip) where T : new()
    {
        try
        {
            List<T> configs = new List<T>();

            SecurityParser parser = new SecurityParser();
            parser.LoadXml(Engine.DataManager.Instance.GetText(fileName));

            SecurityElement doc = parser.ToXml();

            T cfg = default(T);
            if (doc != null)
            {
                ArrayList list = doc.Children;

                if (null == list)
                {
                    return configs;
                }

                int count = list.Count;

                for (int i = 0; i < count; ++i)
                {
                    cfg = new T();
                    // Children are converted in document order, so a list index matches the
                    // element's position.
                    Engine.XMLSerializeUtil.WriteToObject(cfg, list[i] as SecurityElement);
                    configs.Add(cfg);
                }
            }

            return configs;
        }
        catch (Exception e) //捕获错误
        {
            Logger.LogError(errorTip, e); 
        }

        return null;
    }
}
