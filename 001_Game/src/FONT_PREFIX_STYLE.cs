/// <summary>
/// Prefix style choices numbered from zero: NONE, CRIT, PLUS, POJI, ZHIMINGYIJI.
/// </summary>
public enum FONT_PREFIX_STYLE
{
    NONE,
    CRIT,
    PLUS,
    POJI,
    ZHIMINGYIJI
}
