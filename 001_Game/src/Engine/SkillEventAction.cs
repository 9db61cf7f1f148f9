/*
 * Describes a skill event that plays a caster animation with speed and facing settings and an
 * attached buff. It is stored as a binary record through the BaseSkillEvent write and read hooks.
 */
using System.IO;

namespace Engine
{
    /*
    * 添加角色动作事件
    */
    public class SkillEventAction : BaseSkillEvent
    {
        public int action = 0;                           // 动作类型
        public bool isSpeed = false;                    // 动作是否按施法速度播放
        public float speedRate = 1.0f;					// 动作的播放速度
        public float speedTime = 1.0f;					// 动作的播放最长时间
        public SKILL_ACTION_DIR_TYPE dirType = SKILL_ACTION_DIR_TYPE.默认;	// 播放动作时的朝向
        public SkillBuffData buff = new SkillBuffData();

        protected override void SerializeType(BinaryWriter bw)
        {
            bw.Write(action);
            bw.Write(isSpeed);
            bw.Write(speedRate);
            bw.Write(speedTime);
            bw.Write((int)dirType);
            // The buff is flattened into its id, time and time_group in this order, and
            // DeserializeType reads them back into the same buff instance.
            bw.Write(buff.id);
            bw.Write(buff.time);
            SkillUtils.WriteFloatArray(buff.time_group, bw);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            action = br.ReadInt32();
            isSpeed = br.ReadBoolean();
            speedRate = br.ReadSingle();
            speedTime = br.ReadSingle();
            dirType = (SKILL_ACTION_DIR_TYPE)br.ReadInt32();
            buff.id = br.ReadInt32();
            buff.time = br.ReadSingle();
            SkillUtils.ReadFloatArray(ref buff.time_group, br);
        }
    }
}
