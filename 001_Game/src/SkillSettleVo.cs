/// <summary>
/// Plain settlement numbers for a hit, split into health and armour groups, each with a fixed
/// amount, a percentage and a factor, all starting at 0.
/// </summary>
public class SkillSettleVo
{
    #region 生命相关（格式：定值、万分比例、系数）

    // 对目标造成定值伤害
    public float hpFix = 0;

    // 对目标造成百分比伤害
    public float hpPercent = 0;

    // 伤害系数
    public float hpFactor = 0;

    #endregion

    #region 护甲相关（格式：定值、万分比例、系数）

    // 对目标造成护甲定值伤害
    public float armorFix = 0;

    // 对目标造成护甲百分比伤害
    public float armorPercent = 0;

    // 对目标造成护甲伤害系数
    public float armorFactor = 0;

    #endregion

    #region construct

    public SkillSettleVo()
    {

    }

    #endregion
}
