/*
 * Settles one skill hit from an attacker on a defender, using this singleton's fields as scratch
 * state. Enter fills the fields and rolls block against an enemy camp. An unblocked hit then runs
 * CalculateBase (crit, base or percent damage, PvP scaling), CalculateBuff (Hit/Hited buff
 * events), CalculateFinal (buff multiplier and boss armor split), SettleDefender and
 * SettleAttacker (vampire and counter on HP and armor). After that it handles death, applies the
 * skill's buffs and calls Reset. The public factor fields are read after the buff events fire and
 * restored to defaults by Reset after every hit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Buff;
using Engine;

/// <summary>
/// 技能结算
/// </summary>
public class SkillSettle : Singleton<SkillSettle>
{
    /// <summary>
    /// The attacker may be null; buff events, vampire, counter and skill buffs are then skipped,
    /// but damage still lands.
    /// </summary>
    public EntityBase kAttacker;
    public EntityBase kDefender;
    public int camp = 0;
    /// <summary>
    /// Attacker stats indexed by ATTRI and read without a null check on the damage path.
    /// </summary>
    public float[] attackerAttrs;
    public List<SkillBuffData> listBuff;

    /// <summary>
    /// Base values come from CalculateBase; the final values are what SettleDefender applies to the
    /// defender's HP and armor.
    /// </summary>
    public float fBaseHp = 0;
    public float fBaseArmor = 0;
    public float fFinalHp = 0;
    public float fFinalArmor = 0;

    public float fSkillHpFixed = 0;
    public float fSkillHpFactor = 0;
    public float fSkillHpPercent = 0;
    public float fSkillArmorFixed = 0;
    public float fSkillArmorFactor = 0;
    public float fSkillArmorPercent = 0;

    /// <summary>
    /// Set by Enter from a positive HP percent; it selects max-HP damage and skips crit, PvP and
    /// the buff multiplier.
    /// </summary>
    public bool isPersent = false;
    private float m_buffDamFactor = 1;
    /// <summary>
    /// Reads are clamped at 0, so a negative value set by anyone cancels the damage instead of
    /// healing.
    /// </summary>
    public float buffDamFactor
    {
        get { return Mathf.Max(0, m_buffDamFactor); }
        set { m_buffDamFactor = value; }
    }

    /// <summary>
    /// The vampire and counter settlements in SettleAttacker apply only when these flags are true.
    /// </summary>
    public bool bVampireHp = false;
    public bool bCounterHp = false;

    // hp动态参数
    public float fBaseHpFactor = 0;             // 基础HP加成系数
    public float fBaseHpFix = 0;                // 基础HP加成固定值
    public float fFinalHpFactor = 1f;           // 最终HP加成系数
    // 自定义
    public float fHpSkillFactor = 1;            // 技能系数
    public float fHpOtherFactor = 1;            // 其他加成系数
    // 计算出来的加成
    public float fBaseHpCriticalFactor = 0;     // 基础HP暴击加成
    public float fBaseHpVampireFactor = 0;      // 基础HP吸血加成
    public float fBaseHpVampireFix = 0;         // 基础HP吸血加成
    public float fFinalHpVampireFactor = 0;     // 最终HP吸血加成
    public float fBaseHpCounterFactor = 0;      // 基础HP反伤加成
    public float fBaseHpCounterFix = 0;         // 基础HP反伤加成
    public float fFinalHpCounterFactor = 0;     // 最终HP反伤加成

    public bool bVampireArmor = false;
    public bool bCounterArmor = false;
    // Armor动态参数
    public float fBaseArmorFactor = 0;          // 基础Armor加成系数
    public float fBaseArmorFix = 0;             // 基础Armor加成固定值
    public float fFinalArmorFactor = 1f;        // 最终Armor加成系数
    // 自定义
    public float fArmorSkillFactor = 1;         // 技能系数
    public float fArmorOtherFactor = 1;         // 其他加成系数
    // 计算出来的加成
    public float fBaseArmorCriticalFactor = 0;  // 基础Armor暴击加成
    public float fBaseArmorVampireFactor = 0;   // 基础Armor吸血加成
    public float fBaseArmorVampireFix = 0;      // 基础Armor吸血加成
    public float fFinalArmorVampireFactor = 0;  // 最终Armor吸血加成
    public float fBaseArmorCounterFactor = 0;   // 基础Armor反伤加成
    public float fBaseArmorCounterFix = 0;      // 基础Armor反伤加成
    public float fFinalArmorCounterFactor = 0;  // 最终Armor反伤加成

    /// <summary>
    /// Hit geometry stored by Enter for the direction- and position-based buffs.
    /// </summary>
    Vector3 vec3SrcPos;
    Vector3 vec3HitPos;
    Vector3 vec3HitDir;
    /// <summary>
    /// Bit flags of EHitType: NORMAL at start, with CRICTICAL and PIJIA OR-ed in by the rolls.
    /// </summary>
    int type;

    public SkillSettle()
    {
        listBuff = new List<SkillBuffData>();
    }

    /// <summary>
    /// Restores each field to its default so the next hit starts clean; type, isPersent and the
    /// positions are not reset because Enter overwrites them.
    /// </summary>
    void Reset()
    {
        this.kAttacker = null;
        kDefender = null;
        this.attackerAttrs = null;
        this.camp = 0;

        this.fBaseHp = 0;
        this.fFinalHp = 0;
        this.fBaseArmor = 0;
        this.fFinalArmor = 0;

        this.fSkillHpFixed = 0;
        this.fSkillHpFactor = 0;
        this.fSkillHpPercent = 0;
        this.fSkillArmorFixed = 0;
        this.fSkillArmorFactor = 0;
        this.fSkillArmorPercent = 0;

        this.buffDamFactor = 1;
        this.listBuff.Clear();

        this.bVampireHp = false;
        this.bCounterHp = false;

        this.fBaseHpFactor = 0;
        this.fBaseHpFix = 0;
        this.fFinalHpFactor = 1;
        this.fHpSkillFactor = 1;
        this.fHpOtherFactor = 1;
        this.fBaseHpCriticalFactor = 0;
        this.fBaseHpVampireFactor = 0;
        this.fBaseHpVampireFix = 0;
        this.fFinalHpVampireFactor = 0;
        this.fBaseHpCounterFactor = 0;
        this.fBaseHpCounterFix = 0;
        this.fFinalHpCounterFactor = 0;


        this.bVampireArmor = false;
        this.bCounterArmor = false;
        this.fBaseArmorFactor = 0;
        this.fBaseArmorFix = 0;
        this.fFinalArmorFactor = 1;
        this.fArmorSkillFactor = 1;
        this.fArmorOtherFactor = 1;
        this.fBaseArmorCriticalFactor = 0;
        this.fBaseArmorVampireFactor = 0;
        this.fBaseArmorVampireFix = 0;
        this.fFinalArmorVampireFactor = 0;
        this.fBaseArmorCounterFactor = 0;
        this.fBaseArmorCounterFix = 0;
        this.fFinalArmorCounterFactor = 0;
    }

    /// <summary>
    /// The whole hit runs synchronously inside this call, and the shared fields are reset before it
    /// returns.
    /// </summary>
    public void Enter(EntityBase kAttacker, EntityBase kDefender, int camp, float[] attackerAttrs, float fFixHp, float fHpPercent, float fHpFactor, List<SkillBuffData> listBuff, Vector3 vec3SrcPos, Vector3 vec3HitPos, Vector3 vec3HitDir, SkillProgress.ON_CRIT onCrit)
    {
        // Returning here skips Reset, which is fine because no field has been written yet.
        if (kDefender.isDead)
            return;

        this.kAttacker = kAttacker;
        this.kDefender = kDefender;
        this.camp = camp;
        this.attackerAttrs = attackerAttrs;

        // The buff list is copied, so the caller's list is left unchanged and is cleared from this
        // copy by Reset.
        if (listBuff != null)
            this.listBuff.AddRange(listBuff);

        fSkillHpFixed = fFixHp;
        fSkillHpFactor = fHpFactor;
        fSkillHpPercent = fHpPercent;
        // Example: fHpPercent 0.05 makes the hit a percent hit; 0 or a negative value keeps it a
        // normal hit.
        isPersent = fSkillHpPercent > 0;

        this.vec3SrcPos = vec3SrcPos;
        this.vec3HitPos = vec3HitPos;
        this.vec3HitDir = vec3HitDir;

        // Added to a field that Reset sets to 0, so the sum holds only this hit's value.
        fBaseHpFix += fFixHp;
        fHpSkillFactor = fHpFactor;

        fBaseArmorFix += 0;
        fArmorSkillFactor = 0;

        type = (int)EHitType.NORMAL;

        // Same-camp targets take no damage and no block roll, but still get the death check and
        // the skill buffs below.
        if (kDefender.camp != camp)
        {
            float fRandom = kDefender.GetAttribute((int)ATTRI.ATT_BLOCK);
            // A block rate of 1 or more always blocks; otherwise a uniform roll below the rate
            // blocks, so 0.25 blocks about a quarter of hits.
            if (fRandom >= 1.0f || UnityEngine.Random.Range(0.0f, 1.0f) < fRandom)
            {
                type = (int)EHitType.BLOCK;

                // A block shows a 0 on the HUD and applies no damage, but the skill's buffs are
                // still added.
                kDefender.ChangeHpHud(0, (int)EHitType.BLOCK);
            }
            else
            {
                kDefender.ShowHitEffect();

                // Order matters: buff events between base and final can change the factor fields
                // that CalculateFinal and the settle methods read.
                CalculateBase(onCrit);

                CalculateBuff();

                CalculateFinal();

                SettleDefender();

                SettleAttacker();
            }
        }

        // Checked whether the hit was blocked or not; the attacker then picks a new enemy target.
        if (kDefender.isHpZero)
        {
            kDefender.AniDie(kAttacker);
            if (kAttacker != null)
                kAttacker.GetAIMemory().ChooseTarget((int)AICampJudge.enemy, 1, 0); 
        }

        // Runs after the death handling and before Reset, while attacker and defender are still
        // set.
        AddBuff();

        Reset();
    }

    /// <summary>
    /// Buffs marked 自己 go on the attacker and those marked 命中敌人 on the defender; entries of any
    /// other type are ignored.
    /// </summary>
    void AddBuff()
    {
        if (kAttacker == null)
            return;

        for (int i = 0; i < listBuff.Count; i++)
        {
            var sbd = listBuff[i];
            if (SKILL_BUFF_ADD_TYPE.自己 == sbd.type)
            {
                AddBuff(kAttacker, kAttacker, sbd.id, sbd.rate, sbd.time, vec3HitPos, vec3HitDir);
            }
            else if (SKILL_BUFF_ADD_TYPE.命中敌人 == sbd.type)
            {
                AddBuff(kAttacker, kDefender, sbd.id, sbd.rate, sbd.time, vec3HitPos, vec3HitDir);
            }
        }
    }

    /// <summary>
    /// Rolls the buff's rate, builds it with type-specific arguments taken from the stored hit
    /// fields, and adds it to adder with caster as its source.
    /// </summary>
    public void AddBuff(EntityBase caster, EntityBase adder, int id, float rate, float time, Vector3 pod, Vector3 dir)
    {
        Vector3 srcPos = vec3SrcPos;
        Vector3 hitDir = vec3HitDir;
        Vector3 hitPos = vec3HitPos;

        Buff.BuffBase buffOne = null;
        // A rate of 1 or more always applies; 0.3 applies on about 30% of rolls.
        if (rate >= 1f || UnityEngine.Random.Range(0f, 1f) < rate)
        {
            Vector3 vec3;
            switch (Buff.BuffMgr.Instance.GetBuffType(id))
            {
                // BUFF_54 and BUFF_52 need a horizontal unit direction: y is dropped, and a zero
                // vector is replaced by a random offset around the defender before normalizing.
                case Buff.BuffType.BUFF_54:
                    hitDir.y = 0;
                    if (hitDir == Vector3.zero)
                    {
                        hitDir = UtilsExtends.RandomPos(kDefender.position, 1) - kDefender.position;
                    }
                    hitDir.Normalize();
                    buffOne = Buff.BuffMgr.Instance.CreateBuff(id, caster, UtilsExtends.Vec3ToStr(hitDir, true), hitDir.x, 0f, hitDir.z);
                    break;
                case Buff.BuffType.BUFF_52:
                    hitDir.y = 0;
                    if (hitDir == Vector3.zero)
                    {
                        hitDir = UtilsExtends.RandomPos(kDefender.position, 1) - kDefender.position;
                    }
                    hitDir.Normalize();
                    buffOne = Buff.BuffMgr.Instance.CreateBuff(id, caster, UtilsExtends.Vec3ToStr(hitDir, true), hitDir.x, 0f, hitDir.z);
                    break;
                // BUFF_53 normalizes the full 3D direction and passes only x and z.
                case Buff.BuffType.BUFF_53:
                    hitDir.Normalize();
                    buffOne = Buff.BuffMgr.Instance.CreateBuff(id, caster, UtilsExtends.Vec3ToStr(hitDir, false), hitDir.x, hitDir.z);
                    break;
                // BUFF_104 receives the source position, not the direction.
                case Buff.BuffType.BUFF_104:
                    hitDir.Normalize();
                    buffOne = Buff.BuffMgr.Instance.CreateBuff(id, caster, UtilsExtends.Vec3ToStr(srcPos, true), srcPos.x, srcPos.y, srcPos.z);
                    break;
                // BUFF_58 receives the position of the entity it is added to.
                case Buff.BuffType.BUFF_58:
                    vec3 = adder.position;
                    buffOne = Buff.BuffMgr.Instance.CreateBuff(id, caster, UtilsExtends.Vec3ToStr(vec3, true), vec3.x, vec3.y, vec3.z);
                    break;
                default:
                    buffOne = Buff.BuffMgr.Instance.CreateBuff(id, caster);
                    break;
            }

            if (buffOne != null)
            {
                // time is relative, so adding Time.time makes an absolute expiry; 0 or less keeps
                // the buff's own lifetime.
                if (time > 0)
                {
                    buffOne.SetLifeTime(time + Time.time);
                }
                Buff.BuffMgr.Instance.AddBuff(adder, buffOne, true);
            }
        }
    }

    /// <summary>
    /// Each effect sums base·baseFactor + fix + final·finalFactor and rounds away from zero; all
    /// four are applied only when their flag is set and the attacker exists.
    /// </summary>
    void SettleAttacker()
    {
        //  吸血结算
        float fBaseHpVampire = fBaseHp * fBaseHpVampireFactor + fBaseHpVampireFix + fFinalHp * fFinalHpVampireFactor;
        // Ceil for positive and floor for negative values: 12.3 becomes 13 and -12.3 becomes -13.
        int iBaseHpVampire = 0;
        if (fBaseHpVampire > 0)
        {
            iBaseHpVampire = Mathf.CeilToInt(fBaseHpVampire);
        }
        else
        {
            iBaseHpVampire = Mathf.FloorToInt(fBaseHpVampire);
        }
        if (bVampireHp && kAttacker != null)
        {
            kAttacker.UpdateAttribute((int)ATTRI.ATT_CURHP, iBaseHpVampire, 0.0f, (int)EHitType.NORMAL, null);
        }

        // 反伤结算
        float fBaseHpCounter = fBaseHp * fBaseHpCounterFactor + fBaseHpCounterFix + fFinalHp * fFinalHpCounterFactor;
        int iBaseHpCounter = 0;
        if (fBaseHpCounter > 0)
        {
            iBaseHpCounter = Mathf.CeilToInt(fBaseHpCounter);
        }
        else
        {
            iBaseHpCounter = Mathf.FloorToInt(fBaseHpCounter);
        }
        // Counter damage is taken from the attacker's HP, with the defender passed as its source.
        if (bCounterHp && kAttacker != null)
        {
            kAttacker.UpdateAttribute((int)ATTRI.ATT_CURHP, -iBaseHpCounter, 0.0f, (int)EHitType.NORMAL, kDefender);
        }

        // 吸收结算
        float fBaseArmorVampire = fBaseArmor * fBaseArmorVampireFactor + fBaseArmorVampireFix + fFinalArmor * fFinalArmorVampireFactor;
        // The attacker's armor from the attrs snapshot limits how much negative absorption can
        // remove.
        float sourceArmor = attackerAttrs[(int)ATTRI.ATT_ARMOR];
        int iBaseArmorVampire = 0;
        if (fBaseArmorVampire > 0)
        {
            iBaseArmorVampire = Mathf.CeilToInt(fBaseArmorVampire);
        }
        else
        {
            // Example: -50 absorption against 30 armor is limited to -30.
            fBaseArmorVampire = Mathf.Max(-sourceArmor, fBaseArmorVampire);
            iBaseArmorVampire = Mathf.FloorToInt(fBaseArmorVampire);
        }
        if (bVampireArmor && kAttacker != null)
        {
            kAttacker.UpdateAttribute((int)ATTRI.ATT_ARMOR, iBaseArmorVampire, 0.0f, (int)EHitType.NORMAL, null);
        }

        // 反射结算
        float fBaseArmorCounter = fBaseArmor * fBaseArmorCounterFactor + fBaseArmorCounterFix + fFinalArmor * fFinalArmorCounterFactor;
        sourceArmor = attackerAttrs[(int)ATTRI.ATT_ARMOR];
        int iBaseArmorCounter = 0;
        if (fBaseArmorCounter > 0)
        {
            // Reflected armor damage is capped at the attacker's snapshot armor: 40 against 25
            // armor becomes 25.
            fBaseArmorCounter = Mathf.Min(sourceArmor, fBaseArmorCounter);
            iBaseArmorCounter = Mathf.CeilToInt(fBaseArmorCounter);
        }
        else
        {
            iBaseArmorCounter = Mathf.FloorToInt(fBaseArmorCounter);
        }
        if (bCounterArmor && kAttacker != null)
        {
            kAttacker.UpdateAttribute((int)ATTRI.ATT_ARMOR, -iBaseArmorCounter, 0.0f, (int)EHitType.NORMAL, null);
        }
    }

    /// <summary>
    /// Applies the final HP and armor damage to the defender, rounding away from zero like
    /// SettleAttacker.
    /// </summary>
    void SettleDefender()
    {
        int iFinalHp = 0;
        if (fFinalHp > 0)
        {
            iFinalHp = Mathf.CeilToInt(fFinalHp);
        }
        else
        {
            iFinalHp = Mathf.FloorToInt(fFinalHp);
        }
        // Skipped when both values are exactly 0, so a zero hit sends no HP update.
        if (fBaseHp != 0 || fFinalHp != 0)
        {
            kDefender.UpdateAttribute((int)ATTRI.ATT_CURHP, -iFinalHp, 0.0f, type, kAttacker);
        }

        float curArmor = kDefender.GetAttribute((int)ATTRI.ATT_ARMOR);
        int iFinalArmor = 0;
        if (fFinalArmor > 0)
        {
            // Armor damage is capped at the defender's current armor: 30.2 against 20 armor
            // becomes 20.
            fFinalArmor = Mathf.Min(curArmor, fFinalArmor);
            iFinalArmor = Mathf.CeilToInt(fFinalArmor);
        }
        else
        {
            iFinalArmor = Mathf.FloorToInt(fFinalArmor);
        }

        if (fBaseArmor != 0 || fFinalArmor != 0)
        {
            kDefender.UpdateAttribute((int)ATTRI.ATT_ARMOR, -iFinalArmor, 0.0f, (int)EHitType.NORMAL, null);
        }
    }

    /// <summary>
    /// Buff handlers run once per hit, after base damage and before the final multiplier.
    /// </summary>
    void CalculateBuff()
    {
        if (kAttacker == null)
            return;

        // 攻击者增益结算
        Buff.BuffEventContext attackerContext = new Buff.BuffEventContext();
        attackerContext.trigger = kDefender;
        // Each context names the other party as trigger, so attacker buffs see the defender and
        // defender buffs see the attacker.
        Buff.BuffMgr.Instance.HandleBuffEvent(kAttacker, Buff.BuffEvent.Hit, attackerContext);

        // 被攻击者增益结算
        Buff.BuffEventContext defenderContext = new Buff.BuffEventContext();
        defenderContext.trigger = kAttacker;
        Buff.BuffMgr.Instance.HandleBuffEvent(kDefender, Buff.BuffEvent.Hited, defenderContext);
    }

    /// <summary>
    /// Normal hits roll crit and use the attack/defense formula with PvP scaling in PvP scenes;
    /// percent hits take a share of the defender's max HP without crit or PvP.
    /// </summary>
    void CalculateBase(SkillProgress.ON_CRIT onCrit)
    {
        // 基础伤害计算
        if (!this.isPersent)
        {
            float critfactor = attackerAttrs[(int)ATTRI.ATT_CRIT];          // 当前暴击率
            float cricfactor = 0;

            // A crit rate of 1 or more always crits; onCrit is called before damage is computed.
            if (critfactor >= 1.0f || UnityEngine.Random.Range(0.0f, 1.0f) < critfactor)
            {
                if (onCrit != null)
                {
                    onCrit(kDefender);
                }

                // The +1 means DamSettle multiplies by 2+critdam, so critdam 0.5 triples base
                // damage.
                cricfactor = attackerAttrs[(int)ATTRI.ATT_CRITDAM] + 1;     // 获取暴击基础系数
                type |= (int)EHitType.CRICTICAL;
            }

            fBaseHp = Singleton<Engine.DamSettle>.Instance.GetBaseDamValue(
                                      attackerAttrs[(int)ATTRI.ATT_ATT], 
                                      kDefender.GetAttribute((int)ATTRI.ATT_DEF),
                                      attackerAttrs[(int)ATTRI.ATT_ADDDAM],
                                      attackerAttrs[(int)ATTRI.ATT_DAMINC],
                                      kDefender.GetAttribute((int)ATTRI.ATT_DAMDEC),
                                      cricfactor,
                                      this.fSkillHpFactor,
                                      this.fSkillHpFixed);

            // Only scenes that sceneModel marks as PvP by id get the PvP scaling.
            if (DataEntry.sceneModel.IsPVPSceneById(SceneController.Instance.CurrentScene.Id()))
            {
                fBaseHp = Singleton<Engine.DamSettle>.Instance.GetPvpDamValue(fBaseHp,
                                                                                attackerAttrs[(int)ATTRI.ATT_PVP],
                                                                                kDefender.GetAttribute((int)ATTRI.ATT_ANTIPVP));
            }
        }
        else
        {
            // 根据生命值百分比扣血
            fBaseHp =  Singleton<Engine.DamSettle>.Instance.GetBaseDamValue(
                                      kDefender.GetAttribute((int)ATTRI.ATT_MAXHP), 
                                      this.fSkillHpPercent, 
                                      this.fSkillHpFixed);
        }
    }

    /// <summary>
    /// Turns base damage into final HP damage and, for bosses with armor, splits it between HP and
    /// armor.
    /// </summary>
    void CalculateFinal()
    {
        // HP基础+buff
        if (!this.isPersent)
        {
            // Example: base 100 with buffDamFactor 1.2 gives 120; a negative factor reads as 0.
            fFinalHp = fBaseHp * buffDamFactor;
        }
        else
        {
            // Percent hits ignore buff multipliers.
            fFinalHp = fBaseHp;
        }

        // 护甲结算
        if (kDefender is EntityMonster)
        {
            // Only boss monsters roll armor break and have an armor split; for all others
            // fFinalArmor stays 0.
            if ((kDefender as EntityMonster).isBoss)
            {

                float pojiafactor = attackerAttrs[(int)Engine.ATTRI.ATT_POJIA];     // 当前破甲概率
                float pojiadamfactor = 0;

                // The break roll and the PIJIA flag happen even when the boss has no armor left.
                if (pojiafactor >= 1.0f || UnityEngine.Random.Range(0.0f, 1.0f) < pojiafactor)
                {
                    pojiadamfactor = attackerAttrs[(int)Engine.ATTRI.ATT_POJIADAM];     // 获取破甲伤害系数
                    type |= (int)EHitType.PIJIA;
                }

                // Example: 100 final damage with armor factor 0.3 and break bonus 10 gives 40
                // armor damage and 70 HP damage; the armor part is capped in SettleDefender.
                if (kDefender.GetAttribute((int)ATTRI.ATT_ARMOR) > 0)
                {
                    fFinalArmor = Singleton<Engine.DamSettle>.Instance.GetBossArmorDamValue(fFinalHp, pojiadamfactor);
                    fFinalHp = Singleton<Engine.DamSettle>.Instance.GetBossHpDamValue(fFinalHp);
                }
            }
        }
    }
}
