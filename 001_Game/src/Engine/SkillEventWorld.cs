/*
 * Holds the parameters for a skill's flash effect: a world type plus color, timing, oscillation
 * and center values. Each value is written to and read back from a binary stream in one fixed
 * order. The stream has no field names or tags, so SerializeType and DeserializeType must list the
 * fields in exactly the same sequence.
 */
using System.IO;
using UnityEngine;

public enum SKILL_WORLD_TYPE
{
    场景闪烁IN,
    场景闪烁OUT,
}

namespace Engine
{
    /// <summary>
    /// 场景特效   描述：屏幕正中间方形光芒闪烁
    /// </summary>
    internal class SkillEventWorldFx : BaseSkillEvent
    {
        public SKILL_WORLD_TYPE worldType = SKILL_WORLD_TYPE.场景闪烁IN;

        //=========参数
        /// <summary>
        /// 颜色
        /// </summary>
        public Color color;
        /// <summary>
        /// 颜色持续时间
        /// </summary>
        public float duration;
        /// <summary>
        /// 颜色值
        /// </summary>
        public float A;

        /// <summary>
        /// in    场景光芒淡入时间
        /// </summary>
        public float inTime;

        /// <summary>
        /// mid  光芒扩散(准备闪烁)的时间
        /// </summary>
        public float midTime;

        /// <summary>
        /// out  场景光芒淡出时间
        /// </summary>
        public float outTime;

        /// <summary>
        /// 接近正弦的频率
        /// </summary>
        public float freq;

        /// <summary>
        /// 闪烁的强度：正弦方程的振幅
        /// </summary>
        public float pow;

        /// <summary>
        /// 卷轴中心
        /// </summary>
        public Vector2 center;

        /// <summary>
        /// Write order is the type as an int, then color, then seven floats from duration through
        /// pow, then center. A new field has to go at the same position in both methods.
        /// </summary>
        protected override void SerializeType(System.IO.BinaryWriter bw)
        {
            bw.Write((int)worldType);
            SkillUtils.WriteColor(color, bw);
            bw.Write(duration);
            bw.Write(A);
            bw.Write(inTime);
            bw.Write(midTime);
            bw.Write(outTime);
            bw.Write(freq);
            bw.Write(pow);
            SkillUtils.WriteVector2(center, bw);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            // Changing this read order, or the numbering of SKILL_WORLD_TYPE, makes data written
            // in the old layout load into the wrong fields.
            this.worldType = (SKILL_WORLD_TYPE)br.ReadInt32();
            SkillUtils.ReadColor(ref color, br);
            this.duration = br.ReadSingle();
            this.A = br.ReadSingle();
            this.inTime = br.ReadSingle();
            this.midTime = br.ReadSingle();
            this.outTime = br.ReadSingle();
            this.freq = br.ReadSingle();
            this.pow = br.ReadSingle();
            SkillUtils.ReadVector2(ref center, br);
        }
    }
}
