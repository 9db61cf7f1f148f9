/*
 * Caches skill definitions read from a binary table, plus combo and buff tables read as config
 * lists. ParseConfig decodes each skill through SkillInfo.Read. ParseBuffSkillConfig also splits
 * each row's three buff id strings into int lists. The range, speed, radius, effect and sound
 * queries all walk a skill's eventDict and read values from the events they find. Each lookup
 * needs its own Parse method to have run first. Before that, the combo and buff dictionaries are
 * null.
 */
using Engine;
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SkillsModel : BaseModel
{
    /// <summary>
    /// Skill definitions keyed by id. The last definition read with an id wins.
    /// </summary>
    private Dictionary<int, Engine.SkillInfo> m_dicSkill;
    private Dictionary<int, Dictionary<int, SkillComboVo>> m_dicComboSkill;
    private Dictionary<int, Dictionary<int, SkillBuffVo>> m_dicBuffSkill;

    public SkillsModel()
    {
        m_dicSkill = new Dictionary<int, Engine.SkillInfo>();
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        Byte[] bytes = Singleton<DataManager>.Instance.GetBytes(tableName);

        // With no bytes for the table, the dictionary stays empty and every skill lookup finds
        // nothing.
        if (bytes != null)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(ms);

            // The count is one byte, so the table holds 0 to 255 records, each read in sequence
            // from the same reader.
            int cnt = br.ReadByte();
            for (int i = 0; i < cnt; i++)
            {
                InitSkillConfig(br);
            }
        }
    }

    public void ParseComboSkillConfig(string tableName, string errorTips)
    {
        List<SkillComboVo> skillCombos = TextReader.ReadConfigList<SkillComboVo>(tableName, errorTips);
        // Combo rows nested by id, then lv.
        this.m_dicComboSkill = Engine.GameTools.List2Dictionary<int, int, SkillComboVo>(skillCombos, "id", "lv");
    }

    public void ParseBuffSkillConfig(string tableName, string errorTips)
    {
        List<SkillBuffVo> skillBuffs = TextReader.ReadConfigList<SkillBuffVo>(tableName, errorTips);
        // Buff rows nested by skillId, then skillLv.
        this.m_dicBuffSkill = Engine.GameTools.List2Dictionary<int, int, SkillBuffVo>(skillBuffs, "skillId", "skillLv");
        foreach (int skillId in this.m_dicBuffSkill.Keys)
        {
            foreach (int skilllv in this.m_dicBuffSkill[skillId].Keys)
            {
                // The out arguments write into the stored row, so after this loop every buff list
                // field is non-null, possibly empty.
                this.ParseStr(this.m_dicBuffSkill[skillId][skilllv].buffId1, out this.m_dicBuffSkill[skillId][skilllv].buffId1List);
                this.ParseStr(this.m_dicBuffSkill[skillId][skilllv].buffId2, out this.m_dicBuffSkill[skillId][skilllv].buffId2List);
                this.ParseStr(this.m_dicBuffSkill[skillId][skilllv].buffId3, out this.m_dicBuffSkill[skillId][skilllv].buffId3List);
            }
        }
    }

    /// <summary>
    /// Splits a '|'-separated id string, for example "101|102" into [101, 102]. Null or empty text
    /// gives an empty list. A non-numeric part makes int.Parse throw.
    /// </summary>
    public void ParseStr(string srcStr, out List<int> buffIdList)
    {
        buffIdList = new List<int>();
        if (!string.IsNullOrEmpty(srcStr))
        {
            string[] tmp = srcStr.Split('|');
            for (int i = 0; i < tmp.Length; i++)
            {
                buffIdList.Add(int.Parse(tmp[i]));
            }
        }
    }

    private void InitSkillConfig(BinaryReader br)
    {
        Engine.SkillInfo v = new Engine.SkillInfo();
        v.Read(br);
        m_dicSkill[v.id] = v;
    }

    /// <summary>
    /// 获取技能Vo
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Engine.SkillInfo GetSkillInfo(int id)
    {
        Engine.SkillInfo v = m_dicSkill.GetValue(id);       
        return v;
    }

    public float GetSkillCD(int id, int lv)
    {
        Engine.SkillInfo vo = GetSkillInfo(id);
        if (vo != null)
        {
            // Level handling is done by SkillInfo.GetCD. An unknown skill id gives a cooldown of
            // 0.
            return vo.GetCD(lv);
        }

        return 0;
    }

    public bool IsComboSkill(int comboId)
    {
        // A combo counts as existing when its id has any level rows.
        return m_dicComboSkill.GetValue(comboId) != null;
    }

    public SkillComboVo GetSkillComboVo(int comboId, int lv)
    {
        // Ids of 0 or below give null without reading the dictionary.
        if (comboId > 0)
        {
            Dictionary<int, SkillComboVo> comboVoList = m_dicComboSkill.GetValue(comboId);
            if (comboVoList != null)
            {
                return comboVoList.GetValue(lv);
            }
        }

        return null;
    }

    public SkillBuffVo GetSkillBuffVo(int skillId, int skillLv)
    {
        // Ids of 0 or below give null without reading the dictionary.
        if (skillId > 0)
        {
            Dictionary<int, SkillBuffVo> buffVoList = m_dicBuffSkill.GetValue(skillId);
            if (buffVoList != null)
            {
                return buffVoList.GetValue(skillLv);
            }
        }

        return null;
    }


    public float GetSkillRange(int id, int lv)
    {
        Engine.SkillInfo vo = GetSkillInfo(id);
        if (vo != null)
        {
            // Returns the range of the first bullet event met in eventDict enumeration order,
            // across all states.
            foreach (KeyValuePair<SKILL_STATE_TYPE, List<BaseSkillEvent>> pair in vo.eventDict)
            {
                List<BaseSkillEvent> events = pair.Value;
                for (int i = 0; i < events.Count; i++)
                {
                    BaseSkillEvent t = events[i];
                    if (t is SkillEventBullet)
                        return (t as SkillEventBullet).GetRange(lv);
                }
            }
        }

        // Default when the skill is unknown or has no bullet event.
        return 1;
    }

    public float GetSkillSpeed(int id, int lv)
    {
        Engine.SkillInfo vo = GetSkillInfo(id);
        if (vo != null)
        {
            foreach (KeyValuePair<SKILL_STATE_TYPE, List<BaseSkillEvent>> pair in vo.eventDict)
            {
                List<BaseSkillEvent> events = pair.Value;
                for (int i = 0; i < events.Count; i++)
                {
                    BaseSkillEvent t = events[i];
                    // Returns the speed of the first bullet event met. When none is found, the
                    // fallback is 5.
                    if (t is SkillEventBullet)
                        return (t as SkillEventBullet).GetSpeed(lv);
                }
            }
        }

        return 5;
    }

    public float GetSkillFitRadius(int id, int lv)
    {
        Engine.SkillInfo vo = GetSkillInfo(id);
        if (vo != null)
        {
            foreach (KeyValuePair<SKILL_STATE_TYPE, List<BaseSkillEvent>> pair in vo.eventDict)
            {
                List<BaseSkillEvent> events = pair.Value;
                for (int i = 0; i < events.Count; i++)
                {
                    BaseSkillEvent t = events[i];
                    // Uses the first AOE event's aoeLength. lv does not affect the result, and the
                    // fallback is 1.
                    if (t is SkillEventAOE)
                        return (t as SkillEventAOE).aoeLength;
                }
            }
        }

        return 1;
    }

    public List<int> GetSkillEffectList(int skillId)
    {
        List<int> skillEffectList = new List<int>();
        Engine.SkillInfo vo = GetSkillInfo(skillId);
        if (vo != null)
        {
            foreach (KeyValuePair<SKILL_STATE_TYPE, List<BaseSkillEvent>> pair in vo.eventDict)
            {
                List<BaseSkillEvent> events = pair.Value;
                for (int i = 0; i < events.Count; i++)
                {
                    // Each event appends its own effect ids into the shared list, so one list
                    // gathers ids from every state and event.
                    events[i].SearchUsedEffect(ref skillEffectList);
                }
            }
        }
        return skillEffectList;
    }

    public List<string> GetSkillSoundList(int skillId)
    {
        List<string> skillSoundList = new List<string>();
        Engine.SkillInfo vo = GetSkillInfo(skillId);
        if (vo != null)
        {
            foreach (KeyValuePair<SKILL_STATE_TYPE, List<BaseSkillEvent>> pair in vo.eventDict)
            {
                List<BaseSkillEvent> events = pair.Value;
                for (int i = 0; i < events.Count; i++)
                {
                    // Each event appends its sound names into the shared list, following the same
                    // walk as GetSkillEffectList.
                    events[i].SearchUsedSound(ref skillSoundList);
                }
            }
        }
        return skillSoundList;
    }
}

/// <summary>
/// One buff table row, with up to three buff groups, each having a raw id string, an icon, a
/// lifetime and a cooldown.
/// </summary>
[Serializable]
public class SkillBuffVo
{
    public int skillId;
    public int skillLv;
    public string buffId1;
    public string buffIcon1;
    public float icon1LifeTime;
    public float icon1CD;
    public string buffId2;
    public string buffIcon2;
    public float icon2LifeTime;
    public float icon2CD;
    public string buffId3;
    public string buffIcon3;
    public float icon3LifeTime;
    public float icon3CD;
    /// <summary>
    /// Parsed from buffId1 to buffId3 by ParseStr, not read from the table.
    /// </summary>
    public List<int> buffId1List;
    public List<int> buffId2List;
    public List<int> buffId3List;
}

/// <summary>
/// One combo table row, stored by id and lv. It lists up to three skills and two type values.
/// </summary>
public class SkillComboVo
{
    public int id;
    public int lv;
    public int skill1;
    public int type1;
    public int skill2;
    public int type2;
    public int skill3;
}
