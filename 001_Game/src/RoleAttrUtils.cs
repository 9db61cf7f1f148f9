/// <summary>
/// Scales an attribute by level. For example, attr 100, inc 10, factor 2 and lv 3 give (100 + 20) *
/// 2 = 240; at lv 1 the result is attr * factor.
/// </summary>
public class RoleAttrUtils
{
    public static float GetBattleLevelAttr( float attr,  float attrInc,  float battleFactor,  float lv)
    {
        return (attr + attrInc * (lv - 1)) * battleFactor;
    }    
}
