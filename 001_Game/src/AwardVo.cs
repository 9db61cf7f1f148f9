/*
 * Award config row keyed by awardid; AwardModel fills dicGoods and goodsKeyList from its goods
 * text.
 */
using System.Collections.Generic;

public class AwardVo : IConfig<int>
{
    public int awardid;
    public string goods;

    public Dictionary<int, int> dicGoods;
    public List<int> goodsKeyList;

    #region

    public int GetKey()
    {
        return awardid;
    }

    #endregion
}
