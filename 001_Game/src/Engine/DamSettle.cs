/*
 * Turns character attributes into a battle score and into hit damage figures for normal,
 * percent-of-max-HP, boss armor and PvP cases. The constructor reads every weight once from
 * DataEntry.roleModel.GetAttrFactor, and the fields are readonly, so an instance keeps the same
 * factors for its whole life. Reached through Singleton<DamSettle>, so the table must be loaded
 * before the first Instance access. The methods are pure arithmetic over these factors and share
 * no other state; SkillSettle chains them: base damage, then optional PvP scaling, then the boss
 * HP/armor split.
 */
using UnityEngine;

/// <summary>
/// 伤害计算
/// </summary>

namespace Engine
{
    public class DamSettle : Singleton<DamSettle>
    {
        public readonly float f_maxhp;      // 属性(生命)
        public readonly float f_att;        // 属性(攻击力)
        public readonly float f_def;        // 属性(防御)
        public readonly float f_crit;       // 属性(暴击率)
        public readonly float f_critdam;    // 属性(暴击伤害)
        public readonly float f_hit;        // 属性(命中)
        public readonly float f_block;      // 属性(格挡)
        public readonly float f_daminc;     // 属性(增伤)
        public readonly float f_damdec;     // 属性(减伤)
        public readonly float f_pojia;      // 属性(破甲)
        public readonly float f_pojiadam;   // 属性(破甲伤害)
        public readonly float f_adddam;     // 属性(附加伤害)
        public readonly float f_pvp;        // 属性(pvp战力)
        public readonly float f_antipvp;    // 属性(pvp抵抗)
        /// <summary>
        /// f_hapvp and f_haantipvp are used only by GetPvpDamValue, as multiplier and divisor of
        /// the base damage; neither is part of the battle score.
        /// </summary>
        public readonly float f_hapvp;
        public readonly float f_haantipvp;


        public readonly float f_damagefactor1;    // 攻击等效伤害力
        public readonly float f_damagefactor2;    // 攻击获取有效攻击力的倍数
        public readonly float f_damagefactor3;    // 防御获取有效攻击力的倍数
        /// <summary>
        /// Share of a boss hit taken by armor; GetBossArmorDamValue gives this share to armor and
        /// GetBossHpDamValue gives the rest to HP.
        /// </summary>
        public readonly float f_damagearmordecfactor; // 护甲对生命伤害的减免比例

        /// <summary>
        /// Each field is one GetAttrFactor lookup keyed by the matching ATTRI value; a changed
        /// table is only seen by a new instance.
        /// </summary>
        public DamSettle()
        {
            f_maxhp = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_MAXHP);
            f_att = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_ATT);
            f_def = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_DEF);
            f_crit = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_CRIT);
            f_critdam = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_CRITDAM);
            f_hit = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_HIT);
            f_block = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_BLOCK);
            f_daminc = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_DAMINC);
            f_damdec = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_DAMDEC);
            f_pojia = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_POJIA);
            f_pojiadam = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_POJIADAM);
            f_adddam = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_ADDDAM);
            f_pvp = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_PVP);
            f_antipvp = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_ANTIPVP);
            f_hapvp = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_HAPVP);
            f_haantipvp = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_HAANTIPVP);

            f_damagefactor1 = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_DAMAGEFACTOR1);
            f_damagefactor2 = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_DAMAGEFACTOR2);
            f_damagefactor3 = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_DAMAGEFACTOR3);
            f_damagearmordecfactor = DataEntry.roleModel.GetAttrFactor((int)ATTRI.ATT_DAMAGEARMORDECFACTOR);
        }

        //获取战力分(最大生命 攻击 防御 暴击 暴击伤害 命中 格挡 增伤 减伤 破甲 破甲伤害 附加伤害 pvp战力 pvp抵抗)
        public int GetBtScoreValue(float maxhp, float att, float def, float crit, float critdam, float hit, float block, float daminc, float damdec, float pojia, float pojiadam,
                                    float adddam, float pvp, float antipvp)
        {
            // Weighted sum of the fourteen stats, floored toward negative infinity. Example:
            // f_maxhp 0.1 with maxhp 1000 gives 100, f_att 2 with att 50 gives 100, other terms 0,
            // so the score is 200; a total of -0.5 would floor to -1.
            return Mathf.FloorToInt(f_maxhp * maxhp + f_att * att + f_def * def + f_crit * crit + f_critdam * critdam + f_hit * hit + f_block * block + f_daminc * daminc +
                                    f_damdec * damdec + f_pojia * pojia + f_pojiadam * pojiadam + f_adddam * adddam + f_pvp * pvp + f_antipvp * antipvp);
        }

        public float GetBaseDamValue(float att, float def, float damAadd, float damIncFactor, float damDecFactor, float critFactor, float skillHpFactor, float skillHpFixed)
        {
            // att²/(f2·att + f3·def) grows roughly linearly with attack and shrinks as defense
            // rises. Example with all three factors 1, att 100 and def 100: 10000/200 = 50.
            float damvalue = f_damagefactor1 * (att * att / (f_damagefactor2 * att + f_damagefactor3 * def));      // 获得攻击基础伤害
            // Continuing the example: damInc 0.2, damDec 0.1 and damAadd 10 give 50·1.1+10 = 65.
            // SkillSettle passes critFactor 0 on a normal hit and critdam+1 on a crit, so a crit
            // with critdam 0.5 multiplies by 2.5.
            damvalue = (damvalue * (1 + damIncFactor - damDecFactor) + damAadd) * (1 + critFactor);
            // Skill scaling comes last, so the flat skill value is not affected by crit or damage
            // bonuses: factor 1.5 and fixed 5 turn 65 into 102.5.
            damvalue = skillHpFactor * damvalue + skillHpFixed;

            return damvalue;
        }

        /// <summary>
        /// Percent-of-max-HP damage, with no attack, defense, crit or bonus terms. Example: maxHp
        /// 10000, percent 0.05, fixed 20 gives 520.
        /// </summary>
        public float GetBaseDamValue(float maxHp, float skillHpPercent, float skillHpFixed)
        {
            float damvalue = maxHp * skillHpPercent + skillHpFixed;
            return damvalue;
        }

        /// <summary>
        /// HP share of a boss hit. With factor 0.3, 100 damage leaves 70 for HP.
        /// </summary>
        public float GetBossHpDamValue(float baseDam)
        {
            float damvalue = baseDam * (1 - this.f_damagearmordecfactor);
            return damvalue;
        }

        /// <summary>
        /// Armor share of the same hit plus the armor-break bonus: 100·0.3 + 10 = 40. Without the
        /// bonus, this and GetBossHpDamValue add back up to the input.
        /// </summary>
        public float GetBossArmorDamValue(float hp, float pojiaDam)
        {
            float damvalue = hp * this.f_damagearmordecfactor + pojiaDam;
            return damvalue;
        }

        public float GetPvpDamValue(float baseDam, float pvp, float antipvp)
        {
            // Base damage is scaled by f_hapvp/f_haantipvp, and then the attacker's pvp and the
            // defender's antipvp values are both added. Example: 100·2/4 + 5 + 3 = 58.
            float damvalue = baseDam * f_hapvp / f_haantipvp + pvp + antipvp;
            return damvalue;
        }
    }
}
