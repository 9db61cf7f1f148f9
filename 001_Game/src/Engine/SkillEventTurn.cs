/*
 * Holds a skill event's turn type and angle and writes them to, or reads them from, a binary
 * stream: the enum as a 32-bit int, then the angle as a float.
 */
using System.IO;

public enum SKILL_TURN_TYPE
{
   角速度转向,
   交错转向
}

namespace Engine
{
    /// <summary>
    /// 技能朝向的事件
    /// </summary>
    public class SkillEventTurn : BaseSkillEvent
    {       
        public SKILL_TURN_TYPE turnType = SKILL_TURN_TYPE.角速度转向;

        public float angle =0;

        protected override void SerializeType(System.IO.BinaryWriter bw)
        {
            bw.Write((int)turnType);
            bw.Write(angle);
        }
        protected override void DeserializeType(System.IO.BinaryReader br)
        {
            // Reads must follow SerializeType's order, and an out-of-range int still casts to the
            // enum without error.
            this.turnType = (SKILL_TURN_TYPE)br.ReadInt32();
            this.angle = br.ReadSingle();
        }
    }
}
