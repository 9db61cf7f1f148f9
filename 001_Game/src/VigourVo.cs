/*
 * One stamina purchase row keyed by purchase ordinal vitTimes, with VIP level, price and stamina
 * gained.
 */
using System;
using LitJson;
using Engine;

[Serializable]
public class VigourVo : IConfig<int>
{
    public int vitTimes;
    public int vipLv;
    public int needMoney;
    public int vitNumber;
    public int GetKey()
    {
        return vitTimes;
    }
}
