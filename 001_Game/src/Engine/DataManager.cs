/*
 * Serves the game's tables from the data bundle (URLConst.DATA_CONFIG, loaded at start-up with the
 * other init bundles): one TextAsset per table, named like the table ("monster_conf" from
 * monster_conf.txt, "f_errno" from f_errno.xml, "skillcfg" from skillcfg.bytes). The bundle is
 * taken on the first request after it has loaded. An absent table reads as "" (GetText) or null
 * (GetBytes). The typed tables are parsed by TextReader from the table that belongs to the type,
 * binary-serialised objects by XMLSerialize.SerializeUtils, and money names come from the language
 * table ("money_<id>").
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Engine
{
    public class DataManager : Singleton<DataManager>
    {
        // The table each typed reader loads.
        private static readonly Dictionary<Type, string> s_dicVoTable = new Dictionary<Type, string>
        {
            { typeof(MonsterVo), "monster_conf" },
            { typeof(Item), "item_conf" },
            { typeof(SceneVo), "scene_conf" },
            { typeof(BuffVo), "buff_conf" },
            { typeof(SkillVo), "skill_conf" },
            { typeof(RoleAttributeVo), "roleAttr_conf" },
            { typeof(SceneObjVo), "sceneobj_conf" },
            { typeof(ItemStarVo), "itemStar_conf" },
        };

        private Dictionary<string, TextAsset> m_dicTable;

        private TextAsset GetTable(string tableName)
        {
            if (m_dicTable == null)
            {
                if (ResourceManager.Instance == null || !ResourceManager.Instance.IsDone(URLConst.DATA_CONFIG))
                {
                    Logger.LogError("数据包未加载: " + tableName);
                    return null;
                }
                Resource res = ResourceManager.Instance.GetResource(URLConst.DATA_CONFIG);
                m_dicTable = new Dictionary<string, TextAsset>();
                foreach (KeyValuePair<string, UnityEngine.Object> kv in res.dicObject)
                {
                    TextAsset text = kv.Value as TextAsset;
                    if (text != null)
                        m_dicTable[kv.Key] = text;
                }
                res.UnloadAssetBundle();
            }
            TextAsset table;
            m_dicTable.TryGetValue(tableName, out table);
            return table;
        }

        public string GetText(string tableName)
        {
            TextAsset table = GetTable(tableName);
            return table == null ? string.Empty : table.text;
        }

        public byte[] GetBytes(string tableName)
        {
            TextAsset table = GetTable(tableName);
            return table == null ? null : table.bytes;
        }

        public Dictionary<int, T> GetConfigVoDic<T>() where T : IConfig<int>, new()
        {
            string table = s_dicVoTable[typeof(T)];
            return TextReader.ReadConfigs<int, T>(table, table);
        }

        public List<T> GetConfigVoList<T>() where T : new()
        {
            string table = s_dicVoTable[typeof(T)];
            return TextReader.ReadConfigList<T>(table, table);
        }

        /// <summary>The object a binary table holds (e.g. the string[] of "filters_zh"), or null.</summary>
        public object GetObjectSerialize(string tableName)
        {
            byte[] bytes = GetBytes(tableName);
            if (bytes == null)
                return null;
            string path = URL.localCachePath + tableName + ".bytes";
            Directory.CreateDirectory(URL.localCachePath);
            File.WriteAllBytes(path, bytes);
            return XMLSerialize.SerializeUtils.deserializer(path);
        }

        public string GetMoneyName(int moneyType)
        {
            return Language.Get("money_" + moneyType);
        }
    }
}
