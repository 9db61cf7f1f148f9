/*
 * Loads award rows through TextReader.ReadConfigs. It then expands each row's goods text into a
 * goods-id-to-count map and an ordered id list stored back on that row, which the lookups below
 * read.
 */
using System;
using System.Collections.Generic;
using XmlConfig;

public class AwardModel : BaseModel
{
    private Dictionary<int, AwardVo> m_dictAward;

    #region construct

    public AwardModel()
    {
    }

    #endregion

    #region public

    public void ParseConfig(string tableName, string errorTips)
    {
        m_dictAward = TextReader.ReadConfigs<int, AwardVo>(tableName, errorTips);

        foreach (var kvp in m_dictAward)
        {
            var vo = kvp.Value;
            ParseGoods(vo.goods, out vo.dicGoods, out vo.goodsKeyList);
        }
    }

    /// <summary>
    /// Splits the text on '|' into entries and each entry on ',' into id and count, so
    /// "101,5|102,3" gives {101:5, 102:3} and [101, 102]. An empty string, a missing count or a
    /// repeated id throws.
    /// </summary>
    public void ParseGoods(string goods, out Dictionary<int, int> dicGoods, out List<int> goodsKeyList)
    {
        dicGoods = new Dictionary<int, int>();
        goodsKeyList = new List<int>();

        string[] arrAllGoods = goods.Split('|');
        for (int i = 0; i < arrAllGoods.Length; i ++)
        {
            string sGoods = arrAllGoods[i];
            string[] arrGoods = sGoods.Split(',');
            int sortId = int.Parse(arrGoods[0]);
            int goodsNum = int.Parse(arrGoods[1]);

            dicGoods.Add(sortId, goodsNum);
            goodsKeyList.Add(sortId);
        }
    }

    public AwardVo GetAwardVo(int awardId)
    {
        return m_dictAward[awardId];
    }

    public int GetGoodsNum(int awardId, int goodsId)
    {
        return m_dictAward[awardId].dicGoods[goodsId];
    }

    #endregion
}
