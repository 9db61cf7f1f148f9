/// <summary>
/// Holds UI identifiers as read-only strings, so callers refer to panels by field instead of
/// repeating the literal names.
/// </summary>
public class UIName
{
    public static readonly string UI_C_ROLE = "UICRole";//角色
    public static readonly string UI_C_TUJIAN = "UICTuJian";//图鉴
    public static readonly string UI_C_SKILL = "UISkillShowPanel";//技能书
    public static readonly string UI_C_Attr = "UIPartnerAttrPanel";//属性
    public static readonly string UI_STAGE_SELECT = "UIStageSelect";//关卡选择
    public static readonly string UI_SHOP = "UIShop";//商城
    public static readonly string UI_SHOP_TIPS = "UIShopItemTip2";//商城道具tips
}
