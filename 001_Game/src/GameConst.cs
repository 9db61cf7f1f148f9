/*
 * Groups integer constants for layers, situations and event ids, each as public const fields of
 * its own class.
 */
using UnityEngine;

public class CONST_LAYER
{
    public const int UP = 1;
    public const int DOWN = 2;
    /// <summary>
    /// 3 equals UP | DOWN, covering both.
    /// </summary>
    public const int ALL = 3;
}

public class CONST_SITUATION
{
    public const int DEFAULT = 0;
    public const int CITY_NORMAL = 1;
    public const int BATTLE_NORMAL = 2;
    public const int BATTLE_WEAK = 3;
    public const int BATTLE_ENGAGE = 4;
}

public class CONST_EVENT_ID
{
    /// <summary>
    /// -1 marks no event; later ids leave gaps, such as 7 to 19, that no constant here uses.
    /// </summary>
    public const int NONE = -1;
    public const int RUN = 1;
    public const int DEFAULT_UP = 2;
    public const int DEFAULT_DOWN = 3;

    public const int CHANGE_WEAPON_SHOW = 4;
    public const int CHANGE_WEAPON_HIDE = 5;

    public const int CHANGING_MAG = 6;

    public const int HOUYANG = 20;
    public const int DIZZY = 21;
    public const int YINGZHI = 22;
    public const int HITBACK = 23;
    public const int HITFLY = 24;
    public const int HITDOWN = 25;
    public const int DIE = 26;

    public const int ZHANSHI_LOGIN = 30;
    public const int ZHANSHI_UI = 31;
    public const int ROOKIE_APPEA = 35;
    public const int WIN = 36;
}
