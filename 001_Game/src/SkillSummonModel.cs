/*
 * Loads summon config rows keyed by proto id and answers lookups, with two flags derived from the
 * raw int fields.
 */
using Engine;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillSummonModel : BaseModel
{
    private Dictionary<int, SkillSummonVo> m_ssDic;
    public SkillSummonModel()
    {
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        this.m_ssDic = TextReader.ReadConfigs<int, SkillSummonVo>(tableName, errorTips);
    }

    public SkillSummonVo GetSkillSummonVo(int protoId)
    {
        // Uses a plain indexer, so an unknown proto id throws KeyNotFoundException instead of
        // returning null.
        return this.m_ssDic[protoId];
    }
}

[Serializable]
public class SkillSummonVo : IConfig<int>
{
    public int protoId;
    public int prefabId;
    public int prefbType;
    public int haveColider;

    public int GetKey()
    {
        return this.protoId;
    }

    public bool HaveColider
    {
        get
        {
            // Any positive value counts as having a collider.
            return this.haveColider > 0;
        }
    }

    public bool IsModel
    {
        get
        {
            // Only type 1 counts as a model.
            return this.prefbType == 1;
        }
    }
}
