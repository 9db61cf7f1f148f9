/*
 * Keeps the client's bag views, built from the role model's slots 1 to 100, plus helpers for item
 * attributes and the item detail window. Event handlers keep m_itemList in step with the role
 * model and pass each change on to Lua. The Select methods rebuild filtered views of equipment,
 * tools and gems on demand. GetAttrKeyList and GetTypeAttrValue share m_attrKeyList and
 * m_dicItemDetail, so each call overwrites what the previous one left. OnC2CItemShow is hooked
 * through AddListeners and unhooked by RemoveListeners, and it opens a detail window in Lua.
 */
using System;
using System.Collections.Generic;
using Engine;

/// <summary>
/// 背包数据
/// </summary>
public class BagModel : BaseModel
{
    /// <summary>
    /// Keyed by bag slot; a deleted slot keeps its key with a null value.
    /// </summary>
    public Dictionary<int, Proto_detailItemInfo> m_itemList;
    public Dictionary<int, Proto_detailItemInfo> m_equipList;//已选装备列表
    public Dictionary<int, Proto_detailItemInfo> m_toolList;//已选装药剂列表
    public Dictionary<int, Proto_detailItemInfo> m_gemstoneList;//已选宝石列表
    public int m_listCount;
    public static ItemModel m_ItemModel;
    public RoleModel m_RoleModel;
    public Proto_detailItemInfo m_BagItemInfo;
    private List<int> m_attrKeyList;
    private List<float> m_attrList;
    private Dictionary<int, Dictionary<int, float>> m_dicItemDetail;
    public Proto_detailItemInfo m_ItemShowDetail;

    public int SelectItemPos;

