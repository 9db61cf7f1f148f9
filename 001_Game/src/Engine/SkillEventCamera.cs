/*
 * Describes a skill camera event. Its settings cover a target position or direction, a speed or
 * offset value, a duration, and the amplitude, period and phase of a recoil shake, all stored as
 * one binary record in a fixed order.
 */
using System.IO;
using UnityEngine;

namespace Engine
{
    /*
    *
    * 技能运行镜头摄像机事件  高亮模式 坐标模式（移动与聚焦）
    *
    */
    public class SkillEventCamera : BaseSkillEvent
    {
        public SKILL_CAMERA_TYPE cameraType = SKILL_CAMERA_TYPE.焦点偏移;   // 镜头摄像机的类型
        public Vector3 targetPos = Vector3.zero;  // 坐标摄像机模式，该值为镜头摄像机的目标的位置
        public Vector3 targetDir = Vector3.zero;  // 焦点方向模式下，该值代表镜头摄像机的偏移方向
        public float targetVal = 0.0f;  // 坐标摄像机模式：该值为镜头摄像机的移动速度  焦点方向模式下，该值为施法者施法方向的偏移值
        public float duration = 0.0f;  // 镜头移动的时间
        public float A = 1.0f;  // 后坐力摄像机的震幅
        public float T = 0.15f;   // 后坐力摄像机的周期
        public float PSI = 0.0f;    // 后坐力摄像机的初始相位

       
        protected override void SerializeType(BinaryWriter bw)
        {
            // Both vectors are always written, whatever cameraType is, so every record has the
            // same layout and DeserializeType reads it without branching.
            bw.Write((int)cameraType);
            SkillUtils.WriteVector3(targetPos, bw);
            SkillUtils.WriteVector3(targetDir, bw);
            bw.Write(targetVal);
            bw.Write(duration);
            bw.Write(A);
            bw.Write(T);
            bw.Write(PSI);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            cameraType = (SKILL_CAMERA_TYPE)br.ReadInt32();
            SkillUtils.ReadVector3(ref targetPos, br);
            SkillUtils.ReadVector3(ref targetDir, br);
            targetVal = br.ReadSingle();
            duration = br.ReadSingle();
            A = br.ReadSingle();
            T = br.ReadSingle();
            PSI = br.ReadSingle();
        }
    }
}
