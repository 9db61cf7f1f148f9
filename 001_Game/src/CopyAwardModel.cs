/*
 * Turns a single-scene victory message into the lists a reward screen shows, and also holds a
 * fixed diamond cost per copy type. ParsModel empties and refills the same list instances on each
 * call and merges the awards, drops and victory-level awards through AddDropAwardList. It then
 * adds three star-condition texts from the scene award config and three masked condition bits. Ids
 * above 100 become one ItemAwards entry per stack, and other ids are summed per id into
 * MoneyAwards. A caller that kept a list from an earlier parse sees it cleared and refilled.
 */
using UnityEngine;
using System.Collections.Generic;

public class CopyAwardModel: BaseModel
{
    public short SceneId;
    public short Level;
    public List<int> Keys;
    public List<string> Contents;
    public List<CopyAwardVo> ItemAwards;
    public List<CopyAwardVo> MoneyAwards;
    /// <summary>
    /// Diamond cost per copy type, filled once in the constructor and read by GetCopyConsDiamond.
    /// </summary>
    Dictionary<int, int> m_dicCount;

    public CopyAwardModel():base()
    {
        m_dicCount = new Dictionary<int, int>();
        ItemAwards = new List<CopyAwardVo>();
        MoneyAwards = new List<CopyAwardVo>();
        Contents = new List<string>();
        Keys = new List<int>();


        m_dicCount.Add(SceneConst.PLOT_TYPE, 5);
        m_dicCount.Add(SceneConst.FIGHT_TYPE, 8);
        m_dicCount.Add(SceneConst.HIDDEN_TYPE, 15);
    }

    public CopyAwardModel ParsModel(Proto_S2C_Scene_Single_victory data)
    {
        ItemAwards.Clear();
        MoneyAwards.Clear();
        Contents.Clear();
        Keys.Clear();
        SceneId = data.sceneProto;
        Level = data.vicLv;
        // All three lists feed the same MoneyAwards, so a currency that appears in both awards and
        // drops ends up as one summed entry.
        AddDropAwardList(data.awards);
        AddDropAwardList(data.drops);
        AddDropAwardList(data.vicLvAwards);

        SceneAwardVo sceneAwardVo = DataEntry.sceneModel.GetSceneAward(SceneId);
        if (sceneAwardVo != null)
        {
            Contents.Add(sceneAwardVo.starCond1);
            Contents.Add(sceneAwardVo.starCond2);
            Contents.Add(sceneAwardVo.starCond3);
        }
        else
        {
            Contents.Add("未配置奖励条件啊");
            Contents.Add("未配置奖励条件啊");
            Contents.Add("未配置奖励条件啊");
        }
        // Each key keeps the masked bit value rather than 0 or 1: condition 5 (binary 101) gives
        // Keys 1, 0 and 4, so a nonzero entry means the bit at that index is set.
        int value1 = data.condition & 1;
        int value2 = data.condition & 2;
        int value3 = data.condition & 4;

        Keys.Add(value1);
        Keys.Add(value2);
        Keys.Add(value3);
        return this;
    }

