/*
 * Describes an area-of-effect event: the shape and size of the area, which targets it hits, where
 * it is placed, and the hit effects played on machine or flesh targets. Its effect search adds
 * both hit effect ids. Its write and read hooks store the fields as a binary record whose order
 * differs from the declaration order.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Engine
{
    /*
    * 生成AOE事件 AOE是用于对选定范围内的目标生效事件执行的工具
    *
    */
    public class SkillEventAOE : BaseSkillEvent
    {
        public SKILL_AOE_TYPE aoeType = SKILL_AOE_TYPE.圆形;  // AOE类型
        public SKILL_HIT_TYPE hitType = SKILL_HIT_TYPE.敌方;  // 生效目标类型
        public SKILL_AOE_POS_TYPE posType = SKILL_AOE_POS_TYPE.FirePoint;	// 被打的目标的位置类型
        public int firePoint = 0;		// 火力点
        public bool useRoleDir = false;	// 受击目标是否旋转朝向
        public bool canBreak = true;    // 受击目标是否受击被打断
        public bool canMove = true;		// 受击目标播放动作是否可移动
        public float aoeLength = 0;		// AOE的长度
        public float aoeWidth = 0;		// AOE的宽度
        public float aoeHeight = 0;		// AOE的高度

        public int effectHitMachine = 0;	// 机械类型受击目标播放的特效ID
        public int effectHitFlesh = 0;		// 血肉类型受击目标播放的特效ID

        public Vector3 posOffset = Vector3.zero;	// 范围生成点的偏移


        protected override void SearchUsedEffectByType(ref List<int> list)
        {
            // Flesh is added before machine; zero or negative ids are skipped, and ids already in
            // the list are not added again.
            if (effectHitFlesh > 0 && !list.Contains(effectHitFlesh))
            {
                list.Add(effectHitFlesh);
            }
            if (effectHitMachine > 0 && !list.Contains(effectHitMachine))
            {
                list.Add(effectHitMachine);
            }
        }

        protected override void SerializeType(BinaryWriter bw)
        {
            // The written order starts with hitType and puts aoeType after posOffset rather than
            // following the field declarations. DeserializeType must mirror it exactly, or every
            // later value is read from the wrong bytes.
            bw.Write((int)hitType);
            bw.Write((int)posType);
            bw.Write(firePoint);
            bw.Write(useRoleDir);
            bw.Write(canBreak);
            bw.Write(canMove);
            SkillUtils.WriteVector3(posOffset, bw);
            bw.Write((int)aoeType);
            bw.Write(aoeLength);
            bw.Write(aoeWidth);
            bw.Write(aoeHeight);
            bw.Write(effectHitMachine);
            bw.Write(effectHitFlesh);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            hitType = (SKILL_HIT_TYPE)br.ReadInt32();
            posType = (SKILL_AOE_POS_TYPE)br.ReadInt32();
            firePoint = br.ReadInt32();
            useRoleDir = br.ReadBoolean();
            canBreak = br.ReadBoolean();
            canMove = br.ReadBoolean();
            SkillUtils.ReadVector3(ref posOffset, br);
            aoeType = (SKILL_AOE_TYPE)br.ReadInt32();
            aoeLength = br.ReadSingle();
            aoeWidth = br.ReadSingle();
            aoeHeight = br.ReadSingle();
            effectHitMachine = br.ReadInt32();
            effectHitFlesh = br.ReadInt32();
        }
    }
}
