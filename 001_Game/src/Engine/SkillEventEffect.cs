/*
 * Describes one skill event that plays a visual effect: where it spawns, how it faces, how long a
 * looping effect lasts, and its scale and offset. The BaseSkillEvent hooks overridden here report
 * the effect id for asset gathering and write and read the fields as a flat binary record, so the
 * write and read methods must keep the same field order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Engine
{
    /*
    * 添加特效事件
    */
    public class SkillEventEffect : BaseSkillEvent
    {
        public SKILL_EFFECT_POS_TYPE posType = SKILL_EFFECT_POS_TYPE.FirePoint;  // 特效的位置类型
        // 特效的位置类型关联的属性，如果受击点才需要
        public int firePoint = 0;       // 火力点
        // 播放特效的一些表现
        public bool useRoleDir = false;         // 是否播放的时候旋转特效，使特效的Z的方向朝向施法方向
        public bool canBreak = true;          // 特效是否受被击打断
        public bool canMove = true;              // 角色播放动作是否可移动

        public int effectId = 0;         // 特效ID

        public bool isLoop = false;  // 是否循环
        public float playTime = 0.0f;    // 特效如果为循环特效的话 该特效播放的时间，如果为非循环的话 该值无用

        public Vector3 scale = Vector3.one;  // 缩放比例，默认无缩放
        public Vector3 posOffset = Vector3.zero;   // 位置偏移

        protected override void SearchUsedEffectByType(ref List<int> list)
        {
            // Ids of zero or below mean no effect and are skipped; the Contains check keeps the
            // shared list free of duplicates when many events use the same effect.
            if (effectId > 0 && !list.Contains(effectId))
            {
                list.Add(effectId);
            }
        }

        protected override void SerializeType(BinaryWriter bw)
        {
            bw.Write((int)posType);
            bw.Write(firePoint);
            bw.Write(effectId);
            bw.Write(useRoleDir);
            bw.Write(canBreak);
            bw.Write(canMove);
            bw.Write(isLoop);
            bw.Write(playTime);
            // posOffset is written before scale, though scale is declared first; DeserializeType
            // reads them back in this same order.
            SkillUtils.WriteVector3(posOffset, bw);
            SkillUtils.WriteVector3(scale, bw);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            posType = (SKILL_EFFECT_POS_TYPE)br.ReadInt32();
            firePoint = br.ReadInt32();
            effectId = br.ReadInt32();
            useRoleDir = br.ReadBoolean();
            canBreak = br.ReadBoolean();
            canMove = br.ReadBoolean();
            isLoop = br.ReadBoolean();
            playTime = br.ReadSingle();
            SkillUtils.ReadVector3(ref posOffset, br);
            SkillUtils.ReadVector3(ref scale, br);
        }
    }
}
