/*
 * Loads the goods table into a dictionary keyed by id and returns entries by id; lookups need
 * ParseConfig to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 物品资料
/// </summary>
public class GoodsModel : BaseModel
{
    // fields


    private Dictionary<int, Goods> m_goodsDic;
    

    // constructor
	public GoodsModel() {
       
	}
    // methods
    public void ParseConfig(string tableName, string errorTips)
    {
        m_goodsDic = TextReader.ReadConfigs<int, Goods>(tableName, errorTips);
    }

    /// <summary>
    /// Uses the dictionary indexer, so an unknown id throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public Goods GetGoodsVo(int goodsId)
    {
        return m_goodsDic[goodsId];
    }
}


public class Goods : IConfig<int>
{
    public int id;
    public string name;         //名字
    public string describe;     // 描述
    public int GetKey()
    {
        return id;
    }
}
