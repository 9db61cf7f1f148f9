/*
 * Describes one trajectory stage of a skill: its type, its flight parameters, effects for flight,
 * throw arc, warning, each kind of hit and the blast, and two settlement paths, a single hit and
 * an explosion, each with its own numbers and buff list. Every member is allocated at
 * construction, so none is null on a fresh instance and loaders can fill fields in place.
 */
using System.Collections.Generic;

public class SkillTrajectoryVo
{
    #region 技能数值相关
    // 阶段类型
    public int type;

    // 技能飞行轨迹参数
    public SkillTrajectoryParam trajectoryParam = new SkillTrajectoryParam();

    #endregion

    #region 技能特效相关

    // 技能飞行过程特效
    public SkillEffectVo trajectoryEffect = new SkillEffectVo();

    //技能投掷抛物线特效
    public SkillEffectVo parabolaEffect = new SkillEffectVo();

    //技能预警特效
    public SkillEffectVo warnEffect = new SkillEffectVo();

    // 技能结算出错特效
    public SkillEffectVo hitEndEffect = new SkillEffectVo();

    // 技能命中墙壁特效
    public SkillEffectVo hitWallEffect = new SkillEffectVo();

    // 技能命中钢棒（绿海墙壁变形）特效
    public SkillEffectVo hitSteelEffect = new SkillEffectVo();

    // 技能击中生物特效
    public SkillEffectVo hitMuscleEffect = new SkillEffectVo();

    //爆炸结算特效
    public SkillEffectVo bombEffect = new SkillEffectVo();

    //爆炸结算目标特效
    public SkillEffectVo bombTargetEffect = new SkillEffectVo();

    //爆炸结束与目标中心点连线特效
    public SkillEffectVo bombLinkEffect = new SkillEffectVo();
    #endregion

    #region 结算数值

    // 单体结算参数
    public SkillSettleVo hitSettle = new SkillSettleVo();

    // 爆炸结算参数
    public SkillSettleVo bombSettle = new SkillSettleVo();

    // 单体结算触发的BUFF
    public List<SkillBuffVo> listHitBuff = new List<SkillBuffVo>();

    // 爆炸结算触发的BUFF
    public List<SkillBuffVo> listBombBuff = new List<SkillBuffVo>();

    #endregion
}
