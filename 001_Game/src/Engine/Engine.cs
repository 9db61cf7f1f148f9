/*
 * Holds value structs that carry skill, hit, bullet and damage data, generic event callback
 * delegates, and, in the Buff namespace, parameter structs plus event and shader enums for buff
 * effects. Every type here is a field-only struct, an enum or a delegate, with no logic.
 */
using UnityEngine;

// ai/动作模块里的data数据，仅仅用于数据传递，不能存储数据
namespace Engine
{
    public struct AttributeChangeData
    {
        public int gid;
        public int id;
        public float value;
        public int deltaHp;
        public int type;//0不是爆炸类型or是爆炸类型但是给别人的tag为0,1给自身way为爆炸的tag为1
    };

    public struct SkillTargetData
    {
        public int gid;
        /// <summary>
        /// The Vector3? fields let a caller leave a position unset. Null means no value, which is
        /// distinct from Vector3.zero.
        /// </summary>
        public Vector3? oriPos;
        public Vector3? oriCenter;
    };

    /// <summary>
    /// No end time is stored; a span is given as beginTime plus duration.
    /// </summary>
    public struct SkillStateData
    {
        public SKILL_STATE_TYPE stateType;                  // [技能状态类型]
        public float beginTime;                        // [开始时间]
        public float duration;                         // [持续时间]
        public bool triggerCD;                         // [是否触发CD]
        public SKILL_BREAK_STATE breakState;                // [打断其他技能]
        public SKILL_MOVE_STATE moveState;                  // [移动状态]
        public SKILL_ROTATE_STATE rotateState;              // [转向状态]
        public SKILL_GUN_HOLD_STATE holdState;              // [持枪状态]
    };

    public struct SkillPosData
    {
        public Vector3 pos;
        public Vector3 dir;
    };

    /// <summary>
    /// Unlike SkillTargetData, the positions here are plain Vector3, so they are always present and
    /// default to zero.
    /// </summary>
    public struct SkillCasterData
    {
        public int gid;
        public Vector3 oriPos;
        public Vector3 oriCenter;
        public Vector3 oriDir;
    };

    /// <summary>
    /// These vectors are non-nullable, unlike the fields of the same names in SkillHitEndData
    /// below.
    /// </summary>
    public struct SkillHitData
    {
        public int gid;
        public Vector3 srcPos;
        public Vector3 hitPos;
        public Vector3 hitDir;
    };

    public struct SkillHitEndData
    {
        /// <summary>
        /// Each of the three vectors may be null on its own, the same nullable pattern as
        /// SkillTargetData.
        /// </summary>
        public Vector3? srcPos;
        public Vector3? hitPos;
        public Vector3? hitDir;
    };

    public struct SkillPreData
    {
        public Vector3? preBeginPos;
        public Vector3? preBeginDir;
        public Vector3? preEndPos;
    };

    public struct BulletAccelPathData
    {
        public float beginTime;
        public float endTime;
        public float accel;
    };

    public struct BulletTrackPathData
    {
        public float beginTime;
        public float endTime;
        public float turnBase;
        public float turnFactor;
    };

    public struct DamageData
    {                                                       // 在calculateDamage时生成的中间计算结果
        public int skillId;                                 // 技能表id
        public int skillLv;                                 // 技能表Lv
        public int skillSpid;                               // 技能表sp_id
        public int gid;                                     // 技能收到对象gid
        public Vector3 srcPos;                              // 技能释放对象当时的坐标
        public Vector3 hitPos;                              // 技能受击对象当时的坐标
        public Vector3 hitDir;                              // 技能的bullet方向
        // === （攻 - 防）的计算中间传参
        public float att;                                   // 技能攻击
        public float crit;                                  // 技能暴击值
        public float poji;                                  // 技能破击
        public float anti_block;                            // 对方格挡值
        public float crit_dam_inc;                          // 对方暴击免伤值
        public float dam_inc;                               // 对方防御值
        public float pvp;                                   // pvp、pve伤害转化
        public float dam_addition;                          // 伤害额外百分比加成
    };

    public delegate void KeyEvent(KeyCode K);

    public delegate void EventCallback();                                                                   // Delegate定义字段
    /// <summary>
    /// Generic overloads of EventCallback take from zero to five arguments and all return void;
    /// pick the arity that matches the event's payload.
    /// </summary>
    public delegate void EventCallback<T>(T arg1);
    public delegate void EventCallback<T1, T2>(T1 arg1, T2 arg2);
    public delegate void EventCallback<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
    public delegate void EventCallback<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
    public delegate void EventCallback<T1, T2, T3, T4, T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);

    // ai/动作模块里的data数据，仅仅用于数据传递，不能存储数据
}

namespace Buff
{    // 仅用于Buff效果封装
    /// <summary>
    /// TexScale and TexOffset are Vector2 pairs applied to the texture held in Tex.
    /// </summary>
    public struct TextureParamWrapper
    {
        public Texture Tex;
        public Vector2 TexScale;
        public Vector2 TexOffset;
    };

    public struct GhostEffectParam
    {
        public float Freq;
        public float AliveTime;
        public float Radius;
        public EntityBase TargetEntity;              ///< 活动围绕的Entity
    };

    /// <summary>
    /// BuffEvent is byte-sized. The real events are 0 to 9, while the markers All, None and Init
    /// sit at 255, 254 and 253, at the top of the byte range, so they never clash with an event
    /// value.
    /// </summary>
    public enum BuffEvent : byte
    {
        All = 255,
        None = 254,
        Init = 253,
        BuffOn = 0,
        BuffOff = 1,
        UseSkill = 2,
        AimedAt = 3,
        Hit = 4,
        Hited = 5,
        HpChange = 6,
        Kill = 7,
        Killed = 8,
        Timer = 9,
    };

    /// <summary>
    /// The first member is 0 and the rest count up by one, so DISSOLVE_APPEAR is 6.
    /// </summary>
    public enum SHADER_PARAM_TYPE
    {
        RED_SPEC_RIM = 0,
        ON_HIT_SPEC_RIM,
        COMMON_ALERT_BLINK,
        COMMON_SEMI_TRANSPARENT,
        COMMON_TOTAL_TRANSPARENT,
        COMMON_TSEMI_TRANSPARENT,
        DISSOLVE_APPEAR,
    };
}
