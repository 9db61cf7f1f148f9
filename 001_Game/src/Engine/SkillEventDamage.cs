/*
 * Holds the numbers for a skill damage event: base health and armor values, per-level tables for
 * each, action speed settings for target and caster, and buffs given to the target. The level
 * getters pick a table entry and fall back to the base value. The write and read hooks store
 * everything as one binary record: base values first, then the six level tables, then the buff
 * list.
 */
using System.Collections.Generic;
using System.IO;

namespace Engine
{
    /*
    * 技能伤害事件，对攻击目标和攻击使用者产生影响
    */
    public class SkillEventDamage : BaseSkillEvent
    {
        /*
        * 有三种计算方式
        * 1.固定数值 + 施法者自身最大血量 * 百分比 + 施法者自身攻击力 * 加成比率 （75）
        * 2.固定数值 + 施法者自身最大血量 * 百分比 + 施法者自身攻击力 * 加成比率 （74）
        * 3.固定数值 + 施法者自身最大血量 * 百分比 + 施法者自身攻击力 * （施法者当前攻击速度 / 施法者没有增益情况下的攻击速度） * 加成比率 也就是所有的攻速加成都和伤害是相关的
        * 每一类型的计算配置除了数值加成也可以配置为分级加成给Buff用，需要填写的值使用空格隔开，数量必须为和上表中的十级技能配置数量一致 例如：10000 10000 10000 10000 10000 10000 10000 10000 10000 10000
        */
        public float hpFix = 0;           // 生命值固定数，一般为负数
        public float hpPercent = 0.0f;          // 最大血量百分比，一般为负数
        public float hpFactor = 0.0f;          // 攻击力伤害加成比率，一般为负数
        public float armorFix = 0;		// 固定护甲系数加成，一般为负数
        public float armorPercent = 0;	// 固定百分比护甲系数加成，一般为负数
        public float armorFactor = 0;	// 攻击力护甲加成比率，一般为负数

        /// <summary>
        /// Each table is sized SKILL_LEVEL and indexed by level minus one; a zero entry means the
        /// getters use the base value for that level.
        /// </summary>
        public float[] hpFix_grow = new float[SKILL_LEVEL];		// 等级对应固有伤害加成
        public float[] hpPercent_grow = new float[SKILL_LEVEL];	// 等级对应血量百分比伤害加成
        public float[] hpFactor_grow = new float[SKILL_LEVEL];	// 等级对应攻击力伤害加成比率
        public float[] armorFix_grow = new float[SKILL_LEVEL];	// 等级对应固定护甲系数加成
        public float[] armorPercent_grow = new float[SKILL_LEVEL];	// 等级对应最大血量百分比护甲系数加成
        public float[] armorFactor_grow = new float[SKILL_LEVEL];	// 等级对应攻击力护甲加成比率

        public bool targetIsSpeed = false;       // 目标是否动作按速度播放
        public float targetSpeedRate = 1.0f;      // 目标动作播放速度比率

        public bool casterIsSpeed = false;    // 施法者是否动作按速度播放
        public float casterSpeedRate = 1.0f;       // 施法者动作播放速度比率

        public List<SkillBuffData> buffs = new List<SkillBuffData>();   // 添加给目标的BUFF

        /// <summary>
        /// Returns hpFix_grow[lv - 1] for a level from 1 to SKILL_LEVEL, but an entry of exactly 0,
        /// or a level out of range, gives hpFix instead. For example, with hpFix -100 and
        /// hpFix_grow[2] -150, level 3 gives -150; if that entry were 0, or lv were 0, the result
        /// would be -100. A level entry therefore can never force the value to zero while the base
        /// is non-zero.
        /// </summary>
        public float GetHpFix(int lv)
        {
            float result = 0;
            if (lv >= 1 && lv <= SKILL_LEVEL)
            {
                result = hpFix_grow[lv - 1];
            }
            if (result == 0)
            {
                result = hpFix;
            }
            return result;
        }

        /// <summary>
        /// Same lookup and zero fallback as GetHpFix, using hpPercent_grow and hpPercent.
        /// </summary>
        public float GetHpPercent(int lv)
        {
            float result = 0;
            if (lv >= 1 && lv <= SKILL_LEVEL)
            {
                result = hpPercent_grow[lv - 1];
            }
            if (result == 0)
            {
                result = hpPercent;
            }
            return result;
        }

        /// <summary>
        /// Same lookup and zero fallback, using hpFactor_grow and hpFactor; the armor tables have
        /// no getter in this class.
        /// </summary>
        public float GetHpFactor(int lv)
        {
            float result = 0;
            if (lv >= 1 && lv <= SKILL_LEVEL)
            {
                result = hpFactor_grow[lv - 1];
            }
            if (result == 0)
            {
                result = hpFactor;
            }
            return result;
        }

        protected override void SerializeType(BinaryWriter bw)
        {
            bw.Write(hpFix);
            bw.Write(hpPercent);
            bw.Write(hpFactor);
            bw.Write(armorFix);
            bw.Write(armorPercent);
            bw.Write(armorFactor);
            bw.Write(targetIsSpeed);
            bw.Write(targetSpeedRate);
            bw.Write(casterIsSpeed);
            bw.Write(casterSpeedRate);
            // The arrays go after all scalar fields. DeserializeType takes them in the same order,
            // passing the existing arrays by ref to ReadFloatArray.
            SkillUtils.WriteFloatArray(hpFix_grow, bw);
            SkillUtils.WriteFloatArray(hpPercent_grow, bw);
            SkillUtils.WriteFloatArray(hpFactor_grow, bw);
            SkillUtils.WriteFloatArray(armorFix_grow, bw);
            SkillUtils.WriteFloatArray(armorPercent_grow, bw);
            SkillUtils.WriteFloatArray(armorFactor_grow, bw);
            SkillUtils.WriteBuffList(buffs, bw);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            hpFix = br.ReadSingle();
            hpPercent = br.ReadSingle();
            hpFactor = br.ReadSingle();
            armorFix = br.ReadSingle();
            armorPercent = br.ReadSingle();
            armorFactor = br.ReadSingle();
            targetIsSpeed = br.ReadBoolean();
            targetSpeedRate = br.ReadSingle();
            casterIsSpeed = br.ReadBoolean();
            casterSpeedRate = br.ReadSingle();
            SkillUtils.ReadFloatArray(ref hpFix_grow, br);
            SkillUtils.ReadFloatArray(ref hpPercent_grow, br);
            SkillUtils.ReadFloatArray(ref hpFactor_grow, br);
            SkillUtils.ReadFloatArray(ref armorFix_grow, br);
            SkillUtils.ReadFloatArray(ref armorPercent_grow, br);
            SkillUtils.ReadFloatArray(ref armorFactor_grow, br);
            SkillUtils.ReadBuffList(ref buffs, br);
        }
    }
}
