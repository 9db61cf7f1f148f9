/*
 * Keeps one skill's settings as plain fields plus two phase-keyed dictionaries, which the
 * constructor fills before any load. Read and Write must walk the same fixed sequence (scalars,
 * the per-level cooldown array, four phase data blocks, then three event lists), so a file written
 * by Write loads back through Read. GetCD and GetSkillBreakState are lookups over this loaded
 * data.
 */
namespace Engine
{
    using System.Collections.Generic;
    using System.IO;

    public class SkillInfo
    {
        public int id;
        public int skillType;
        public int layerType;
        public float aiRange;
        public bool nearFar;
        public bool isCombo;
        /// <summary>
        /// One slot per level, indexed by level minus one; GetCD reads it that way.
        /// </summary>
        public float[] cd_grow = new float[BaseSkillEvent.SKILL_LEVEL];
        /// <summary>
        /// Fallback cooldown, used whenever a level has no nonzero entry in cd_grow.
        /// </summary>
        public float cd;
        public Dictionary<SKILL_STATE_TYPE, SkillStateData> stateDict;
        /// <summary>
        /// Only the first three phases get an event list; 结束 has none, matching the three event
        /// lists that Read and Write handle.
        /// </summary>
        public Dictionary<SKILL_STATE_TYPE, List<BaseSkillEvent>> eventDict;

        /// <summary>
        /// Every phase key is added up front, so later lookups by phase find an entry even before
        /// Read runs.
        /// </summary>
        public SkillInfo()
        {
            this.stateDict = new Dictionary<SKILL_STATE_TYPE, SkillStateData>();
            SkillStateData item = new SkillStateData();
            item.stateType = SKILL_STATE_TYPE.前摇;
            this.stateDict.Add(item.stateType, item);
            item = new SkillStateData();
            item.stateType = SKILL_STATE_TYPE.释放;
            this.stateDict.Add(item.stateType, item);
            item = new SkillStateData();
            item.stateType = SKILL_STATE_TYPE.后摇;
            this.stateDict.Add(item.stateType, item);
            item = new SkillStateData();
            item.stateType = SKILL_STATE_TYPE.结束;
            this.stateDict.Add(item.stateType, item);
            this.eventDict = new Dictionary<SKILL_STATE_TYPE, List<BaseSkillEvent>>();
            this.eventDict.Add(SKILL_STATE_TYPE.前摇, new List<BaseSkillEvent>());
            this.eventDict.Add(SKILL_STATE_TYPE.释放, new List<BaseSkillEvent>());
            this.eventDict.Add(SKILL_STATE_TYPE.后摇, new List<BaseSkillEvent>());
        }

        /// <summary>
        /// Levels are 1-based. For example, lv 3 returns cd_grow[2]; lv 0, or any lv above
        /// SKILL_LEVEL, leaves result at 0 and so returns cd.
        /// </summary>
        public float GetCD(int lv)
        {
            float result = 0f;
            if (lv >= 1 && lv <= BaseSkillEvent.SKILL_LEVEL)
            {
                result = this.cd_grow[lv-1];
            }
            // A stored 0 also counts as unset, so a level whose entry is 0 falls back to cd.
            if(result == 0)
            {
                result = cd;
            }
            return result;
        }


        public SKILL_BREAK_STATE GetSkillBreakState(SKILL_STATE_TYPE type)
        {
            switch (type)
            {
                case SKILL_STATE_TYPE.前摇:
                case SKILL_STATE_TYPE.释放:
                case SKILL_STATE_TYPE.后摇:
                    return this.stateDict.GetValue<SKILL_STATE_TYPE, SkillStateData>(type).breakState;
                // 结束 and any other value skip the dictionary and always report 替换.
                default:
                    return SKILL_BREAK_STATE.替换;
            }
        }

        /// <summary>
        /// Field order must match Write exactly; inserting or reordering a field here without doing
        /// the same there shifts every later value.
        /// </summary>
        public void Read(BinaryReader br)
        {
            this.id = br.ReadInt32();
            this.skillType = br.ReadInt32();
            this.layerType = br.ReadInt32();
            this.aiRange = br.ReadSingle();
            this.nearFar = br.ReadBoolean();
            this.isCombo = br.ReadBoolean();
            this.cd = br.ReadSingle();
            SkillUtils.ReadFloatArray(ref cd_grow,br);
            SkillUtils.ReadStateData(this, SKILL_STATE_TYPE.前摇, br);
            SkillUtils.ReadStateData(this, SKILL_STATE_TYPE.释放, br);
            SkillUtils.ReadStateData(this, SKILL_STATE_TYPE.后摇, br);
            SkillUtils.ReadStateData(this, SKILL_STATE_TYPE.结束, br);
            SkillUtils.ReadEventList(this, SKILL_STATE_TYPE.前摇, br);
            SkillUtils.ReadEventList(this, SKILL_STATE_TYPE.释放, br);
            SkillUtils.ReadEventList(this, SKILL_STATE_TYPE.后摇, br);
        }



        /// <summary>
        /// Closing the BinaryWriter also closes the passed FileStream, so the caller cannot write
        /// to that stream again after this returns.
        /// </summary>
        public void Write(FileStream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(this.id);
            writer.Write(this.skillType);
            writer.Write(this.layerType);
            writer.Write(this.aiRange);
            writer.Write(this.nearFar);
            writer.Write(this.isCombo);
            writer.Write(this.cd);
            SkillUtils.WriteFloatArray(this.cd_grow,writer);
            SkillUtils.WriteStateData(this.stateDict.GetValue<SKILL_STATE_TYPE, SkillStateData>(SKILL_STATE_TYPE.前摇), writer);
            SkillUtils.WriteStateData(this.stateDict.GetValue<SKILL_STATE_TYPE, SkillStateData>(SKILL_STATE_TYPE.释放), writer);
            SkillUtils.WriteStateData(this.stateDict.GetValue<SKILL_STATE_TYPE, SkillStateData>(SKILL_STATE_TYPE.后摇), writer);
            SkillUtils.WriteStateData(this.stateDict.GetValue<SKILL_STATE_TYPE, SkillStateData>(SKILL_STATE_TYPE.结束), writer);
            SkillUtils.WriteEventList(this.eventDict.GetValue<SKILL_STATE_TYPE, List<BaseSkillEvent>>(SKILL_STATE_TYPE.前摇), writer);
            SkillUtils.WriteEventList(this.eventDict.GetValue<SKILL_STATE_TYPE, List<BaseSkillEvent>>(SKILL_STATE_TYPE.释放), writer);
            SkillUtils.WriteEventList(this.eventDict.GetValue<SKILL_STATE_TYPE, List<BaseSkillEvent>>(SKILL_STATE_TYPE.后摇), writer);
            writer.Close();
        }
        

    }
}
