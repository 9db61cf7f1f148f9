/*
 * Loads weapon config rows keyed by id and resolves a weapon's spread skill by slot.
 * GetWeaponConfig logs an error and returns null for an unknown id. GetWeaponSpreadSkill fills the
 * weapon's SpreadSkillsDict from the comma-separated spreadSkills string on first use, numbering
 * slots from 1. It then reads the requested slot, and returns 0 for an unknown weapon.
 */
using System.Collections.Generic;
using System;
using Engine;

/// <summary>
/// 武器管理类
/// </summary>
public class WeaponModel : BaseModel
{
    private Dictionary<int, WeaponVo> m_dicWeapon;

    public void ParseWeaponConfig(string tableName, string errorTips)
    {
        // m_dicWeapon stays null until this runs, so lookups need it first.
        m_dicWeapon = TextReader.ReadConfigs<int, WeaponVo>(tableName, errorTips);
    }

    /// <summary>
    /// 获取武器配置
    /// </summary>
    public WeaponVo GetWeaponConfig(int id)
    {
        WeaponVo wvo = m_dicWeapon.GetValue(id);
        if (wvo == null)
        {
            Logger.LogError(String.Format("[id={0}]This weaponVo does not exist!!", id));
        }
        return wvo;
    }


    /// <summary>
    /// 获取武器散射量
    /// </summary>
    public int GetWeaponSpreadSkill(int weaponId,int type)
    {
        WeaponVo wVo = GetWeaponConfig(weaponId);
        if (wVo != null)
        {
            // A filled dictionary means the string was already parsed for this weapon and is
            // reused.
            if (wVo.SpreadSkillsDict.Count > 0)
                return wVo.SpreadSkillsDict.GetValue(type);
            else
            {
                // A null string becomes empty; Split then yields one empty entry, TryParse leaves
                // it 0, and slot 1 maps to 0. "101,102" gives {1: 101, 2: 102}.
                string[] spreadSkills = (wVo.spreadSkills ?? "").Split(',');
                if (spreadSkills != null && spreadSkills.Length > 0)
                {
                    for (int i = 0; i < spreadSkills.Length; i++)
			        {
                        int skill;
                        int.TryParse(spreadSkills[i], out skill);
                        // Slots start at 1, so type 1 selects the first listed skill.
                        wVo.SpreadSkillsDict.Add(i + 1, skill);
			        }
                    return wVo.SpreadSkillsDict.GetValue(type);
                }
            }
        }
        return 0;
    }
}
