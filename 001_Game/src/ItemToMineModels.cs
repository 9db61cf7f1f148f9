/*
 * Item configuration rows, and the models built over them for enchanting, gem recipes, star-up,
 * slots, strengthening, suits, loading tips, level parameters and mining, together with the login
 * state and the message-tip flags. Each table model fills its dictionaries in ParseConfig, so
 * lookups find nothing before it runs. Several models then turn each row's '{id,value}' strings
 * into dictionaries stored on the row, summing repeated ids. Some lookups return null or 0 for a
 * missing key, while others index directly and throw. Models that listen to the server register in
 * their constructors and pass each reply on to Lua through GameDispatcher.DispatchToLua.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Engine;

/// <summary>
/// model层逻辑容错
/// </summary>
[Serializable]
public class Item : IConfig<int>
{
    #region 表中字段

    public int protoId;        // int, 道具ID
    public string itemName;    //  string, 道具名称
    public int itemType;    //	int, 物品类型
    public int subType;    //	int, 物品子类型
    public int quality;    //	int, 品质
    public int equipPos;    //	int, 装备位置
    public int maxStack;    //	int, 最大堆叠数量
    public int useLv;        //	int, 使用等级 或 装备等级
    public int slot;        //	int, 装备最大开孔数量
    public int attrId;    //	int, 属性ID
    public string suiteId; //套装ID,当配置为0时表示没有通道装，多个ID用竖线隔开
    public int bind;    //	int, 绑定类型
    public int order;    //	int, 排序
    public int gold;    //	int, 出售绑定铜
    public int career;    //	int, 职业限制
    public int icon;    //	int, 图标ID
    public string baseAttr;//{1,5,-20}|{2,8,20}#初始属性 #格式{属性id,最小值,最大值}|{属性id,最小值,最大值}
    public string meltStone;//'修理需要的宝石库'
    public string meltMoney;//'修理需要的钻石数'
    public int label;    //	int, 标签，道具品质区分，装备无品质区分
    public string labeldesc;    //	string, 标签描述、品质描述，装备无品质描述
    public string desc;    //	string, 描述
    public string button;    //	string, 按钮, 多个按钮用竖线分隔
    public string dropPrefabId;    //	string, 掉落预设体ID
    public int composeId; //合成配方ID
    public int recipeId;//所需宝石合成配方id
    public int objId;//目标宝石id
    public int enchantable;//是否可强化
    public int posId;    //	int, 位置id
    public string price;    //	string, 出售价格
    public int equipLv;//装备等级
    public string avatar_id;//avatar_id
    public string giftid;//礼包id
    #endregion

    #region 自定义字段

    /// <summary>
    /// Attribute id to value, read by GetBaseAttrValue; nothing in this class fills it, so it must
    /// be set before that call.
    /// </summary>
    public Dictionary<int, float> baseAttrList;//基础属性列表

    public List<int> attrKeyList;

    public List<int> suiteIdList;

    public List<int> buttonList;//按钮列表

    public List<int> meltStoneList;

    public List<int> meltMoneyList;

    #endregion

    public float GetBaseAttrValue(int key)
    {
        return baseAttrList.GetValue(key);
    }

    /// <summary>
    /// Rows are keyed by protoId.
    /// </summary>
    public int GetKey()
    {
        return this.protoId;
    }
}

#region Model For Equip Stren

public class ItemEnchantModel : BaseModel
{
    /// <summary>
    /// Enchant rows keyed by lv. The dictionary starts empty, so before ParseConfig runs
    /// GetAttrLimitRate only logs an error and returns -1.
    /// </summary>
    private Dictionary<int, ItemEnchantVo> m_dicItemEnchant;
    public ItemEnchantModel()
    {
        this.m_dicItemEnchant = new Dictionary<int, ItemEnchantVo>();
    }
    public void ParseConfig(string tableName, string errorTips)
    {
        // Replaces the empty dictionary with the table's rows, then gives every row a dicAttr
        // parsed from its attrLimit string.
        this.m_dicItemEnchant = TextReader.ReadConfigs<int, ItemEnchantVo>(tableName, errorTips);
        foreach (var itemVlaue in m_dicItemEnchant)
        {
            // dicAttr is written through the out argument straight into the row object, so the
            // stored row itself carries the parsed dictionary.
            ParseStr(itemVlaue.Value.attrLimit, out itemVlaue.Value.dicAttr);
        }
    }
    /// <summary>
    /// Reads each piece collected between '{' and '}', splits it on ',' and uses only the first two
    /// fields. The value is parsed with the invariant culture, so '.' is always the decimal point.
    /// Repeated ids are summed: "{1,5}{1,3}" gives id 1 the value 8. A non-numeric field makes
    /// int.Parse or float.Parse throw.
    /// </summary>
    private void ParseStr(string attr, out Dictionary<int, float> dicAttr)
    {
        dicAttr = new Dictionary<int, float>();
        List<string> subAttrList = new List<string>();
        attr.ColleteContentBetweenChars('{', '}', out subAttrList);
        for (int i = 0; i < subAttrList.Count; i++)
        {
            string[] tempSplit = subAttrList[i].Split(',');
            int attrId = int.Parse(tempSplit[0]);
            float attrValue = float.Parse(tempSplit[1], System.Globalization.CultureInfo.InvariantCulture);
            if (dicAttr.ContainsKey(attrId))
            {
                dicAttr[attrId] += attrValue;
            }
            else
            {
                dicAttr.Add(attrId, attrValue);
            }
        }
    }
    /// <summary>
    /// Grades curAttrValue against the configured limit of attrId for the item's ten-level band,
    /// giving 1 to 6, or -1 when the band or the attribute has no row. Example: itemUseLv 37 gives
    /// band 3; with a limit of 200 and curAttrValue 90 the rate is 0.45, which falls in (0.35, 0.6]
    /// and returns 4.
    /// </summary>
    public int GetAttrLimitRate(int itemUseLv, int attrId, float curAttrValue)
    {
        // Integer division has already dropped the remainder before FloorToInt sees the value, so
        // levels 10 to 19 map to band 1, 20 to 29 to band 2, and so on.
        int level = Mathf.FloorToInt(itemUseLv / 10);//itemUseLv是0~9为level0，即lv0ForItemEnchant,
        if (!m_dicItemEnchant.ContainsKey(level) || !m_dicItemEnchant[level].dicAttr.ContainsKey(attrId))
        {
            Logger.LogError("传入的物品使用等级或属性ID不存在,请确认配置表");
            return -1;
        }

        // A zero limit gives infinity or NaN here rather than an exception; the check below
        // replaces the rate with 0, which lands in band 1.
        float rate = curAttrValue / m_dicItemEnchant[level].dicAttr[attrId];
        if (m_dicItemEnchant[level].dicAttr[attrId] == 0)
        {
            rate = 0;
        }
        // Bands include their upper bound: a rate of exactly 0.1 gives 1 and exactly 0.8 gives 5.
        // Negative rates also give 1.
        if (rate <= 0.1f)
        {
            return 1;
        }
        else if (0.1f < rate && rate <= 0.2f)
        {
            return 2;
        }
        else if (0.2f < rate && rate <= 0.35f)
        {
            return 3;
        }
        else if (0.35f < rate && rate <= 0.6f)
        {
            return 4;
        }
        else if (0.6f < rate && rate <= 0.8f)
        {
            return 5;
        }
        else//rate>0.8f
        {
            return 6;
        }
    }
}
[Serializable]
public class ItemEnchantVo : IConfig<int>
{
    /// <summary>
    /// GetAttrLimitRate looks rows up by itemUseLv / 10, so this key holds the ten-level band
    /// number rather than a raw item level.
    /// </summary>
    public int lv;                                                          // 物品等级
    public string attrLimit;                                                // 物品属性限制
    /// <summary>
    /// Filled by ItemEnchantModel.ParseConfig from attrLimit.
    /// </summary>
    public Dictionary<int, float> dicAttr;
    public int GetKey()
    {
        return this.lv;
    }
}


#endregion


#region Model For Item Recipe

public class ItemRecipeModel : BaseModel
{
    public ItemRecipeModel()
    {
        // Registered at construction, so every combine reply reaches Lua as C2L_GEMSTONE_COMBINE
        // with the message as its payload.
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetCombine, On_ID_S2C_Bag_RetCombine);
    }

    private Dictionary<int, ItemRecipeVo> m_itemRecipeDic;
    public void ParseConfig(string tableName, string errorTips)
    {
        m_itemRecipeDic = TextReader.ReadConfigs<int, ItemRecipeVo>(tableName, errorTips);
    }

    /// <summary>
    /// Indexes the dictionary directly: an unknown id throws KeyNotFoundException, and a call
    /// before ParseConfig fails on the null dictionary.
    /// </summary>
    public ItemRecipeVo GetItemRecipeVo(int id)
    {
        return m_itemRecipeDic[id];
    }

    /// <summary>
    /// 合成返回
    /// </summary>
    /// <param name="protoData"></param>
    private void On_ID_S2C_Bag_RetCombine(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetCombine msg = protoData as Proto_S2C_Bag_RetCombine;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GEMSTONE_COMBINE, msg);
    }
}

[Serializable]
public class ItemRecipeVo : IConfig<int>
{
    public int recipeId;                                                                                             // 配方id
    public string desc;                                                                                              // 描述
    public int tarId;                                                                                                // 目标id
    public string src;                                                                                               // 配方
    public string money;                                                                                             // 金钱
    public int GetKey()
    {
        return this.recipeId;
    }
}

#endregion


#region Model For ItemStarModel


public class ItemStarModel : BaseModel
{
    public ItemStarVoKey m_itemStarVoKeyValue;
    /// <summary>
    /// Star rows keyed by the combination of item level, quality and star, filled by ParseConfig.
    /// </summary>
    private Dictionary<ItemStarVoKey, ItemStarVo> m_dicItemStar;

    public ItemStarModel()
    {
        this.m_dicItemStar = new Dictionary<ItemStarVoKey, ItemStarVo>();
        m_itemStarVoKeyValue = new ItemStarVoKey();
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        // Rows come from the ItemStarVo list held by DataManager. When that list is null the model
        // stays empty and GetItemStarVo returns null for every key.
        List<ItemStarVo> list = Engine.DataManager.Instance.GetConfigVoList<ItemStarVo>();
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {

                CombinateItemStarDic(list[i]);
                // Each row gets its attribute, stone and money dictionaries in place, using the
                // same '{id,value}' parsing as the other models but with integer values.
                ParseStr(list[i].attr, out list[i].dicAttr);
                ParseStr(list[i].stone, out list[i].dicStone);
                ParseStr(list[i].money, out list[i].dicMoney);
            }
        }

    }



    /// <summary>
    /// A key already in the dictionary is not replaced, so the first row added under it stays.
    /// </summary>
    private void CombinateItemStarDic(ItemStarVo itemStarVo)
    {
        ItemStarVoKey itemStarVoKey = new ItemStarVoKey();
        itemStarVoKey.itemLv = itemStarVo.itemLv;
        itemStarVoKey.quality = itemStarVo.quality;
        itemStarVoKey.star = itemStarVo.star;
        if (!m_dicItemStar.ContainsKey(itemStarVoKey))
            m_dicItemStar.Add(itemStarVoKey, itemStarVo);
    }
    /// <summary>
    /// Integer version of the '{id,value}' parser. Repeated ids are summed, so "{5,10}{5,2}" gives
    /// id 5 the value 12, and a value with a decimal point makes int.Parse throw.
    /// </summary>
    private void ParseStr(string attr, out Dictionary<int, int> dicAttr)
    {
        dicAttr = new Dictionary<int, int>();
        List<string> subAttrList = new List<string>();
        attr.ColleteContentBetweenChars('{', '}', out subAttrList);
        for (int i = 0; i < subAttrList.Count; i++)
        {
            string[] tempSplit = subAttrList[i].Split(',');
            int attrId = int.Parse(tempSplit[0]);
            int attrValue = int.Parse(tempSplit[1]);
            if (dicAttr.ContainsKey(attrId))
            {
                dicAttr[attrId] += attrValue;
            }
            else
            {
                dicAttr.Add(attrId, attrValue);
            }
        }
    }
    /// <summary>
    /// Builds a key from the three values and returns the row stored under it, or null when there
    /// is none.
    /// </summary>
    public ItemStarVo GetItemStarVo(int itemLv, int quality, int star)
    {
        ItemStarVoKey itemStarVoKey = new ItemStarVoKey();
        itemStarVoKey.itemLv = itemLv;
        itemStarVoKey.quality = quality;
        itemStarVoKey.star = star;
        if (m_dicItemStar.ContainsKey(itemStarVoKey))
        {
            return m_dicItemStar[itemStarVoKey];
        }
        else
            return null;
    }
    /// <summary>
    /// Returns 0 when no row exists for the three values; an existing row without attrId throws
    /// KeyNotFoundException. The int value widens to float.
    /// </summary>
    public float GetItemStarAttr(int itemLv, int quality, int star, int attrId)
    {
        if (GetItemStarVo(itemLv, quality, star) != null)
        {
            return GetItemStarVo(itemLv, quality, star).dicAttr[attrId];
        }
        else
            return 0;

    }
    /// <summary>
    /// Reads from the row of star + 1, because the cost of rising from star to the next star is
    /// kept on the next star's row. Example: an item at star 2 pays the stone listed on the star 3
    /// row. A missing next row or item id throws.
    /// </summary>
    public int GetItemStarStone(int itemLv, int quality, int star, int itemId)
    {

        return GetItemStarVo(itemLv, quality, star + 1).dicStone[itemId];
    }
    /// <summary>
    /// Returns a new list of the stone item ids on the star + 1 row, in the dictionary's key order.
    /// That row must exist.
    /// </summary>
    public List<int> GetStoneKeyList(int itemLv, int quality, int star)
    {
        List<int> tmpList = GetItemStarVo(itemLv, quality, star + 1).stoneKeyList;
        tmpList = new List<int>();
        foreach (var item in GetItemStarVo(itemLv, quality, star + 1).dicStone.Keys)
        {
            if (tmpList.Contains(item))
            {
                continue;
            }
            else
            {
                tmpList.Add(item);
            }

        }
        return tmpList;
    }
    /// <summary>
    /// Same as GetStoneKeyList, for the money ids of the star + 1 row.
    /// </summary>
    public List<int> GetMoneyKeyList(int itemLv, int quality, int star)
    {
        List<int> tmpList = GetItemStarVo(itemLv, quality, star + 1).moneyKeyList;
        tmpList = new List<int>();
        foreach (var item in GetItemStarVo(itemLv, quality, star + 1).dicMoney.Keys)
        {
            if (tmpList.Contains(item))
            {
                continue;
            }
            else
            {
                tmpList.Add(item);
            }

        }
        return tmpList;
    }

    /// <summary>
    /// Money amount for itemId on the star + 1 row; throws when that row or that id is missing.
    /// </summary>
    public int GetItemStarMoney(int itemLv, int quality, int star, int itemId)
    {
        return GetItemStarVo(itemLv, quality, star + 1).dicMoney[itemId];
    }
}

[Serializable]
public class ItemStarVo : IConfig<int>
{
    public int itemLv;  //物品等级
    public int quality;     //物品品质
    public int star;        //星级
    public string attr;     //属性
    public string money;    //升星花费金币
    public string stone;     //升星花费宝石
    public int maxStar;    //最高星级

    /// <summary>
    /// dicAttr, dicStone and dicMoney are filled by ItemStarModel.ParseConfig from attr, stone and
    /// money.
    /// </summary>
    public Dictionary<int, int> dicAttr;

    public Dictionary<int, int> dicStone;
    public List<int> stoneKeyList;

    public Dictionary<int, int> dicMoney; //金币
    public List<int> moneyKeyList;


    /// <summary>
    /// Returns itemLv alone, which rows can share; ItemStarModel itself stores rows by level,
    /// quality and star.
    /// </summary>
    public int GetKey()
    {
        return this.itemLv;
    }
}
#endregion


#region Model For Item Cultivation

public class ItemCultivationModel : BaseModel
{
    public ItemCultivationModel()
    {
        // The three bag replies are each forwarded to Lua under their own C2L event, carrying the
        // message.
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetSlot, OnSlotCallBack);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetGemEmbedUp, OnInalyCallBack);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetGemEmbedDown, OnInalyDownCallBack);
    }

    private void OnSlotCallBack(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetSlot msg = protoData as Proto_S2C_Bag_RetSlot;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_SLOT, msg);
    }

    private void OnInalyCallBack(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetGemEmbedUp msg = protoData as Proto_S2C_Bag_RetGemEmbedUp;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_INLAY, msg);
    }

    private void OnInalyDownCallBack(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetGemEmbedDown msg = protoData as Proto_S2C_Bag_RetGemEmbedDown;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_INLAY_DOWN, msg);
    }
}
#endregion


#region Model for Item Slot


public class ItemSlotModel : BaseModel
{
    private Dictionary<int, ItemSlotVo> m_itemSlotDic;
    public void ParseConfig(string tableName, string errorTips)
    {
        // isInitData is set only after the table has been read, so it marks this model as loaded.
        m_itemSlotDic = TextReader.ReadConfigs<int, ItemSlotVo>(tableName, errorTips);
        isInitData = true;
    }

    /// <summary>
    /// Returns null for a slot position that is not in the table.
    /// </summary>
    public ItemSlotVo GetItemSlotVo(int pos)
    {
        if (m_itemSlotDic.ContainsKey(pos))
        {
            return m_itemSlotDic[pos];
        }
        else
        {
            return null;
        }
    }
}

public class ItemSlotVo : IConfig<int>
{
    public int pos;     // 开孔位置
    public int protoId; // 宝石ID
    public int num;     // 数量

    public int GetKey()
    {
        return this.pos;
    }
}

#endregion


#region Model for Item Stren Lv


public class ItemStrenLvModel : BaseModel
{
    private Dictionary<int, ItemStrenLvVo> m_itemStrenLvDic;
    public void ParseConfig(string tableName, string errorTips)
    {
        m_itemStrenLvDic = TextReader.ReadConfigs<int, ItemStrenLvVo>(tableName, errorTips);
        isInitData = true;
    }

    public ItemStrenLvVo GetItemStrenLvVo(int lv)
    {
        if (m_itemStrenLvDic.ContainsKey(lv))
        {
            return m_itemStrenLvDic[lv];
        }
        else
        {
            return null;
        }
    }
}

[Serializable]
public class ItemStrenLvVo : IConfig<int>
{
    public int lv;          // 装备强化lv
    public int needGold;    // 强化金币消耗
    public string needStone;// 材料消耗（石头,数量）

    public int GetKey()
    {
        return this.lv;
    }
}

#endregion


#region Model for Item Stren Max Lv

public class ItemStrenMaxLvModel : BaseModel
{
    private Dictionary<int, ItemStrenMaxLvVo> m_itemStrenMaxLvDic;
    public void ParseConfig(string tableName, string errorTips)
    {
        m_itemStrenMaxLvDic = TextReader.ReadConfigs<int, ItemStrenMaxLvVo>(tableName, errorTips);
        isInitData = true;
    }

    /// <summary>
    /// Keyed by quality; returns null when the quality has no row.
    /// </summary>
    public ItemStrenMaxLvVo GetItemStrenMaxLvVo(int quality)
    {
        if (m_itemStrenMaxLvDic.ContainsKey(quality))
        {
            return m_itemStrenMaxLvDic[quality];
        }
        else
        {
            return null;
        }
    }

}

[Serializable]
public class ItemStrenMaxLvVo : IConfig<int>
{
    public int qality;  // 品质ID
    public int maxSlv;  // 品质限制

    public int GetKey()
    {
        return this.qality;
    }
}

#endregion


#region Model for Item Stren


/// <summary>
/// 强化道具主要逻辑
/// </summary>
public class ItemStrenModel : BaseModel
{
    private Dictionary<int, ItemStrenVo> m_itemStrenDic;
    /// <summary>
    /// Rows keyed by the string UlvQalSlv; GetItemStrenVo needs the key exactly as it is stored.
    /// </summary>
    private Dictionary<string, ItemStrenVo> s_itemStrenDic;

    public Proto_detailItemInfo m_itemInfo;

    public int m_embedPos = 0;
    public void ParseConfig(string tableName, string errorTips)
    {
        s_itemStrenDic = TextReader.ReadConfigs<string, ItemStrenVo>(tableName, errorTips);
    }

    /// <summary>
    /// Returns null for a key that is not in the table.
    /// </summary>
    public ItemStrenVo GetItemStrenVo(string keyId)
    {
        if (s_itemStrenDic.ContainsKey(keyId))
        {
            return s_itemStrenDic[keyId];
        }
        else
            return null;
    }

}

[Serializable]
public class ItemStrenVo : IConfig<string>
{
    public string UlvQalSlv;
    public float equipLv;
    public int qality;      // 品质ID
    public int slv;         // 部位下标
    public int rate;        // 强化成功概率
    public float attr_ratio;   //增加属性比例

    public string GetKey()
    {
        return this.UlvQalSlv;
    }
}
#endregion


#region Model for Item Stren Pos

public class ItemStrenPosModel : BaseModel
{
    private Dictionary<int, ItemStrenPosVo> m_itemStrenPosDic;
    public void ParseConfig(string tableName, string errorTips)
    {
        m_itemStrenPosDic = TextReader.ReadConfigs<int, ItemStrenPosVo>(tableName, errorTips);
    }

    /// <summary>
    /// Keyed by the part id epos; returns null when it is absent.
    /// </summary>
    public ItemStrenPosVo GetItemStrenPosVo(int keyId)
    {
        if (m_itemStrenPosDic.ContainsKey(keyId))
        {
            return m_itemStrenPosDic[keyId];
        }
        else
        {
            return null;
        }
    }
}

[Serializable]
/// <summary>
/// 装备强化段位
/// </summary>
public class ItemStrenPosVo : IConfig<int>
{
    public int epos;        // 部位ID
    public string factor;   // 因子系数（喷泉路线）

    public int GetKey()
    {
        return this.epos;
    }
}

#endregion


#region Model for Item Stren Ratio


public class ItemStrenRatioModel : BaseModel
{
    /// <summary>
    /// Outer key quality, inner key epos.
    /// </summary>
    private Dictionary<int, Dictionary<int, ItemStrenRatioVo>> m_itemStrenRatioDic;
    public void ParseConfig(string tableName, string errorTips)
    {
        // Reads the rows as a list so that GameTools.List2Dictionary can nest them by the fields
        // named qality and epos, giving the two-level map read by GetItemStrenRatioVo.
        List<ItemStrenRatioVo> list = TextReader.ReadConfigList<ItemStrenRatioVo>(tableName, errorTips);
        // 品质下标
        m_itemStrenRatioDic = GameTools.List2Dictionary<int, int, ItemStrenRatioVo>(list, "qality", "epos");
        isInitData = true;
    }

    /// <summary>
    /// Both levels are checked, so a missing quality or part gives null rather than an exception.
    /// </summary>
    public ItemStrenRatioVo GetItemStrenRatioVo(int quality, int epos)
    {
        if (m_itemStrenRatioDic.ContainsKey(quality))
        {
            Dictionary<int, ItemStrenRatioVo> part_ratioRlv = m_itemStrenRatioDic[quality];
            if (part_ratioRlv.ContainsKey(epos))
            {
                return part_ratioRlv[epos];
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }

    }
}

public class ItemStrenRatioVo : IConfig<int>
{
    public int qality;  // 品质ID
    public int epos;    // 部位id
    public float ratio;   // 参数

    /// <summary>
    /// Returns qality, which alone does not tell the rows of different parts apart; the model's
    /// lookup uses the nested map instead.
    /// </summary>
    public int GetKey()
    {
        return this.qality;
    }
}

#endregion


#region Model for Item Suit
public class ItemSuitModel : BaseModel
{
    /// <summary>
    /// Suit rows nested by suiteId, then by equipNum.
    /// </summary>
    private Dictionary<int, Dictionary<int, ItemSuitVo>> m_itemSuitDic;

    /// <summary>
    /// Captured from DataEntry.roleModel at construction; GetEquipSuitTypeCount reads its Equips.
    /// </summary>
    private RoleModel m_RoleModel;

    /// <summary>
    /// Scratch counts, rebuilt on every GetEquipSuitTypeCount call.
    /// </summary>
    private Dictionary<int, int> m_dicSuitCountValue;

    /// <summary>
    /// For each suit id, how many equipNum rows the table has; filled once in ParseConfig.
    /// </summary>
    private Dictionary<int, int> m_dicSuitIdCount;
    public ItemSuitModel()
    {
        m_RoleModel = DataEntry.roleModel;
        m_dicSuitCountValue = new Dictionary<int, int>();
        m_dicSuitIdCount=new Dictionary<int, int>();
    }
    public void ParseConfig(string tableName, string errorTips)
    {
        List<ItemSuitVo> list = TextReader.ReadConfigList<ItemSuitVo>(tableName, errorTips);
        m_itemSuitDic = GameTools.List2Dictionary<int, int, ItemSuitVo>(list, "suiteId", "equipNum");
        // For each suit, counts its equipNum rows and parses every row's desc and attr strings.
        // Example: rows (7,2) and (7,4) leave the count for suit 7 at 2.
        foreach (var item in m_itemSuitDic.Keys)
        {
            foreach (var item1 in m_itemSuitDic[item].Keys)
            {
                if (m_dicSuitIdCount.ContainsKey(item))
                {
                    m_dicSuitIdCount[item]++;
                }
                else
                {
                    m_dicSuitIdCount[item]=1;
                }
                // The out arguments write into the stored row objects, so each row keeps its
                // parsed dictionaries.
                ParseStr(m_itemSuitDic[item][item1].desc, out m_itemSuitDic[item][item1].dicDesc);
                ParseStr(m_itemSuitDic[item][item1].attr, out m_itemSuitDic[item][item1].dicAttr);
            }
        }
    }
    /// <summary>
    /// Integer '{id,value}' parser that sums repeated ids, as in the other models.
    /// </summary>
    private void ParseStr(string str, out Dictionary<int, int> dicAttr)
    {
        dicAttr = new Dictionary<int, int>();
        List<string> subAttrList = new List<string>();
        str.ColleteContentBetweenChars('{', '}', out subAttrList);
        for (int i = 0; i < subAttrList.Count; i++)
        {
            string[] tempSplit = subAttrList[i].Split(',');
            int attrId = int.Parse(tempSplit[0]);
            int attrValue = int.Parse(tempSplit[1]);
            if (dicAttr.ContainsKey(attrId))
            {
                dicAttr[attrId] += attrValue;
            }
            else
            {
                dicAttr.Add(attrId, attrValue);
            }
        }
    }

    /// <summary>
    /// Splits desc on '|' and keys the parts by position from 0, so "a|b" gives 0 for a and 1 for
    /// b. An empty desc still gives one entry, an empty string at 0, so GetDescNum reports 1 for
    /// it.
    /// </summary>
    private void ParseStr(string str, out Dictionary<int, string> dicAttr)
    {
        dicAttr = new Dictionary<int, string>();
        string[] splitStr = str.Split('|');
        for (int i = 0; i < splitStr.Length; i++)
        {
            dicAttr.Add(i, splitStr[i]);
        }
    }


    /// <summary>
    /// Throws when suitId or equipNum has no row; only a missing descIndex gives null.
    /// </summary>
    public string GetDesc(int suitId, int equipNum, int descIndex)
    {
        if (m_itemSuitDic[suitId][equipNum].dicDesc.ContainsKey(descIndex))
        {
            return m_itemSuitDic[suitId][equipNum].dicDesc[descIndex];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Unlike GetDesc, checks both keys and returns 0 when either is missing.
    /// </summary>
    public int GetDescNum(int suitId, int equipNum)
    {
        if (m_itemSuitDic.ContainsKey(suitId) && m_itemSuitDic[suitId].ContainsKey(equipNum))
        {
            return m_itemSuitDic[suitId][equipNum].dicDesc.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// All three keys must exist, or the lookup throws.
    /// </summary>
    public int GetSuitAttr(int suitId, int equipNum, int attrId)
    {
        return m_itemSuitDic[suitId][equipNum].dicAttr[attrId];
    }

    /// <summary>
    /// Steps equipNum down to the highest tier configured at or below it. Example: with tiers 2 and
    /// 4, three pieces give tier 2's attributes. If no tier is found the loop stops at 0 and the
    /// final lookup uses key 0, which throws unless such a row exists; suitId must exist as well.
    /// </summary>
    public Dictionary<int, int> GetSuitAttrList(int suitId, int equipNum)
    {
        for (; equipNum > 0; equipNum--)
        {
            if (m_itemSuitDic[suitId].ContainsKey(equipNum))
            {
                break;
            }
        }

        return m_itemSuitDic[suitId][equipNum].dicAttr;
    }

    /// <summary>
    /// Recounts from the role's current equips on each call. Every equipped item adds one to each
    /// suit id in its item row's suiteIdList, and the total for suitIndex is returned, or 0 when no
    /// piece lists it. Example: two equips whose rows list suit 7 give 2 for suitIndex 7.
    /// </summary>
    public int GetEquipSuitTypeCount(int suitIndex)
    {
       
        //清空统计套装的词典
        m_dicSuitCountValue.Clear();
        List<int> suitIdList = new List<int>();
       
        foreach (KeyValuePair<int,Proto_detailItemInfo> item in m_RoleModel.Equips)
        {
            // Each equipped proto id must have an item row with a non-null suiteIdList.
            suitIdList = DataEntry.itemModel.GetItemVo(item.Value.protoId).suiteIdList;
            for (int i = 0; i < suitIdList.Count; i++)
            {
                if (m_dicSuitCountValue.ContainsKey(suitIdList[i]))
                {
                    m_dicSuitCountValue[suitIdList[i]]++;
                }
                else
                {
                    m_dicSuitCountValue[suitIdList[i]] = 1;
                }
            }
        }
        if (m_dicSuitCountValue.ContainsKey(suitIndex))
        {
            return m_dicSuitCountValue[suitIndex];
        }
        else
        {
            return 0;
        }
        
    }
    /// <summary>
    /// 获得相同的套装id值的数量
    /// </summary>
    /// <param name="suitId"></param>
    /// <returns></returns>
    public int GetSameSuitIdCount(int suitId)
    {
        // Filled in ParseConfig; gives 0 before it runs or for an unknown id.
        if (m_dicSuitIdCount.ContainsKey(suitId))
        {
            return m_dicSuitIdCount[suitId];
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// 通过套装id值获得该套装识别的数值序列
    /// </summary>
    /// <param name="suitId"></param>
    /// <returns></returns>
    public List<int> GetSuitEquipNumKeyBySuitId(int suitId)
    {
        // Returns null, not an empty list, for an unknown suitId; otherwise the equipNum keys of
        // that suit in dictionary order.
        List<int> tmpList = new List<int>();
        if (m_itemSuitDic.ContainsKey(suitId))
        {
            foreach (var item in m_itemSuitDic[suitId].Keys)
            {
                tmpList.Add(item);
            }
            return tmpList;
        }
        else
        {
            return null;
        }
       
    }
}

[Serializable]
public class ItemSuitVo : IConfig<int>
{
    public int suiteId;     // 套装Id
    public int equipNum;    // 装备数量
    public string attr;     // 附加属性
    public string desc;     // 描述

    /// <summary>
    /// dicAttr and dicDesc are filled by ItemSuitModel.ParseConfig from attr and desc.
    /// </summary>
    public Dictionary<int, int> dicAttr;
    public Dictionary<int, string> dicDesc;
    public int GetKey()
    {
        // Returns suiteId, which can repeat across tiers; the model nests rows by suiteId and
        // equipNum.
        return this.suiteId;
    }
}
#endregion


#region Model for LoadingTip

public class LoadingTipsModel : BaseModel
{
    private Dictionary<int, LoadingTipsVo> m_DictLoad;

    /// <summary>
    /// Starts from the index AccountConfig gives at construction; GetLoadIndex advances it.
    /// </summary>
    public int LoadIndex = 0;
    public LoadingTipsModel()
    {
        LoadIndex = AccountConfig.Instance.GetLoadIndex();
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        m_DictLoad = TextReader.ReadConfigs<int, LoadingTipsVo>(tableName, errorTips);
    }


    /// <summary>
    ///  通过id获得加载提示的VO值
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public LoadingTipsVo GetLoadTipsVoById(int id)
    {
        return m_DictLoad.GetValue(id);
    }

    /// <summary>
    /// Cycles through 1 to the number of tips, incrementing first and wrapping to 1 once past the
    /// count. Example: with 3 tips, 2 gives 3 and 3 gives 1. ParseConfig must have run, since the
    /// count is read from the dictionary.
    /// </summary>
    public int GetLoadIndex()
    {
        LoadIndex++;

        if (LoadIndex > m_DictLoad.Count)
        {
            LoadIndex = 1;
        }
        return LoadIndex;
    }

}

[Serializable]
public class LoadingTipsVo : IConfig<int>
{
    public int id;                  //提示id
    public string TipContentA;     //文本一/文本二/文本三/三个文本随机显示
    public string TipContentB;      //第二行图片信息
    public string IconA;            //是否播放语音(0为不播放1为播放)
    public string IconB;            //语音文件名(有语音的话需要配置上)
    public int loadingSceneId;

    public int GetKey()
    {
        return id;
    }
}
#endregion


#region 登录界面功能

public class LoginModel : BaseModel
{
    public bool firstRole;

    /// <summary>
    /// Set from the reply's succ before C2L_CREATE_ROLE_RESULT is raised; that event carries no
    /// data, so Lua reads the result here.
    /// </summary>
    public int createRoleResult;

    public int selectedProtoId;//创建用的职业类型
    
    public string roleName;

    public string platform= "PC";
    //平台Id，1 ，PC；2 安卓
    public string platformName = "";

    //平台名
    public string platformUid = "";
    //平台ID
    public string platformExt = "";
    //平台扩展
    public string isSwitchUser = "";
    //是否切换用户
    public string serverId = "";
    //分配服ID
    public string serverPort = "";
    //服务端口
    public string serverName = "";
    //服务器名字
    public string serverIP = "";
    //服务器IP
    public string index = "";
    //分区索引
    public string deviceId = "";
    //设备ID
    public string gameVersion = "";
    //游戏版本
    public string osName = "";
    //操作系统
    public string osVersion = "";
    //系统版本
    public string deviceName = "";
    //设备型号
    public string deviceType = "";
    //设备类型
    public string screen = "";
    //分辨率
    public string mno = "";
    //运营商ID
    public string nm = "";

    /// <summary>
    /// Backing field of platformUserName, set by LoginCallBack from the first message field.
    /// </summary>
    private string _platformUserName = string.Empty;
    //网络类型: 0=无网络，1=2G网络，2=3G网络，3=wifi网络

    public bool reLoginFlag=false;

    public LoginModel()
    {
        firstRole = false;

        // Subscribes to the platform plugin's login callback and to the create-role reply.
        PluginCBTool pt = PluginCBTool.Instance;
        pt.loginCallBack += LoginCallBack;
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Login_RetCreateRole, OnCreateRoleResult);
    }

    private void OnCreateRoleResult(ProtoBase protoData)
    {
        Proto_S2C_Login_RetCreateRole msg = protoData as Proto_S2C_Login_RetCreateRole;
        createRoleResult = msg.succ;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_CREATE_ROLE_RESULT);
    }

    public void LoginSwitchPlatform()
    {
        // On Android and iOS the login runs through PluginTool; on other platforms a
        // LoginForPlatform component is added by name to the object named Driver.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PluginTool.Instance.Login();
        }
        else
        {
            UtilsForLua.AddComponent(GameObject.Find("Driver"), "LoginForPlatform");
        }
    }

    // 收到平台登录回调
    private void LoginCallBack(string msg)
    {
        // "0" or an empty message means the platform login failed, and a red quick tip is shown.
        if (msg != "0" && !string.IsNullOrEmpty(msg))
        {
            // A success message is '|'-separated with at least five fields: user name, uid,
            // extension, switch-user flag and platform name. Fewer fields throw
            // IndexOutOfRangeException.
            string[] temps = msg.Split('|');
            _platformUserName = temps[0];
            platformUid = temps[1];
            platformExt = temps[2];
            isSwitchUser = temps[3];
            platformName = temps[4];
            GameDispatcher.DispatchToLua(CSharpGameEvent.PLATFORM_LOGIN_SUCESS);
        }
        else
        {
            QuickTips.ShowRedQuickTips("平台登录失败!");
        }
    }

    /// <summary>
    /// 平台的帐号名，第三方平台如果是Username@AppKeyPrefix结构的，这儿返回的是@前面的部分，官方平台是完整的用户登录名
    /// </summary>
    public string platformUserName
    {
        // Falls back to AccountConfig's current account id while no platform user name has been
        // received or set.
        get
        {
            // 如果平台登录接口没有返回，防止意外从第三方账号管理中读取最后一个登录的账号
            if (string.IsNullOrEmpty(_platformUserName))
            {
                return AccountConfig.Instance.currentAccountID;
            }
            return _platformUserName;
        }
        set { _platformUserName = value; }
    }



    /// <summary>
    /// Takes a '|'-separated device string of at least nine fields, with index 3 not read. A null
    /// or empty string leaves every field unchanged.
    /// </summary>
    public void DeviceInfoCallBack(string info)
    {
        if (!string.IsNullOrEmpty(info))
        {
            string[] arr = info.Split('|');
            deviceId = arr[0];
            mno = arr[1];
            nm = arr[2];
            screen = arr[4];
            osVersion = arr[5];
            deviceType = arr[6];
            deviceName = arr[7];
            osName = arr[8];
        }
    }
}
#endregion


#region Model for LvParam

public class LvParamModel : BaseModel
{
    private Dictionary<int, LvParamVo> m_dictLvParam;

    public LvParamModel()
    {
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        m_dictLvParam = TextReader.ReadConfigs<int, LvParamVo>(tableName, errorTips);
    }

    public LvParamVo GetLvParamVoByLv(int lv)
    {
        if (m_dictLvParam.ContainsKey(lv))
            return m_dictLvParam[lv];
        return null;
    }
}

[Serializable]
public class LvParamVo : IConfig<int>
{
    public int lv;
    public float guildTaskP1;
    public float guildTaskP2;

    public int GetKey()
    {
        return lv;
    }
}

#endregion


#region Model for MessageTip

/// <summary>
/// Flags for the friend, private-chat and mail tips shown by MainView's message tip. It does not
/// derive from BaseModel and registers its listeners in the constructor.
/// </summary>
public class MessageTipModel
{
    private bool m_FriendMessage;
    private bool m_PrivateChatMessage;
    private bool m_MailMessage;

    private bool m_TmpPrivateStage;

    /// <summary>
    /// The last private message received while the chat panel was closed.
    /// </summary>
    public Proto_S2C_Chat_Broadcast_private_chat_info m_chatInfo;

    /// <summary>
    /// Prefilled for opening a private chat with the last sender; created once and reused.
    /// </summary>
    public LuaEventParams.ChattingStartupParam chatParam;
    public MessageTipModel()
    {
        //收到私有通知
        AddListeners();
        chatParam = new LuaEventParams.ChattingStartupParam();

    }

    public void AddListeners()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bubble_Ret_bubble, OnShowTip);
        // Private chat messages arrive as a C# event through GameDispatcher, not as a protocol.
        GameDispatcher.AddEventListener<Proto_S2C_Chat_Broadcast_private_chat_info>(CSharpGameEvent.C2C_CHAT_PRIVATE_MESSAGE, OnPrivateMsgArrive);
        
    }

    public void RemoveListeners()
    {
        // Removes the bubble protocol listener registered in AddListeners.
        ProtocolMediator.GetInstance().RemoveCmdListener(ProtoMap.ID_S2C_Bubble_Ret_bubble);
    }

    public void StartListeners()
    {
    }

    /// <summary>
    /// Acts only while the chat panel is closed: keeps the message, points chatParam at a private
    /// chat with the sender, raises the temporary and private flags through
    /// DataEntry.messageTipModel and shows the tip. With the panel open nothing is recorded.
    /// </summary>
    private void OnPrivateMsgArrive(Proto_S2C_Chat_Broadcast_private_chat_info data)
    {
        if (!DataEntry.chatModel.ChatPanelOpened)
        {
            m_chatInfo = data;
            chatParam.ChatType = CHAT_TYPE.PRIVATE;
            chatParam.TargetPlayerId = data.send_roleid;
            chatParam.TargetName = data.send_role_name;

            DataEntry.messageTipModel.TmpPrivateStage = true;
            DataEntry.messageTipModel.PrivateMessageState = true;

            MainView.GetInstance().MessageTip.SetActive(true);
        }
    }

    private void OnBroadcastPrivateMessageArrive(ProtoBase protocalData)
    {
    }

    /// <summary>
    /// Bubble type 1 raises the friend flag and shows the friend tip; any other type is ignored.
    /// </summary>
    private void OnShowTip(ProtoBase proto)
    {
        Proto_S2C_Bubble_Ret_bubble data = proto as Proto_S2C_Bubble_Ret_bubble;
        if (data.btype == 1)
        {
            m_FriendMessage = true;
            MainView.GetInstance().MessageTip.ShowFriendTip();
        }
        else if (data.btype == 2)
        {
        }
        else
        {
        }
    }


    public bool FriendMessageState
    {
        get
        {
            return m_FriendMessage;
        }
        set
        {
            m_FriendMessage = value;
        }
    }

    public bool PrivateMessageState
    {
        get { return m_PrivateChatMessage; }
        set { m_PrivateChatMessage = value; }
    }

    public bool MailMessageState
    {
        get { return m_MailMessage; }
        set { m_MailMessage = value; }

    }

    public bool TmpPrivateStage
    {
        get { return m_TmpPrivateStage;}
        set { m_TmpPrivateStage=value;}
    }

    /// <summary>
    /// Clears all four flags together.
    /// </summary>
    public void ResetState()
    {
        m_TmpPrivateStage = false;
        m_MailMessage = false;
        m_PrivateChatMessage = false;
        m_FriendMessage = false;
    }
}

#endregion


#region 采矿逻辑

public class MineModel : BaseModel
{
    private Dictionary<int, MineVo> m_MineDict;
    public void ParseConfig(string tableName, string errorTips)
    {
        m_MineDict = TextReader.ReadConfigs<int, MineVo>(tableName, errorTips);
    }

    /// <summary>
    /// Looks the mine row up by id through the dictionary's GetValue extension.
    /// </summary>
    public MineVo GetMineVo(int id)
    {
        return m_MineDict.GetValue(id);
    }

}

#endregion