    public void AddDropAwardList(List<Proto_p_award_info> listAwards)
    {
        for (int i = 0; i < listAwards.Count; i++)
        {

            int itemId = listAwards[i].itemProto;
            // Ids above 100 are looked up in the item table, while lower ids take the money path
            // with no item lookup.
            if (itemId > 100)
            {
                Item item = DataEntry.itemModel.GetItemVo(itemId);
                float maxStack = item.maxStack;
                // Stack split example: itemCnt 25 with maxStack 10 gives 2.5, which rounds up to 3
                // stacks with a remainder of 5, so the entries hold 10, 10 and 5. itemCnt 20 gives
                // 2 stacks and remainder 0, so both entries hold 10.
                float fStackCount = listAwards[i].itemCnt / maxStack;
                int lastStackCount = listAwards[i].itemCnt % (int)maxStack;
                int stackCount = Mathf.CeilToInt(fStackCount);
                for (int j = 0; j < stackCount; j++)
                {

                    var copyAwardVo = new CopyAwardVo();
                    copyAwardVo.ItemId = itemId;
                    copyAwardVo.quality = item.quality;
                    copyAwardVo.Icon = item != null ? item.icon : 0;
                    int itemCount = 1;
                    // With maxStack 1 each stack keeps count 1 and the remainder is 0, so an item
                    // that cannot stack yields one entry per unit.
                    if (maxStack > 1.0f)
                    {
                        itemCount = (int)maxStack;
                    }
                    // Only the last stack takes the remainder, and only when there is one, so an
                    // exact multiple leaves every stack full.
                    if (lastStackCount > 0 && j == stackCount - 1)
                    {
                        itemCount = lastStackCount;
                    }
                    copyAwardVo.ItemCount = itemCount;
                    copyAwardVo.name = item.itemName + " (" + copyAwardVo.ItemCount + " )";
                    ItemAwards.Add(copyAwardVo);
                }
            }
            else
            {
                // A second award of the same money id adds to the existing count and rebuilds the
                // name. For example, 50 then 30 gives one entry whose name ends in x80.
                CopyAwardVo drop = GetCopyAwardModel(itemId);
                if (drop != null)
                {
                    drop.ItemCount += listAwards[i].itemCnt;
                    drop.name = Singleton<Engine.DataManager>.Instance.GetMoneyName(drop.ItemId) + "x" + drop.ItemCount;
                }
                else
                {
                    CopyAwardVo copyAwardVo = new CopyAwardVo();
                    copyAwardVo.ItemId = itemId;
                    copyAwardVo.Icon = 0;
                    copyAwardVo.ItemCount = listAwards[i].itemCnt;
                    copyAwardVo.name = Singleton<Engine.DataManager>.Instance.GetMoneyName(copyAwardVo.ItemId) + "x" + copyAwardVo.ItemCount;
                    MoneyAwards.Add(copyAwardVo);
                }
            }
        }
    }
    /// <summary>
    /// Searches MoneyAwards by id and returns null when the id is absent, which AddDropAwardList
    /// takes as the signal to add a new entry.
    /// </summary>
    public CopyAwardVo GetCopyAwardModel(int itemId)
    {
        for (int i = 0; i < MoneyAwards.Count; i++)
        {
            CopyAwardVo copyAwardVo = MoneyAwards[i];
            if (copyAwardVo.ItemId == itemId)
            {
                return copyAwardVo;
            }
        }

        return null;
    }

    /// <summary>
    /// Resets the same state as ParsModel and fills fixed sample values (scene 1010, one money
    /// entry, placeholder condition texts and all keys 0) without reading any message or config.
    /// </summary>
    public CopyAwardModel TestModel()
    {

        ItemAwards.Clear();
        MoneyAwards.Clear();
        Contents.Clear();
        Keys.Clear();
        SceneId = 1010;
        Level = 1;


        List<int> moneyList = new List<int>();
        moneyList.Add(3);
        for (int i = 0; i < moneyList.Count; i++)
        {
            CopyAwardVo copyAwardVo = new CopyAwardVo();
            copyAwardVo.ItemId = moneyList[i];
            copyAwardVo.ItemCount = 3;
            copyAwardVo.Icon = 0;
            copyAwardVo.name = "交易金币";
            MoneyAwards.Add(copyAwardVo);
        }


        List<int> itemList = new List<int>();
        itemList.Add(101);
        for (int i = 0; i < itemList.Count; i++)
        {
            CopyAwardVo copyAwardVo = new CopyAwardVo();
            copyAwardVo.ItemId = itemList[i];
            copyAwardVo.Icon = itemList[i];
            copyAwardVo.ItemCount = 10;
            copyAwardVo.name = "物品名";
            CopyAwardVo aVo = getCopyAwardVo(copyAwardVo.ItemId);
            if (aVo != null)
            {
                aVo.name = aVo.name + " (" + copyAwardVo.ItemCount + " )";
                ItemAwards.Add(copyAwardVo);
            }
        }

        Contents.Add("通关条件一");
        Contents.Add("通关条件二");
        Contents.Add("通关条件三");

        Keys.Add(0);
        Keys.Add(0);
        Keys.Add(0);
        return this;
    }

    /// <summary>
    /// Searches ItemAwards by id and returns the first match, or null.
    /// </summary>
    CopyAwardVo getCopyAwardVo(int id)
    {
        for (int i = 0; i < ItemAwards.Count; i++)
        {
            if (ItemAwards[i].ItemId.Equals(id))
            {
                return ItemAwards[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 返回副本消耗的钻石
    /// </summary>
    /// <param name="copyType"></param>
    /// <returns></returns>
    public int GetCopyConsDiamond(int copyType)
    {
        // Reads the constructor's table: a plot copy type gives 5, a fight type 8 and a hidden
        // type 15.
        return m_dicCount.GetValue(copyType);
    }
}
