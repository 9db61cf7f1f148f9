/*
 * Base of every skill timeline event. It holds what all events share: the event type that
 * SkillUtils writes in front of each record, the trigger time inside the phase, and the repeat
 * count and interval (the AOE tests, the turn steps, the bullet shots, or plain repeats of the
 * other events). Serialize writes that common header and then the subclass record through
 * SerializeType; Deserialize reads them back in the same order. The Search…Used… pair lets the
 * skill model gather the effect ids and sound names a skill needs for preloading.
 */
using System.Collections.Generic;
using System.IO;

namespace Engine
{
    public abstract class BaseSkillEvent
    {
        // 技能等级数，各等级成长表的长度
        public const int SKILL_LEVEL = 10;

        public SKILL_EVENT_TYPE eventType;      // 事件类型，由SkillUtils.CreateEvent设定
        public float time = 0.0f;               // 触发时间，相对所在阶段的开始时间（秒）
        public int times = 1;                   // 执行次数
        public float interval = 0.0f;           // 每次执行的间隔（秒）
        public float[] times_grow = new float[SKILL_LEVEL];    // 等级对应的执行次数

        /// <summary>
        /// Level 1 to SKILL_LEVEL reads times_grow[lv - 1]; a zero entry or a level out of range
        /// gives times.
        /// </summary>
        public float GetEventTimes(int lv)
        {
            float result = 0;
            if (lv >= 1 && lv <= SKILL_LEVEL)
            {
                result = times_grow[lv - 1];
            }
            if (result == 0)
            {
                result = times;
            }
            return result;
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(time);
            bw.Write(times);
            bw.Write(interval);
            SkillUtils.WriteFloatArray(times_grow, bw);
            SerializeType(bw);
        }

        public void Deserialize(BinaryReader br)
        {
            time = br.ReadSingle();
            times = br.ReadInt32();
            interval = br.ReadSingle();
            SkillUtils.ReadFloatArray(ref times_grow, br);
            DeserializeType(br);
        }

        // Events without settings of their own (SkillEventPre, SkillEventQTE, SkillEventRoleFx) write nothing more.
        protected virtual void SerializeType(BinaryWriter bw)
        {
        }

        protected virtual void DeserializeType(BinaryReader br)
        {
        }

        public void SearchUsedEffect(ref List<int> list)
        {
            SearchUsedEffectByType(ref list);
        }

        public void SearchUsedSound(ref List<string> list)
        {
            SearchUsedSoundByType(ref list);
        }

        protected virtual void SearchUsedEffectByType(ref List<int> list)
        {
        }

        protected virtual void SearchUsedSoundByType(ref List<string> list)
        {
        }
    }
}