    //封装宝石品质种类
    public int m_qualityWhite = 0;//白品质
    public int m_qualityGreen = 0;//绿品质
    public int m_qualityBlue = 0;//蓝品质
    public int m_qualityPurple = 0;//紫品质
    public int m_qualityYellow = 0;//金品质
    public int m_qualityRed = 0;//红品质
    /// <summary>
    /// Sum of the six flags above. Each flag is 0 or 1, and SelectGemstoneFromBag sets it when at
    /// least one gem of that quality is present, so the sum counts distinct gem qualities.
    /// </summary>
    public int m_qualityType = 0;//品质总种类数量
    /// <summary>
    /// The role and item models are read from DataEntry here, so both must exist before this model
    /// is built.
    /// </summary>
    public BagModel()
    {
        m_RoleModel = DataEntry.roleModel;
        m_ItemModel = DataEntry.itemModel;
        m_itemList = new Dictionary<int, Proto_detailItemInfo>();
        m_equipList = new Dictionary<int, Proto_detailItemInfo>();
        m_toolList = new Dictionary<int, Proto_detailItemInfo>();
        m_gemstoneList = new Dictionary<int, Proto_detailItemInfo>();
        m_attrKeyList = new List<int>();
        m_attrList = new List<float>();
        m_dicItemDetail=new Dictionary<int, Dictionary<int, float>>();
        m_ItemShowDetail = new Proto_detailItemInfo();
        GameDispatcher.AddEventListener(CSharpGameEvent.L2C_BAG_TIDY_BAG, OnTrimBagL2C);
        GameDispatcher.AddEventListener(CSharpGameEvent.C2C_BAG_EVENT_BAG_INFO, OnBagInfo);
        GameDispatcher.AddEventListener<Proto_detailItemInfo>(CSharpGameEvent.C2C_BAG_EVENT_DETAIL_ITEM, OnBagItemInfo);
        GameDispatcher.AddEventListener<Proto_detailItemInfo>(CSharpGameEvent.C2C_BAG_EVENT_UPDATE_ITEM, OnUpdateItem);
        GameDispatcher.AddEventListener<int>(CSharpGameEvent.C2C_BAG_EVENT_DELETE_ITEM, OnDeleteItem);
        GameDispatcher.AddEventListener<Proto_detailItemInfo>(CSharpGameEvent.C2C_BAG_EVENT_INSERT_ITEM, OnInsertItem);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_ItemBetchMelt, OnBetchMeltResult);
        AddListeners();
    }

    public void AddListeners()
    {
        GameDispatcher.AddEventListener<Proto_detailItemInfo>(CSharpGameEvent.C2C_ITEM_SHOW, OnC2CItemShow);
    }

    public void RemoveListeners()
    {
        GameDispatcher.RemoveEventListener<Proto_detailItemInfo>(CSharpGameEvent.C2C_ITEM_SHOW, OnC2CItemShow);
    }

    public void SelectEquipFromBag()
    {
        m_equipList.Clear();
        // Keeps slots whose item config has label 3 and itemType 1, keyed by slot. Every non-empty
        // slot needs an item config, because itemVo is read without a null check.
        for (int i = 1; i < 101; i++)
        {
            if (m_RoleModel.GetBagItemByPos(i) != null)
            {
                int itemId = m_RoleModel.GetBagItemByPos(i).protoId;
                Item itemVo = DataEntry.itemModel.GetItemVo(itemId);
                if (itemVo.label == 3 && itemVo.itemType == 1)
                {
                    m_equipList[i] = m_RoleModel.GetBagItemByPos(i);
                }
            }
        }
    }

    public void SelectToolFromBag()
    {
        // Uses the same slot scan as the equipment filter but keeps items whose label is 4.
        m_toolList.Clear();
        for (int i = 1; i < 101; i++)
        {
            if (m_RoleModel.GetBagItemByPos(i) != null)
            {
                int itemId = m_RoleModel.GetBagItemByPos(i).protoId;
                Item itemVo = DataEntry.itemModel.GetItemVo(itemId);
                if ((itemVo.label == 4))
                {
                    m_toolList[i] = m_RoleModel.GetBagItemByPos(i);
                }
            }
        }
    }

    private void ReSetQuality()
    {
        m_qualityWhite = 0;
        m_qualityGreen = 0;
        m_qualityBlue = 0;
        m_qualityPurple = 0;
        m_qualityYellow = 0;
        m_qualityRed = 0;
        m_qualityType = 0;
    }

    public void SelectGemstoneFromBag()
    {
        // The flags are reset first so that qualities from an earlier scan do not carry over.
        ReSetQuality();
        m_gemstoneList.Clear();
        for (int i = 1; i < 101; i++)
        {
            if (m_RoleModel.GetBagItemByPos(i) != null)
            {
                int itemId = m_RoleModel.GetBagItemByPos(i).protoId;
                Item itemVo = DataEntry.itemModel.GetItemVo(itemId);
                if ((itemVo.label == 2))
                {
                    m_gemstoneList[i] = m_RoleModel.GetBagItemByPos(i);
                    // Qualities 1 to 6 map to the six flags; any other quality adds the gem to the
                    // list without setting a flag. Example: two white gems and one blue gem give
                    // white 1, blue 1 and m_qualityType 2.
                    switch (itemVo.quality)
                    {
                        case 1:
                            m_qualityWhite = 1;
                            break;
                        case 2:
                            m_qualityGreen = 1;
                            break;
                        case 3:
                            m_qualityBlue = 1;
                            break;
                        case 4:
                            m_qualityPurple = 1;
                            break;
                        case 5:
                            m_qualityYellow = 1;
                            break;
                        case 6:
                            m_qualityRed = 1;
                            break;
                    }
                }
            }
        }
        m_qualityType = m_qualityWhite + m_qualityGreen + m_qualityBlue + m_qualityPurple + m_qualityYellow + m_qualityRed;                    
    }


    /// <summary>
    /// 背包物品列表
    /// </summary>
    public void OnBagInfo()
    {
        // Rebuilt from scratch so that slots emptied since the last refresh drop out.
        m_itemList.Clear();
        for (int i = 1; i < 101; i++)
        {
            if (m_RoleModel.GetBagItemByPos(i) != null)
            {
                m_itemList[i] = m_RoleModel.GetBagItemByPos(i);
            }
        }
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_TIDY_BAG);
    }

    /// <summary>
    /// 指定物品列表
    /// </summary>
    public void OnBagItemInfo(Proto_detailItemInfo bagItemInfo)
    {
        // The incoming item replaces or adds the entry for its slot and is kept in m_BagItemInfo
        // as the last detail received.
        m_BagItemInfo = bagItemInfo;
        if (m_itemList.ContainsKey((int)bagItemInfo.pos))
        {
            m_itemList[(int)bagItemInfo.pos] = bagItemInfo;
        }
        else
        {
            m_itemList.Add((int)bagItemInfo.pos, bagItemInfo);
        }
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_DETAIL_ITEM, m_BagItemInfo);
    }

    public void OnInsertItem(Proto_detailItemInfo item)
    {
        m_itemList[(int)item.pos] = item;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_INSERT_ITEM,item);
    }

    public void OnDeleteItem(int sPos)
    {
        // Lua is told before the entry changes. The key must already exist, or the indexer throws.
        // The existing object's protoId is zeroed before the slot's value is set to null, so
        // anything else still holding that object sees protoId 0.
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_DELETE_ITEM, sPos);
        m_itemList[sPos].protoId = 0;
        m_itemList[sPos] = null;
    }

    public void OnUpdateItem(Proto_detailItemInfo item)
    {
        m_itemList[(int)item.pos] = item;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_UPDATE_ITEM, item);
    }

    /// <summary>
    /// 通用整理背包
    /// </summary>
    private bool m_isTrimBag = false;
    public void OnTrimBagL2C()
    {
        m_isTrimBag = true;
    }

    /// <summary>
    /// 属性值匹配value
    /// </summary>
    /// <param name="itemDetail"></param>
    /// <param name="attrType"></param>
    /// <param name="attrId"></param>
    /// <returns></returns>
    public float GetTypeAttrValue(Proto_detailItemInfo itemDetail, int attrType, int attrId)
    {
        // GetAttrKeyList rebuilds m_dicItemDetail with only attrType, so the inner check passes
        // whenever attrId is found. The method returns -1 when the item has no value for attrId.
        if (GetAttrKeyList(itemDetail,(int)attrType).Contains(attrId))
        {
            if(m_dicItemDetail.ContainsKey(attrType))
            {
                return m_dicItemDetail[attrType][attrId];
            }            
        }
        return -1;
    }

    /// <summary>
    /// 属性Id列表-武器，裤子，盔甲，鞋子
    /// </summary>
    /// <param name="itemDetail"></param>
    /// <param name="attrType"></param>
    /// <returns></returns>
    public List<int> GetAttrKeyList(Proto_detailItemInfo itemDetail, int attrType)
    {
        // Both shared collections are cleared on every call, so a returned list is valid only
        // until the next call. Callers that keep it need their own copy.
        m_attrKeyList.Clear();
        m_dicItemDetail.Clear();
        // Holds only this attrType's attribute map from the role model, keyed by attribute id.
        m_dicItemDetail.Add(attrType, m_RoleModel.GetItemAttrValue(itemDetail, (int)attrType));            
        foreach (int key in m_dicItemDetail[attrType].Keys)
        {
            m_attrKeyList.Add(key);            
        }
        return m_attrKeyList;
    }

    /// <summary>
    /// 获取背包装备列
    /// </summary>
    /// <returns></returns>
    public List<Proto_detailItemInfo> GetItemShowList()
    {
        List<Proto_detailItemInfo> showItemList = new List<Proto_detailItemInfo>();
        // Equipped items come first, in the order the Equips dictionary enumerates them, followed
        // by bag items by slot from 1 to 100.
        foreach (KeyValuePair<int, Proto_detailItemInfo> item in DataEntry.roleModel.Equips)
        {
            showItemList.Add(item.Value);
        }
        for (int i = 1; i < 101; i++)
        {
            if (DataEntry.roleModel.BagDetail.ContainsKey(i))
            {
               showItemList.Add(DataEntry.roleModel.BagDetail[i]);
            }
        }
        return showItemList;
    }

    /// <summary>
    /// 未绑定物品
    /// </summary>
    /// <returns></returns>
    public List<Proto_detailItemInfo> GetItemNotBindList()
    {
        List<Proto_detailItemInfo> showItemList = new List<Proto_detailItemInfo>();
        foreach (KeyValuePair<int, Proto_detailItemInfo> item in DataEntry.roleModel.BagDetail)
        {
            // Items with bind 0 are the ones kept. Results follow BagDetail's enumeration order,
            // not slot order.
            if (item.Value.bind == 0)
            {
                showItemList.Add(item.Value);
            }
        }
        return showItemList;
    }

    public void SetItemShowData(Proto_detailItemInfo ItemShowDetail)
    {
        m_ItemShowDetail = ItemShowDetail;
    }

    /// <summary>
    /// Payload handed to Lua with the show-window event.
    /// </summary>
    private struct ItemShowData
    {
        public Proto_detailItemInfo detailItemInfo;
        public int pos;
        public string layout;
        public Proto_detailItemInfo srcDetailItemInfo;
        public int Mask;
        public List<int> btnList;
        public bool isWantCompare;//是否显示对比界面
        public List<int> keyIndexList;//跳转属性标识
    }

    public void OnC2CItemShow(Proto_detailItemInfo detailItemInfo)
    {
        ItemShowData tmpItemShowData;
        // Defaults are pos 9999, layout "Middle" and Mask 1, with no source item, buttons or
        // compare view. The fresh detailItemInfo is replaced by the argument right after.
        tmpItemShowData = new ItemShowData() {
            detailItemInfo = new Proto_detailItemInfo(),
            pos = 9999,
            layout = "Middle",
            srcDetailItemInfo = null,
            Mask = 1,
            btnList = null,
            isWantCompare = false,
            keyIndexList = null
        };
        tmpItemShowData.detailItemInfo = detailItemInfo;
        Item iVo = DataEntry.itemModel.GetItemVo(detailItemInfo.protoId);
        // Items with a nonzero equipPos open window 10013; all others open window 10012.
        if (iVo.equipPos != 0)
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10013, tmpItemShowData);
        }
        else
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10012, tmpItemShowData);
        }        
    }

    public void OnBetchMeltResult(ProtoBase proto)
    {
        Proto_S2C_Bag_ItemBetchMelt tmpProtocol = proto as Proto_S2C_Bag_ItemBetchMelt;
    }

    /// <summary>
    /// Returns null both for a slot that was never filled and for one cleared by OnDeleteItem.
    /// </summary>
    public Proto_detailItemInfo GetBagItemInfo(int pos)
    {
        if (m_itemList.ContainsKey(pos))
        {
            return m_itemList[pos];
        }
        else
        {
            return null;
        }
    }
}
