using UnityEngine;

public class RoleConst
{
    public enum AUTO_FIGHT_STATE
    {
        DISABLE = 0,// 禁用
        AUTO_FIRE = 1,//自动副本
        AUTO_FULL = 2,//满血杀人
    }

    public const int COUNT_ATTR = 25;

    public const int MAX_USER_SKILLS = 4;           // 技能位 1..3; 4 is the carrier's skill
    public const int USING_SKILL_MAX_SPACE = 333;   // ms after a skill the role still counts as using it

    // 属性ID 对应属性表头
    public const int ATTR_MAXHP = 1; /**最大生命**/
    public const int ATTR_HP = 2; /**当前生命**/
    public const int ATTR_ATT = 3; /**攻击力**/
    public const int ATTR_DEF = 4; /**抗性**/
    public const int ATTR_CRIT = 5; /**暴击:万分比**/
    public const int ATTR_SPEED = 6; /**移动速度:100~200[比例]100表示原速,200表示200%原速**/
    public const int ATTR_ARMOR_MAX = 7; /**最大护甲：格挡减伤的最大值**/
    public const int ATTR_ARMOR = 8; /**当前护甲：格挡削减值**/
    public const int ATTR_POJIA = 9; /**破甲: 万分比**/
    public const int ATTR_ANTI_POJI = 10; /**破甲抗性: 万分比**/
    public const int ATTR_HIT = 11; /**命中率**/
    public const int ATTR_POJIA_DAM = 12; /**破甲伤害: 1%-500%,默认10**/
    public const int ATTR_BLOCK = 13; /**格挡:万分比**/
    public const int ATTR_ANTI_CRIT = 14; /**暴抗:万分比**/
    public const int ATTR_CRIT_DAM_INC = 15; /**暴击增伤：15%-100%,默认15**/
    public const int ATTR_CRIT_DAM_DEC = 16; /**暴击减伤：10%-95%,默认10**/
    public const int ATTR_DAM_INC = 17; /**增伤:万分比**/
    public const int ATTR_DAM_DEC = 18; /**减伤:万分比**/
    public const int ATTR_PVP = 19; /**pvp减伤:万分比**/
    public const int ATTR_ANTI_PVP = 20; /**pvp增伤抗性:万分比**/
    public const int ATTR_DAM_ADDITION = 21; /**伤害加深: 固定伤害**/
    public const int ATTR_LUCK = 22; /**幸运:万分比**/
    public const int ATTR_ANGRY = 23; /**怒气:数值**/
    public const int ATTR_HA_PVP = 24; /**霸气威胁*/
    public const int ATTR_HA_ANTI_PVP = 25; /**相现霸气威胁*/

    // 伤害公式用系数
    public const int DAMAGE_FACTOR_1 = 1001;
    public const int DAMAGE_FACTOR_2 = 1002;
    public const int DAMAGE_FACTOR_3 = 1003;
    public const int DAMAGE_FACTOR_ARMOR_DEC = 1004;

    // 装备部位
    public const int EQUIP_HEAD = 1001;
    public const int EQUIP_CHEST = 1002;
    public const int EQUIP_HAND = 1003;
    public const int EQUIP_SHOES = 1004;
    public const int EQUIP_LEG = 1005;
    public const int EQUIP_NECK = 1006;
    public const int EQUIP_WING = 1007;
    public const int EQUIP_FASHION = 1008;
    public const int EQUIP_WEAPON = 1009;
}
