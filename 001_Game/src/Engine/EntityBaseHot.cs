/*
 * Enums for skill events and settings: event kinds, action direction, AOE, blink, buff, bullet,
 * camera, effect, sound, summon, turn and world effects. It also holds the state enums that
 * SkillStateData uses. Members are Chinese identifiers with implicit or pinned int values and no
 * other data.
 */
using UnityEngine;

// Engine层
namespace Engine
{
    /// <summary>
    /// This enum starts at 0 and counts up by one, so the fourteen kinds take 0 to 13.
    /// </summary>
    public enum SKILL_EVENT_TYPE
    {
        动作 = 0,
        子弹,
        AOE,
        伤害,
        BUFF,
        召唤,
        特效,
        音效,
        位移,
        警示,
        摄像机,
        角色效果,
        全局效果,
        模型转向,
    };

    /// <summary>
    /// From here the setting enums start at 1, not 0. The exceptions are SKILL_SOUND_PLAY_TYPE and
    /// the enums whose names contain STATE, which start at 0.
    /// </summary>
    public enum SKILL_ACTION_DIR_TYPE
    {
        默认 = 1,
        朝向目标,
    };

    public enum SKILL_AOE_POS_TYPE
    {
        自己中心 = 1,
        自己位置,
        FirePoint,
        终点位置,
        命中位置,
    };

    public enum SKILL_AOE_TYPE
    {
        圆形 = 1,
        扇形,
        矩形,
        射线,
    };

    public enum SKILL_BLINK_POS_TYPE
    {
        自己前方 = 1,
        自己后方,
        摇杆方向,
        朝向目标当前位置,
        朝向目标初始位置,
        到目标初始位置,
        到目标当前位置,
        到自定义终点,
        到目标当前相对位置,
    };

    public enum SKILL_BLINK_TYPE
    {
        瞬移 = 1,
        平移,
    };

    public enum SKILL_BUFF_ADD_TYPE
    {
        自己 = 1,
        目标,
        命中敌人,
    };

    public enum SKILL_BULLET_PATH_TYPE
    {
        直接命中 = 1,
        直线,
        射线,
        跟踪,
        抛物线,
        回旋,
        弹球,
        轰炸,
    };

    public enum SKILL_BULLET_POS_TYPE
    {
        自己中心 = 1,
        FirePoint,
        自定义起点,
        终点位置,
    };

    public enum SKILL_BULLET_TARGET_TYPE
    {
        目标 = 1,
        目标位置,
        射程位置,
        自定义终点,
    };

    public enum SKILL_BULLET_TYPE
    {
        普通 = 1,
        AOE,
    };

    public enum SKILL_CAMERA_TYPE
    {
        焦点偏移 = 1,
        距离变化,
        水平角变化,
        竖直角变化,
        FOV变化,
        简谐振动,
        振幅衰减的简谐振动,
        后座力模拟,
    };

    public enum SKILL_EFFECT_POS_TYPE
    {
        自己中心 = 1,
        自己位置,
        FirePoint,
        终点位置,
        命中位置,
    };

    public enum SKILL_GUN_HOLD_STATE
    {
        普通 = 0,
        隐藏,
        背着,
    };

    public enum SKILL_HIT_TYPE
    {
        全部 = 1,
        友方,
        敌方,
    };

    public enum SKILL_ROTATE_STATE
    {
        可以转向 = 0,
        不能转向,
    };

    public enum SKILL_SOUND_PLAY_TYPE
    {
        无 = 0,
        循环,
        互斥,
    };

    public enum SKILL_SOUND_TYPE
    {
        普通 = 1,
        命中,
    };

    /// <summary>
    /// The five states are numbered 0 to 4 in the order listed.
    /// </summary>
    public enum SKILL_STATE_TYPE
    {
        无 = 0,
        前摇,
        释放,
        后摇,
        结束,
    };

    public enum SKILL_SUMMON_POS_TYPE
    {
        自己位置 = 1,
        终点位置,
        自己前方,
    };

    public enum SKILL_TURN_TYPE
    {
        自定义转向 = 1,
        角速度转向,
    };

    public enum SKILL_WORLD_TYPE
    {
        场景闪烁IN = 1,
        场景闪烁OUT,
        场景闪烁INOUT,
        场景FLASH,
        放射状模糊,
    };

    public enum SKILL_MOVE_STATE 
    {
        正常 = 0,
        不能移动,
        可以移动,
        移动不做动作

    };

    /// <summary>
    /// 替换 and 不替换 are 0 and 1; the priority levels then jump to 21 and count up to 29 at 优先九.
    /// </summary>
    public enum SKILL_BREAK_STATE
    {
        替换 = 0,
        不替换,
        优先一 = 21,
        优先二,
        优先三,
        优先四,
        优先五,
        优先六,
        优先七,
        优先八,
        优先九
    }
}
