/*
 * The other spellings of the money ids, each pointing at the MoneyType numbers (the ids of
 * Role_MoneyUpdate and RoleModel.GetMoneyValue). DIAMOND is the bound gold (2): RoleModel stores
 * bindGold under it and counts it with REAL_GOLD as diamonds. The fight glory money is the honor
 * money.
 */
public enum MoneyConst
{
    REAL_GOLD = MoneyType.REAL_GOLD,
    DIAMOND = MoneyType.BIND_GOLD,
    GOLD = MoneyType.GOLD,
    HONOR_GOLD = MoneyType.HONOR_GOLD,
    GUILD_GOLD = MoneyType.GUILD_GOLD,
    VIGOUR = MoneyType.VIGOUR,
    EXPR = MoneyType.EXPR,
}

/// <summary>Money ids as plain ints, for GetMoneyValue(int) and int case labels.</summary>
public static class eRoleMoneyType
{
    public const int MONEY_DIAMOND = MoneyType.BIND_GOLD;
    public const int COIN = MoneyType.GOLD;
    public const int MONEY_VIGOUR = MoneyType.VIGOUR;
}

public enum MONEY_TYPE
{
    DIAMOND = MoneyType.BIND_GOLD,
}

public enum USER_VALUE_TYPE
{
    VIGOUR = MoneyType.VIGOUR,
}

public static class GameConstDefine
{
    public static class MONEY
    {
        public enum TYPE
        {
            MONEY_FIGHT_GLORY = MoneyType.HONOR_GOLD,
        }
    }
}
