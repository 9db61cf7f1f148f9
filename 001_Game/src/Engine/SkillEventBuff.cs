/*
 * Describes an event that applies a list of buffs; the whole list, written by the SkillUtils buff
 * list helpers, is its only binary content.
 */
using System.Collections.Generic;
using System.IO;

namespace Engine
{
    /*
    * 添加BUFF使用的事件
    */
    class SkillEventBuff : BaseSkillEvent
    {
        public List<SkillBuffData> buffs = new List<SkillBuffData>();

        protected override void SerializeType(BinaryWriter bw)
        {
            SkillUtils.WriteBuffList(buffs, bw);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            SkillUtils.ReadBuffList(ref buffs, br);
        }
    }
}
