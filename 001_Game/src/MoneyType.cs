/*
 * Integer ids for currency and resource kinds.
 */
using UnityEngine;

public class MoneyType
{
    /// <summary>
    /// Equals both the count and the highest id below, so valid ids run 1 to MONEY_NUM.
    /// </summary>
    public const int MONEY_NUM = 10;

    public const int REAL_GOLD = 1;
    public const int BIND_GOLD = 2;
    public const int GOLD = 3;
    public const int HONOR_GOLD = 4;
    public const int GUILD_GOLD = 5;
    public const int PVP_GOLD = 6;

    public const int VIGOUR = 7;
    public const int EXPR = 8;
    public const int SOUL = 9;
    public const int GENE = 10;
}
