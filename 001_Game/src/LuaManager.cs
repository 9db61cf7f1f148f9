/*
 * Loads Lua script text from a bundle and runs it through one LuaScriptMgr. GetObject fills a
 * name-to-TextAsset table from the LUA_CONFIG resource once. GetText and GetBytes hand each file
 * out a single time and queue its asset for ClearTextAsset to unload. InitLuaScriptMgr must run
 * before RequireGlobal, Require or CallFunction, because they all use the manager it creates.
 */
using UnityEngine;
using Engine;
using System.Collections.Generic;

public class LuaManager : Singleton<LuaManager>
{
    /// <summary>
    /// Assets already handed out, which ClearTextAsset unloads together.
    /// </summary>
    private List<TextAsset> delTextAsset = new List<TextAsset>();
    /// <summary>
    /// 文件内容表
    /// </summary>
    Dictionary<string, TextAsset> luas;

    Dictionary<string, string> luaWinDic;

    LuaScriptMgr m_LuaScriptMgr = null;

    public void InitLuaScriptMgr()
    {
        m_LuaScriptMgr = new LuaScriptMgr();
        GetObject();
    }

    /// <summary>
    /// Order matters: GlobalCommon runs before the manager starts, and GameApp runs after it.
    /// LuaSetDebug is then looked up by name, so it must be defined by now, or the call only logs
    /// an error.
    /// </summary>
    public void RequireGlobal()
    {
        m_LuaScriptMgr.DoString(GetText("GlobalCommon.lua"));
        m_LuaScriptMgr.Start();
        m_LuaScriptMgr.DoString(GetText("GameApp.lua"));
        Instance.CallFunction("LuaSetDebug", false);
    }

    /// <summary>
    /// 获取文本
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public string GetText(string fileName)
    {
        TextAsset t = GetTextAsset(fileName);
        if (t == null)
            return "";
        return t.text;
    }

    public byte[] GetBytes(string fileName)
    {
        TextAsset t = GetTextAsset(fileName);
        if (t == null)
            return new byte[0];
        delTextAsset.Add(t);
        return t.bytes;
    }

    /// <summary>
    /// Removes the entry on first use, so asking for the same file again returns null and GetText
    /// then gives an empty string.
    /// </summary>
    public TextAsset GetTextAsset(string fileName)
    {
        fileName = FilterFileName(fileName);

        if (luas.ContainsKey(fileName))
        {
            TextAsset kTextAsset = luas[fileName];
            luas.Remove(fileName);

            delTextAsset.Add(kTextAsset);
            return kTextAsset;
        }
        else
            return null;
    }

    /// <summary>
    /// Keeps the part after the last slash and appends .lua if it is absent, e.g. ui/Login gives
    /// Login.lua and a/b.lua gives b.lua.
    /// </summary>
    private string FilterFileName(string fileName)
    {
        string[] pathArr = fileName.Split('/');
        fileName = pathArr[pathArr.Length - 1];
        if (fileName.IndexOf(".lua") == -1)
            fileName += ".lua";
        return fileName;
    }

    public void ClearTextAsset()
    {
        for (int i = 0; i < delTextAsset.Count; i++)
        {
            if (delTextAsset[i] != null)
                Resources.UnloadAsset(delTextAsset[i]);
        }
        delTextAsset.Clear();
    }

    public string GetTextString(string fileName)
    {
        return "";
    }

    public void GetObject()
    {
        // Runs only while the table is null, so repeat calls do nothing until Destory resets it.
        if (luas == null)
        {
            luas = new Dictionary<string, TextAsset>();
            Resource kResourceConfig = ResourceManager.Instance.GetResource(URLConst.LUA_CONFIG, false);

            foreach(KeyValuePair<string, UnityEngine.Object> kKV in kResourceConfig.dicObject)
            {
                luas[kKV.Key] = kKV.Value as TextAsset;
            }

            kResourceConfig.UnloadAssetBundle();
            kResourceConfig = null;
        }
    }

    public void Destory()
    {
        luas.Clear();
        luas = null;
    }

    public void Require(string name)
    {
        string strData = GetText(name);
        m_LuaScriptMgr.DoString(strData);
    }

    /// <summary>
    /// Returns the first Lua return value, or null. An empty name or an unknown function is logged
    /// and also gives null.
    /// </summary>
    public object CallFunction(string name, params object[] args)
    {
        if (string.IsNullOrEmpty(name))
        {
            Logger.LogError("不能调用空的函数名!");
            return null;
        }
        LuaInterface.LuaFunction func = m_LuaScriptMgr.GetLuaFunction(name);
        if (func == null)
        {
            Logger.LogError("未找到Lua的方法：" + name);
            return null;
        }
        
        object[] objs;
        if (args == null)
        {
            objs = func.Call();
        }
        else
        {
            objs = func.Call(args);
        }
        if (objs == null || objs.Length <= 0)
        {
            return null;
        }
        else
        {
            return objs[0];
        }
    }
}
