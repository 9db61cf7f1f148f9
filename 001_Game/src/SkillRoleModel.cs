/*
 * Holds per-role skill configuration and the player's server-sent skill list, and joins the two.
 * ParseConfig reads the role skill table and the fixed skill level effect table. From the role
 * skill table it builds an index of role proto, then epos, then order, pointing to a skill id, and
 * turns each row's position and rotation text into vectors. The constructor registers two protocol
 * listeners: one replaces the skill list and the other updates a single skill's level. The query
 * methods then combine that list with this config and with the role, weapon and skill models in
 * DataEntry. ParseConfig must run before any config lookup.
 */
using Engine;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class SkillRoleModel : BaseModel
{
    /// <summary>
    /// Role skill rows nested by role proto, then skill id, as the loops in ParseConfig read them.
    /// This stays null until ParseConfig runs.
    /// </summary>
    private Dictionary<int, Dictionary<int, SkillRoleVo>> m_dicSkillRole;
    /// <summary>
    /// Index filled in ParseConfig: role proto, then epos, then order, giving the skill id. For
    /// example, a row with roleProto 1, epos 2, order 3 and skillId 50 sets [1][2][3] = 50.
    /// </summary>
    private Dictionary<int, Dictionary<int, Dictionary<int, int>>> m_dicRoleEpos;
    /// <summary>
    /// The player's skills as last sent by the server. It starts empty, and OnRetRoleSkillList
    /// replaces the whole list.
    /// </summary>
    List<Proto_skillInfo> m_roleSkillList;
    /// <summary>
    /// Level effect rows keyed by id, then sectionid. GetSkillLvEffectVo reads them.
    /// </summary>
    private Dictionary<int, Dictionary<int, SkillLvEffectVo>> m_dicSkillLvEffect;

    public SkillRoleModel()
    {
        this.m_roleSkillList = new List<Proto_skillInfo>();
        this.m_dicRoleEpos = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
        // Listeners are registered at construction, so skill replies update this model from the
        // moment it exists.
        this.AddListeners();
    }

    //解析数据
    public void ParseConfig(string tableName, string errorTips)
    {
        List<SkillRoleVo> skillroles = TextReader.ReadConfigList<SkillRoleVo>(tableName, errorTips);
        m_dicSkillRole = Engine.GameTools.List2Dictionary<int, int, SkillRoleVo>(skillroles, "roleProto", "skillId");
        foreach (int protoId in m_dicSkillRole.Keys)
        {
            m_dicRoleEpos[protoId] = new Dictionary<int, Dictionary<int, int>>();
            foreach (int skillId in m_dicSkillRole[protoId].Keys)
            {
                // The out arguments write straight into the stored row's fields, so the parsed
                // vectors live on the cached rows themselves.
                ParseConfigVector(m_dicSkillRole[protoId][skillId].position, out m_dicSkillRole[protoId][skillId].VecPos);
                ParseConfigVector(m_dicSkillRole[protoId][skillId].rotation, out m_dicSkillRole[protoId][skillId].VecRota);
                // Groups the role's skills by epos and creates the inner order map the first time
                // an epos is seen.
                if (m_dicRoleEpos[protoId].ContainsKey(m_dicSkillRole[protoId][skillId].epos))
                {
                    // Dictionary.Add throws if two skills of one role share both epos and order,
                    // so that pair must be unique per role in the table.
                    m_dicRoleEpos[protoId][m_dicSkillRole[protoId][skillId].epos].Add(m_dicSkillRole[protoId][skillId].order, skillId);
                }
                else
                {
                    m_dicRoleEpos[protoId].Add(m_dicSkillRole[protoId][skillId].epos, new Dictionary<int, int>());
                    m_dicRoleEpos[protoId][m_dicSkillRole[protoId][skillId].epos].Add(m_dicSkillRole[protoId][skillId].order, skillId);
                }
            }
        }

        // The table name and error tip are fixed here rather than passed in like the role skill
        // table.
        List<SkillLvEffectVo> skillLvEffects = TextReader.ReadConfigList<SkillLvEffectVo>("skillLvEffect_conf", "技能等级效果");
        this.m_dicSkillLvEffect = Engine.GameTools.List2Dictionary<int, int, SkillLvEffectVo>(skillLvEffects, "id", "sectionid");
    }

    /// <summary>
    /// Parses "x,y,z" with the invariant culture, so a dot is the decimal separator on any device
    /// locale. Null text leaves Vector3.zero. For example, "1.5,0,-2" gives (1.5, 0, -2).
    /// </summary>
    public void ParseConfigVector(string Str, out Vector3 Vec)
    {
        Vec = Vector3.zero;
        if (Str == null)
        { }
        else
        {
            string[] tmp = Str.Split(',');
            for (int i = 0; i < tmp.Length; i++)
            {
                // Only the first three parts are used and any extra parts are ignored. Text with
                // fewer than three parts, or a non-numeric part, throws.
                Vec = new Vector3(float.Parse(tmp[0], CultureInfo.InvariantCulture), float.Parse(tmp[1], CultureInfo.InvariantCulture), float.Parse(tmp[2], CultureInfo.InvariantCulture));
            }
        }
    }

    #region 网络交互

    public void AddListeners()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_RetRoleSkill, OnRetRoleSkillList);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_RetRoleSkillUp, OnRetRoleSkillUp);
    }

    public void RemoveListeners()
    {
    }

    /// <summary>
    /// 返回角色技能清单
    /// </summary>
    /// <param name="protocalData"></param>
    public void OnRetRoleSkillList(ProtoBase protocalData)
    {
        // The `as` cast gives null if the message is of another type.
        Proto_S2C_Role_RetRoleSkill data = protocalData as Proto_S2C_Role_RetRoleSkill;
        // Replaces the list reference, so levels set earlier through SetRoleSkillList are
        // superseded by the server's list.
        this.m_roleSkillList = data.skillList;
    }

    /// <summary>
    /// 角色技能升级
    /// </summary>
    /// <param name="protocalData"></param>
    public void OnRetRoleSkillUp(ProtoBase protocalData)
    {
        Proto_S2C_Role_RetRoleSkillUp data = protocalData as Proto_S2C_Role_RetRoleSkillUp;
        // A new object replaces the entry, so objects earlier returned by GetRoleSkillInfo still
        // hold the old level.
        Proto_skillInfo skillInfo = new Proto_skillInfo();
        skillInfo.skillId = data.skillId;
        skillInfo.lv = data.lv;
        this.SetRoleSkillList(skillInfo);
        // Lua receives the raw reply after the local list has been updated.
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_SKILL_UP_RESULT, data);
        // Recomputes upgradeability after the update. Reminder 11039 is turned on if at least one
        // skill can still level up, and off otherwise.
        if (DataEntry.skillRoleModel.GetCanUpgradeRoleSkillList().Count > 0)
        {
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11039);
        }
        else
        {
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_OFF, 11039);
        }
    }
    #endregion
    /// <summary>
    /// 根据技能Id，获取技能信息
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public Proto_skillInfo GetRoleSkillInfo(int skillId)
    {
        // Linear search: the first entry with the id is returned, or null if the player's list
        // lacks it.
        for (int i = 0; i < this.m_roleSkillList.Count; i++)
        {
            if (this.m_roleSkillList[i].skillId == skillId)
            {
                return this.m_roleSkillList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 设置角色技能属性
    /// </summary>
    /// <param name="skillInfo"></param>
    public void SetRoleSkillList(Proto_skillInfo skillInfo)
    {
        // Replaces every entry with the same skill id. An id not already in the list is not added.
        for (int i = 0; i < this.m_roleSkillList.Count; i++)
        {
            if (this.m_roleSkillList[i].skillId == skillInfo.skillId)
            {
                this.m_roleSkillList[i] = skillInfo;
            }
        }
    }
    /// <summary>
    /// 获取角色当前职业，不同正副手的技能列表
    /// </summary>
    /// <param name="roleProto"></param>
    /// <param name="epos"></param>
    /// <returns></returns>
    public Dictionary<int, int> GetRoleEposSkillList(int roleProto, int epos)
    {
        // Both keys are checked so the indexer below cannot throw.
        if (this.m_dicRoleEpos.ContainsKey(roleProto)
            && this.m_dicRoleEpos[roleProto].ContainsKey(epos))
        {
            // Returns the stored dictionary itself, not a copy, so changes made by a caller alter
            // the model's index.
            return this.m_dicRoleEpos[roleProto][epos];
        }
        else
        {
            Logger.LogError("传入的玩家职业和正副手ID不对");
            // Callers get null after the error is logged and must handle it.
            return null;
        }

    }

    public List<int> GetEposSkillList(int roleProto, int epos)
    {
        Dictionary<int, int> eposSkillList = this.GetRoleEposSkillList(roleProto, epos);
        // Values come out in dictionary enumeration order, not sorted by the order key. An unknown
        // role/epos pair gives a null dictionary here, which makes this line throw.
        return new List<int>(eposSkillList.Values);
    }

    public SkillRoleVo GetSkillRoleVo(int protoId, int skillId)
    {
        return (this.m_dicSkillRole.GetValue(protoId)).GetValue(skillId);
    }

    /// <summary>
    /// 获取技能效果描述
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="sectionId"></param>
    /// <returns></returns>
    public SkillLvEffectVo GetSkillLvEffectVo(int skillId, int sectionId)
    {
        // Uses plain indexers, so a missing skill id or section id throws KeyNotFoundException.
        return this.m_dicSkillLvEffect[skillId][sectionId];
    }

    /// <summary>
    /// 获取技能位置上的技能信息
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Proto_skillInfo GetRoleSkillInfoByPos(int pos)
    {
        // pos is an order key inside the current role's epos group, taken from the role model's
        // current ProtoId and Epos.
        Dictionary<int, int> roleSkill = DataEntry.skillRoleModel.GetRoleEposSkillList(DataEntry.roleModel.ProtoId, DataEntry.roleModel.Epos);
        // Throws if no skill sits at that order. It returns null if the server list does not hold
        // that skill.
        return DataEntry.skillRoleModel.GetRoleSkillInfo(roleSkill[pos]);
    }
    /// <summary>
    /// 获取角色身上所有的技能Id
    /// </summary>
    /// <returns></returns>
    public List<int> GetRoleAllSkill()
    {
        List<int> allSkill = new List<int>();
        // Lists every configured skill of the current role, whether or not the server list
        // contains it.
        Dictionary<int, SkillRoleVo> roleSkill = this.m_dicSkillRole.GetValue(DataEntry.roleModel.ProtoId);

        if (roleSkill != null)
        {
            foreach (KeyValuePair<int, SkillRoleVo> item in roleSkill)
            {
                allSkill.Add(item.Value.skillId);
            }
        }

        // The equipped weapon's skill is appended last when its config is found. Its id may repeat
        // one already in the list.
        WeaponVo weaponVo = DataEntry.weaponModel.GetWeaponConfig(DataEntry.roleModel.Weapon);

        if (weaponVo != null)
        {
            allSkill.Add(weaponVo.skillId);
        }
        return allSkill;
    }

    /// <summary>
    /// 根据职业和技能区域，返回该区域的技能列表
    /// </summary>
    /// <param name="protoId"></param>
    /// <param name="epos"></param>
    /// <returns></returns>
    public List<Proto_skillInfo> GetRoleSkillListByPos(int protoId, int epos)
    {
        List<Proto_skillInfo> retList = new List<Proto_skillInfo>();
        foreach (Proto_skillInfo skillInfo in this.m_roleSkillList)
        {
            // Keeps server entries whose config row for protoId has the requested epos. Entries
            // with no row found are skipped.
            SkillRoleVo skillRoleVo = this.GetSkillRoleVo(protoId, skillInfo.skillId);
            if (skillRoleVo != null
                && skillRoleVo.epos == epos)
            {
                retList.Add(skillInfo);
            }
        }
        return retList;
    }
    /// <summary>
    /// 获取所有可升级的角色技能列表
    /// </summary>
    /// <returns></returns>
    public List<Proto_skillInfo> GetCanUpgradeRoleSkillList()
    {
        List<Proto_skillInfo> retList = new List<Proto_skillInfo>();
        foreach (Proto_skillInfo skillInfo in this.m_roleSkillList)
        {
            // Level requirements come from the current level's row, while the existence of the lv
            // + 1 row decides whether there is a next level. Example: a skill at lv 3 qualifies if
            // a lv 4 row exists, the role level is at least the lv 3 row's rolelv, gold is at
            // least its needGold, and the role row has canLvup 1.
            SkillVo skillVo = DataEntry.skillModel.GetSkillConfig(skillInfo.skillId, skillInfo.lv);
            SkillVo nextSkillVo = DataEntry.skillModel.GetSkillConfig(skillInfo.skillId, skillInfo.lv + 1);
            if (nextSkillVo != null
                && DataEntry.roleModel.Lv >= skillVo.rolelv
                && DataEntry.roleModel.GetMoneyValue(MoneyType.GOLD) >= skillVo.needGold
                && this.m_dicSkillRole[DataEntry.roleModel.ProtoId][skillInfo.skillId].canLvup == 1)
            {
                retList.Add(skillInfo);
            }
        }
        return retList;
    }
}

/// <summary>
/// One row of the skill level effect table. GetKey returns id alone, while the model groups rows by
/// id and sectionid.
/// </summary>
[Serializable]
public class SkillLvEffectVo : IConfig<int>
{
    public int id;
    public int sectionid;
    public int sectionlv;
    public string desc;
    public string iconid;

    public int GetKey()
    {
        return this.id;
    }
}

/// <summary>
/// One row of the role skill table. GetKey returns roleProto, not skillId, so one key is shared by
/// all of a role's rows.
/// </summary>
[Serializable]
public class SkillRoleVo : IConfig<int>
{
    public int roleProto;
    public int skillId;
    /// <summary>
    /// GetCanUpgradeRoleSkillList only offers a skill whose value here is exactly 1.
    /// </summary>
    public int canLvup;
    public int order;
    public int epos;
    public int skillicon;
    public string position;
    public string rotation;
    /// <summary>
    /// Filled from position and rotation by ParseConfigVector during ParseConfig, not read from the
    /// table.
    /// </summary>
    public Vector3 VecPos;
    public Vector3 VecRota;
    public int GetKey()
    {
        return this.roleProto;
    }
}
