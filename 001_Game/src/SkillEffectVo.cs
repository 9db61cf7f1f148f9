/// <summary>
/// Plain data holder for one effect within a skill stage; every field starts at its default value.
/// </summary>
public class SkillEffectVo
{
    public int tag;				    // 标签
    public int effectId;            // 特效ID
    public float effectLifeTime;	// 技能生存时间
    public int pointId;				// 挂接点ID
    public int dirType;			    // 方向类型
    public string soundName;	    // 技能音效名

    #region construct

    public SkillEffectVo()
    {

    }

    #endregion
}
