/*
 * Loads skill and skill-study tables into id to level dictionaries and serves lookups on them.
 * ParseConfig also splits each skill's lvdesc into lvdescList, and SkillVo parses its factor
 * string into six-value arrays on first use. GetSkillInfoByWeapon bridges to the weapon and skills
 * models, returning the skill of a weapon's configured skillId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;

/// <summary>
/// 技能数据类型
/// </summary>
[Serializable]
public class SkillVo : IConfig<int>
{
    // 技能ID
    public int id;
    public int lv; 
    public int rolelv;
    public int needGold;
    public string name;
    public string lvdesc;
    public string cdTime;
    public string hurtRange;
    public string attAddition;
    public int combat;
    public string factor;

    /// <summary>
    /// Filled lazily by GetSkillFactors; an empty list means factor hasn't been parsed yet.
    /// </summary>
    private List<float[]> listFactor = new List<float[]>();

    public List<string> lvdescList;   

    public int GetKey()
    {
        return id;
    }

    /// <summary>
    /// Each '|' part becomes a six-float array; parts without exactly six ',' values stay all zero,
    /// and values parse with invariant culture, thousands separators allowed. E.g.
    /// "1,2,3,4,5,6|7,8" gives [1..6] and six zeros; index 5 falls back to entry 0, and a negative
    /// index returns a new zero array.
    /// </summary>
    public float[] GetSkillFactors(int index)
    {
        if (listFactor.Count == 0)
        {
            string[] data = factor.Split('|');
            if (data != null && data.Length > 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    float[] factorArray = new float[6];
                    listFactor.Add(factorArray);
                    string[] vals = data[i].Split(',');
                    if (vals != null && vals.Length == 6)
                    {
                        for (int j = 0; j < vals.Length; j++)
                        {
                            float.TryParse(vals[j], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out factorArray[j]);
                        }
                    }
                }
            }
        }
        if (index >= 0 && listFactor.Count > 0)
        {
            if (index < listFactor.Count)
            {
                return listFactor[index];
            }
            else
            {
                return listFactor[0];
            }
        }
        return new float[6];
    }
}

[Serializable]
public class SkillStudyVo
{
    // 技能ID
    public int id;
    public int lev;  
    public string skillName;
    public string describe;
    public int skillType;
    public int roleLev;
}

public class SkillModel : BaseModel
{
    //技能数据对应字典
    private Dictionary<int, Dictionary<int, SkillVo>> m_dicSkill;
    private Dictionary<int, Dictionary<int, SkillStudyVo>> m_DicSkillStudy;

    public SkillModel()
    {

    }

    /// <summary>
    /// 解析技能学习数据
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="errorTips"></param>
    public void ParseConfigSkillStudy(string tableName, string errorTips)
    {
        List<SkillStudyVo> list = TextReader.ReadConfigList<SkillStudyVo>(tableName, errorTips);
        // Field names passed as strings pick the two keys, id then lev.
        m_DicSkillStudy = GameTools.List2Dictionary<int, int, SkillStudyVo>(list, "id", "lev");
    }

    /// <summary>
    /// 解析技能数据表
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="errorTips"></param>
    public void ParseConfig(string tableName, string errorTips)
    {
        List<SkillVo> list = Singleton<DataManager>.Instance.GetConfigVoList<SkillVo>();
        m_dicSkill = GameTools.List2Dictionary<int, int, SkillVo>(list, "id", "lv");
        foreach (int key1 in m_dicSkill.Keys)
        {
            foreach (int key2 in m_dicSkill[key1].Keys)
            {
                // Each skill row needs a non-null lvdesc, since the split has no null guard; "a|b"
                // gives ["a","b"].
                ParseDesc(m_dicSkill[key1][key2].lvdesc, out m_dicSkill[key1][key2].lvdescList);
            }
        }
    }

    public void ParseDesc(string str, out List<string> skillLvDesc)
    {
        skillLvDesc = new List<string>();
        string[] descs = str.Split('|');
        for (int i = 0; i < descs.Length; i++)
        {
            skillLvDesc.Add(descs[i]);
        }
    }

    /// <summary>
    /// 查询对应的技能数据
    /// </summary>
    /// <param name="id">技能大类的ID</param>
    /// <param name="lv">技能等级</param>
    /// <returns>本等级所对应的技能数据</returns>
    public SkillVo GetSkillConfig(int id, int lv)
    {
        // An unknown id returns null silently; a known id with an unknown lv logs an error and
        // also returns null.
        SkillVo skillVo = null;
        Dictionary<int, SkillVo> dic;
        m_dicSkill.TryGetValue(id, out dic);
        if (dic != null)
        {
            dic.TryGetValue(lv, out skillVo);
            if (skillVo == null)
            {
                Logger.LogError(string.Format("[id={0},lv={1}]This skillVo does not exist!!", id, lv));
            }
        }
        return skillVo;
    }

    public SkillInfo GetSkillInfoByWeapon(int id)
    {
        // Returns null when the weapon isn't configured; otherwise the lookup goes to
        // DataEntry.skillsModel, not this model.
        WeaponVo vo = DataEntry.weaponModel.GetWeaponConfig(id);
        if (vo == null)
        {
            return null;
        }
        return DataEntry.skillsModel.GetSkillInfo(vo.skillId);
    }

    public override void Destruct()
    {

    }

}
