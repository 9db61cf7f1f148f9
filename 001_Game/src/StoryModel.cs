/*
 * Loads story config rows keyed by int id and returns them by id; ParseConfig must run before any
 * lookup.
 */
using Engine;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryModel : BaseModel
{
    private Dictionary<int, StoryVo> m_StoryDict;

    public void ParseConfig(string tableName, string errorTips)
    {
        this.m_StoryDict = TextReader.ReadConfigs<int, StoryVo>(tableName, errorTips);
    }

    public StoryVo GetStoryVo(int id)
    {
        return this.m_StoryDict.GetValue(id);
    }
}

[Serializable]
public class StoryVo : IConfig<int>
{
    public int id;
    public int stype;
    public string content;
    public float delay;
    public int GetKey()
    {
        return this.id;
    }
}
