/*
 * Groups a skill's effects by stage into begin, fire and end lists plus trajectory stages, each
 * created empty so none is null after construction.
 */
using System.Collections.Generic;

public class SkillGroupVo
{
    public List<SkillEffectVo> listBegin = new List<SkillEffectVo>();			// 开始部分
    public List<SkillEffectVo> listFire = new List<SkillEffectVo>();			// 开火部分
    public List<SkillTrajectoryVo> listTrajectory = new List<SkillTrajectoryVo>();			// 轨迹部分
    public List<SkillEffectVo> listEnd = new List<SkillEffectVo>();			// 结束部分

    #region construct

    public SkillGroupVo()
    {

    }

    #endregion

}
