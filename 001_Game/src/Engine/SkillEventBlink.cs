/*
 * Describes a caster movement event: how the caster moves, which direction it takes, how far and
 * for how long, an arc height, a collision flag, and effects for objects met on the way and at the
 * end. The fields are stored as a binary record, and the effect search gathers the hit and end effect ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Engine
{
    /*
    * 生成闪现事件 用于施法者角色位置的变换
    *
    */
    public class SkillEventBlink : BaseSkillEvent
    {
        public SKILL_BLINK_TYPE blinkType = SKILL_BLINK_TYPE.平移;  //变换位置的方式
        public SKILL_BLINK_POS_TYPE dirType = SKILL_BLINK_POS_TYPE.自己前方;  // 位移的方向类型
        public float duration = 1.0f;  // 施法者单位改变位置的移动时间

        public float range = 2.0f;  // 平移\弧线移动 代表要移动的距离 原地闪现 代表半径
        
        // 弧线移动变量
        public float pow = 0.0f;    // 当位移方式为弧线的时候，该值代表弧线的高度

        public int effectEnd = 0;  // 施法者位移结束时 播放的一个结束特效，比如在震荡波技能中，使用一个爆炸特效，也可以为 0 不显示

        public int effectHitMachine = 0;  // 在位移过程中遇到的物体类型为机械类型的对象播放的特效
        public int effectHitFlesh = 0;    // 在位移过程中遇到的物体类型为肉体类型的对象播放的特效

        public bool isBlinkDir = false;  // 施法者单位改变位置的方向位置 是否使用原来记录下来的施法方向

        public bool isCollision = false;  // 技能位移不判定碰撞

        // 原地闪现相关变量
        public float offset = 0.0f;   // 原地闪现 位置的偏移


        protected override void SearchUsedEffectByType(ref List<int> list)
        {
            // The two hit effect ids and the end effect id are reported.
            if (effectEnd > 0 && !list.Contains(effectEnd))
            {
                list.Add(effectEnd);
            }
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
            // The write order must match DeserializeType field by field; the flags isBlinkDir and
            // isCollision come before the three effect ids, and offset is last.
            bw.Write((int)blinkType);
            bw.Write((int)dirType);
            bw.Write(duration);
            bw.Write(range);
            bw.Write(pow);
            bw.Write(isBlinkDir);
            bw.Write(isCollision);
            bw.Write(effectEnd);
            bw.Write(effectHitMachine);
            bw.Write(effectHitFlesh);
            bw.Write(offset);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            blinkType = (SKILL_BLINK_TYPE)br.ReadInt32();
            dirType = (SKILL_BLINK_POS_TYPE)br.ReadInt32();
            duration = br.ReadSingle();
            range = br.ReadSingle();
            pow = br.ReadSingle();
            isBlinkDir = br.ReadBoolean();
            isCollision = br.ReadBoolean();
            effectEnd = br.ReadInt32();
            effectHitMachine = br.ReadInt32();
            effectHitFlesh = br.ReadInt32();
            offset = br.ReadSingle();
        }
    }
}
