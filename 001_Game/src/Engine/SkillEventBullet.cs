/*
 * Describes a bullet event: where each shot starts and where it flies, the path it takes, its
 * speed, range and size, what it can hit, and the effects for the bullet, its hits and its end.
 * The header's times and interval are the shots of one volley. Range and speed have per-level
 * tables read through getters that fall back to the base value. The accel and track segments
 * change the speed and the turning of a bullet over its flight time. All fields are stored as one
 * binary record, and the effect search gathers the effect ids.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Engine
{
    /*
    * 子弹事件 生成一颗或多颗子弹
    */
    public class SkillEventBullet : BaseSkillEvent
    {
        public SKILL_BULLET_TYPE bulletType = SKILL_BULLET_TYPE.普通;        // 普通：命中第一个目标；AOE：在终点或第一个目标处爆炸，伤害aoeRadius内的目标
        public SKILL_BULLET_PATH_TYPE pathType = SKILL_BULLET_PATH_TYPE.直线; // 飞行路径
        public SKILL_BULLET_POS_TYPE posType = SKILL_BULLET_POS_TYPE.FirePoint; // 发射位置
        public SKILL_BULLET_TARGET_TYPE targetType = SKILL_BULLET_TARGET_TYPE.射程位置; // 飞行终点
        public SKILL_HIT_TYPE hitType = SKILL_HIT_TYPE.敌方;                  // 生效目标类型
        public int firePoint = 0;                   // 火力点
        public Vector3 posOffset = Vector3.zero;    // 发射位置的偏移

        public float range = 10.0f;                 // 射程
        public float speed = 10.0f;                 // 飞行速度
        public float[] range_grow = new float[SKILL_LEVEL];     // 等级对应射程
        public float[] speed_grow = new float[SKILL_LEVEL];     // 等级对应速度

        public float radius = 0.2f;                 // 子弹碰撞半径
        public float pow = 0.0f;                    // 抛物线、轰炸的高度
        public float aoeRadius = 0.0f;              // AOE子弹的爆炸半径
        public int bounceTimes = 0;                 // 弹球：命中后继续弹向其他目标的次数

        public int effectId = 0;                    // 子弹特效
        public int effectEnd = 0;                   // 子弹结束时的特效
        public int effectHitMachine = 0;            // 机械类型受击目标播放的特效ID
        public int effectHitFlesh = 0;              // 血肉类型受击目标播放的特效ID

        public List<BulletAccelPathData> accelList = new List<BulletAccelPathData>();   // 加速段
        public List<BulletTrackPathData> trackList = new List<BulletTrackPathData>();   // 跟踪转向段

        public float GetRange(int lv)
        {
            float result = 0;
            if (lv >= 1 && lv <= SKILL_LEVEL)
            {
                result = range_grow[lv - 1];
            }
            if (result == 0)
            {
                result = range;
            }
            return result;
        }

        public float GetSpeed(int lv)
        {
            float result = 0;
            if (lv >= 1 && lv <= SKILL_LEVEL)
            {
                result = speed_grow[lv - 1];
            }
            if (result == 0)
            {
                result = speed;
            }
            return result;
        }

        protected override void SearchUsedEffectByType(ref List<int> list)
        {
            int[] ids = { effectId, effectEnd, effectHitFlesh, effectHitMachine };
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] > 0 && !list.Contains(ids[i]))
                {
                    list.Add(ids[i]);
                }
            }
        }

        protected override void SerializeType(BinaryWriter bw)
        {
            bw.Write((int)bulletType);
            bw.Write((int)pathType);
            bw.Write((int)posType);
            bw.Write((int)targetType);
            bw.Write((int)hitType);
            bw.Write(firePoint);
            SkillUtils.WriteVector3(posOffset, bw);
            bw.Write(range);
            bw.Write(speed);
            SkillUtils.WriteFloatArray(range_grow, bw);
            SkillUtils.WriteFloatArray(speed_grow, bw);
            bw.Write(radius);
            bw.Write(pow);
            bw.Write(aoeRadius);
            bw.Write(bounceTimes);
            bw.Write(effectId);
            bw.Write(effectEnd);
            bw.Write(effectHitMachine);
            bw.Write(effectHitFlesh);
            bw.Write(accelList.Count);
            for (int i = 0; i < accelList.Count; i++)
            {
                bw.Write(accelList[i].beginTime);
                bw.Write(accelList[i].endTime);
                bw.Write(accelList[i].accel);
            }
            bw.Write(trackList.Count);
            for (int i = 0; i < trackList.Count; i++)
            {
                bw.Write(trackList[i].beginTime);
                bw.Write(trackList[i].endTime);
                bw.Write(trackList[i].turnBase);
                bw.Write(trackList[i].turnFactor);
            }
        }

        protected override void DeserializeType(BinaryReader br)
        {
            bulletType = (SKILL_BULLET_TYPE)br.ReadInt32();
            pathType = (SKILL_BULLET_PATH_TYPE)br.ReadInt32();
            posType = (SKILL_BULLET_POS_TYPE)br.ReadInt32();
            targetType = (SKILL_BULLET_TARGET_TYPE)br.ReadInt32();
            hitType = (SKILL_HIT_TYPE)br.ReadInt32();
            firePoint = br.ReadInt32();
            SkillUtils.ReadVector3(ref posOffset, br);
            range = br.ReadSingle();
            speed = br.ReadSingle();
            SkillUtils.ReadFloatArray(ref range_grow, br);
            SkillUtils.ReadFloatArray(ref speed_grow, br);
            radius = br.ReadSingle();
            pow = br.ReadSingle();
            aoeRadius = br.ReadSingle();
            bounceTimes = br.ReadInt32();
            effectId = br.ReadInt32();
            effectEnd = br.ReadInt32();
            effectHitMachine = br.ReadInt32();
            effectHitFlesh = br.ReadInt32();
            accelList.Clear();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                BulletAccelPathData accel = new BulletAccelPathData();
                accel.beginTime = br.ReadSingle();
                accel.endTime = br.ReadSingle();
                accel.accel = br.ReadSingle();
                accelList.Add(accel);
            }
            trackList.Clear();
            count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                BulletTrackPathData track = new BulletTrackPathData();
                track.beginTime = br.ReadSingle();
                track.endTime = br.ReadSingle();
                track.turnBase = br.ReadSingle();
                track.turnFactor = br.ReadSingle();
                trackList.Add(track);
            }
        }
    }
}
