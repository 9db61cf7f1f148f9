/*
 * Describes a summon event: where the object appears, its type and id, a spawn radius, its
 * lifetime, and the share of attributes it inherits. Lifetime and attribute rate have per-level
 * tables, read through getters that fall back to the base value. All fields are stored as one
 * binary record.
 */
using System.IO;
using UnityEngine;

namespace Engine
{
    /*
    * 召唤事件 召唤炸弹等物体
    */
    public class SkillEventSummon : BaseSkillEvent
    {
        public SKILL_SUMMON_POS_TYPE posType = SKILL_SUMMON_POS_TYPE.自己位置;    // 召唤物的位置设定
        public float radius = 0;            // 召唤类型为当前施法者位置的时，该值为初始化生成时候的半径，为0的话，则为原地生成
        public int objType = 0;       // 召唤物体的类型 1表示角色
        public int objId = 0;         // 召唤物体Id
        public float lifeTime = 5.0f;  // 召唤物的生命时间
        public float attrRate = 1.0f;	// 继承属性比率

        public float[] lifeTime_grow = new float[SKILL_LEVEL];     // 生命值的等级对应属性加成
        public float[] attrRate_grow = new float[SKILL_LEVEL];     // 继承属性的比率值的等级对应属性加成表

        /// <summary>
        /// A level from 1 to SKILL_LEVEL reads lifeTime_grow[lv - 1]; a zero entry or an
        /// out-of-range level returns lifeTime. With lifeTime 5 and a table of zeros, every level
        /// gets 5.
        /// </summary>
        public float GetLifeTime(int lv)
        {
            float result = 0;
            if (lv >= 1 && lv <= SKILL_LEVEL)
            {
                result = lifeTime_grow[lv - 1];
            }
            if (result == 0)
            {
                result = lifeTime;
            }
            return result;
        }

        /// <summary>
        /// Same lookup as GetLifeTime on attrRate_grow, falling back to attrRate, so a level entry
        /// of 0 cannot switch off inheritance.
        /// </summary>
        public float GetAttrRate(int lv)
        {
            float result = 0;
            if (lv >= 1 && lv <= SKILL_LEVEL)
            {
                result = attrRate_grow[lv - 1];
            }
            if (result == 0)
            {
                result = attrRate;
            }
            return result;
        }

        protected override void SerializeType(BinaryWriter bw)
        {
            bw.Write((int)posType);
            bw.Write(objType);
            bw.Write(objId);
            bw.Write(radius);
            bw.Write(lifeTime);
            bw.Write(attrRate);
            SkillUtils.WriteFloatArray(lifeTime_grow, bw);
            SkillUtils.WriteFloatArray(attrRate_grow, bw);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            posType = (SKILL_SUMMON_POS_TYPE)br.ReadInt32();
            objType = br.ReadInt32();
            objId = br.ReadInt32();
            radius = br.ReadSingle();
            lifeTime = br.ReadSingle();
            attrRate = br.ReadSingle();
            SkillUtils.ReadFloatArray(ref lifeTime_grow, br);
            SkillUtils.ReadFloatArray(ref attrRate_grow, br);
        }
    }
}
