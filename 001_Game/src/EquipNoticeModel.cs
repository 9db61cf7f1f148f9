/*
 * Collects items that deserve a one-tap tip and shows one for each: wearable gear whose second
 * base attribute beats the current piece in its slot, potions (itemType 2) and skill books
 * (itemType 3) the role's level allows. PickUpEquip decides whether an item qualifies and appends
 * it to both lists. EquipsMessage then shows a tip for each item in the copy list and empties it,
 * but only while the role is in a city scene. Tapping a tip calls EquipUp to send an equip or use
 * request, and closing it calls CloseTips. A level-up event rescans the bag and feeds the best
 * piece per slot back through PickUpEquip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Engine;
using System.Globalization;

public class EquipNoticeModel : BaseModel
{
    int equipTipsNum = 0;

    /// <summary>
    /// Every item prompted since the last clear. It stops the same equipment from being prompted
    /// twice, and it is the first baseline that a new piece for the same slot is compared against.
    /// </summary>
    private ArrayList m_kEquipList;
    //判断更新后的装备
    private ArrayList m_kEquipListCopy;
    public EquipNoticeModel()
        : base()
    {
        m_kEquipList = new ArrayList();
        m_kEquipListCopy = new ArrayList();
 		// Registered in the constructor, so the rescan is active as soon as InitModels creates
 		// this model.
 		Engine.GameDispatcher.AddEventListener (Engine.CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, GetItemFromByByLvUp);
    }

    public ArrayList EquipList
    {
        get { return m_kEquipList; }
    }

    /// <summary>
    /// Bag entries for one proto id, overwritten by EquipUp and EquipsMessage; index 0 is the entry
    /// that is acted on.
    /// </summary>
    private List<Proto_detailItemInfo> equipList = new List<Proto_detailItemInfo>();
    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="itemId">物品ID</param>
    public void PickUpEquip(int itemId)
    {
        
        Item item = DataEntry.itemModel.GetItemVo(itemId);
        if (null != item)
        {
            // An equipPos above 1000 marks wearable gear; the level-up scan uses slots 1001 to
            // 1010.
            if ( item.equipPos > 1000 && item.useLv <= DataEntry.roleModel.Lv)
            {
                // Checks already-prompted items first. If the new piece beats one in the same
                // slot, it is queued and the method returns; otherwise control falls through to a
                // check against the worn item.
                for (int i = 0; i < m_kEquipList.Count; i++)
                {
                    Item equip = m_kEquipList[i] as Item;
                    if (equip.equipPos == item.equipPos)
                    {
                        string[] strAttr = new string[2];
                        string[] itemAttr = new string[2];
                        strAttr = equip.baseAttr.Split(',', '|');
                        itemAttr = item.baseAttr.Split(',', '|');
                        // The value of the first attribute in baseAttr ("id,value|id,value") is
                        // compared as a float. For example, a new "1,150" against an existing
                        // "1,120" gives 150 > 120, so the new piece is queued.
                        if (float.Parse(itemAttr[1], CultureInfo.InvariantCulture) > float.Parse(strAttr[1], CultureInfo.InvariantCulture))
                        {
                            if (!m_kEquipList.Contains(item))
                            {
                                m_kEquipList.Add(item);
                                m_kEquipListCopy.Add(item);
                                EquipsMessage();
                                return;
                            }
                        }
                    }
                }
                // The role's worn equipment, keyed by slot. An empty slot means any unprompted
                // piece qualifies.
                Dictionary<int, Proto_detailItemInfo> equips = DataEntry.roleModel.Equips;
                if (equips.ContainsKey(item.equipPos))//已有相同类型装备
                {
                    int protoId = equips[item.equipPos].protoId;
                    Item bagItem = DataEntry.itemModel.GetItemVo(protoId);
                    string[] strAttr = new string[2];
                    string[] itemAttr = new string[2];
                    strAttr = bagItem.baseAttr.Split(',', '|');
                    itemAttr = item.baseAttr.Split(',', '|');
                    if (float.Parse(itemAttr[1], CultureInfo.InvariantCulture) > float.Parse(strAttr[1], CultureInfo.InvariantCulture))
                    {
                        if (!m_kEquipList.Contains(item))
                        {
                            m_kEquipList.Add(item);
                            m_kEquipListCopy.Add(item);
                            EquipsMessage();
                        }
                        else
                        {
                        }
                    }
                }
                else
                {
                    if (!m_kEquipList.Contains(item))
                    {
                        m_kEquipList.Add(item);
                        m_kEquipListCopy.Add(item);
                        EquipsMessage();
                    }
                    else
                    {
                    }
                }
            }
            else if (item.itemType == 2 || ( item.itemType == 3 && item.useLv<= DataEntry.roleModel.Lv ))      //药水，技能书直接使用
            {
                m_kEquipList.Add(item);
                m_kEquipListCopy.Add(item);
                EquipsMessage();
            }
            else
            {
            }
        }
        else
        {
            QuickTips.ShowRedQuickTips("配置表中不存在该物品");
        }
    }
    //立即装备
    public void EquipUp(object param)
    {
        // param is the bag entry bound to the tip in EquipsMessage. The green success tip is shown
        // right after the request is sent, not when the server replies.
        Proto_detailItemInfo PItem = (Proto_detailItemInfo)param;
        Item item = DataEntry.itemModel.GetItemVo(PItem.protoId);
        equipTipsNum++;
        if (item != null)
        {
            equipList = DataEntry.roleModel.GetBagItemsById(PItem.protoId);
            //装备
            if (item.itemType == 1)
            {
                if (equipList.Count > 0 )
                {
                    if (item.useLv > DataEntry.roleModel.Lv)
                    {
                        QuickTips.ShowRedQuickTips("等级不足,不能装备!");
                        return;
                    }
                    ProtoRequest.ReqEquipUp(equipList[0].pos,DataEntry.roleModel.RoleId);
                    QuickTips.ShowGreenQuickTips("装备成功!");
                }
                else
                {
                    QuickTips.ShowRedQuickTips("装备不存在!");
                }
            }
            //药水，技能书
            else if (item.itemType == 2 || item.itemType == 3)
            {
                // Uses the whole stack of the first matching bag entry.
                ProtoRequest.BagUseItem(equipList[0].pos, equipList[0].stack);
            }
        }
        else
        {
            QuickTips.ShowRedQuickTips("装备不存在!");
        }
    }
    //关闭提示
    public void CloseTips(object param)
    {
        // Clears the list only once no tips remain in the queue, so duplicate checks still hold
        // while other tips are open.
        if (AvailableItemTips.OpenQueue.Count == 0)
        {
            m_kEquipList.Clear();
        }
    }
    public void EquipsMessage()
    {
        bool flag = DataEntry.sceneModel.IsCitySceneById(DataEntry.roleModel.SceneId);
        if (flag)
        {
            if (m_kEquipListCopy.Count > 0)
            {
                for (int i = 0; i < m_kEquipListCopy.Count; i++)
                {
                    Item item = m_kEquipListCopy[i] as Item;
                    // A career of 0 means any role; any other value must equal the role's ProtoId.
                    if (item.career == 0 || item.career == DataEntry.roleModel.ProtoId)
                    {
                        equipList = DataEntry.roleModel.GetBagItemsById(item.protoId);
                        if (equipList.Count == 0) continue;
                        //改变可用物品提示透明度
                        AvailableItemTips.SetAlpha(1.0f);
                        AvailableItemTips.DestoryDalayTime(10);
                        if (item.itemType == 2 || item.itemType == 3)
                        {
                            // Consumables show their stack count, while equipment always shows 1.
                            QuickTips.ShowAvailableItem(item.protoId, (int)equipList[0].stack, EquipUp, (object)equipList[0], "点击使用", CloseTips);
                        }
                        else
                        {
                            QuickTips.ShowAvailableItem(item.protoId, 1, EquipUp, (object)equipList[0], "点击使用", CloseTips);
                        }
                    }
                }
                // Items skipped by the career filter are also dropped here and are not shown
                // later.
                m_kEquipListCopy.Clear();
            }
        }
    }
	//等级提升监听  比较背包中的装备
	void GetItemFromByByLvUp()
	{
		// Scans bag positions 1 to 100 and groups by slot the gear that the role's level now
		// allows. It picks the highest first-attribute value per slot and passes each winner to
		// PickUpEquip, which still compares it with the worn item.
		string[] temp = new string[2];
		
		Dictionary<int,Item> bestEquip = new Dictionary<int, Item>();
		//全部装备
		Dictionary<int, List<Item> > allEquip = new Dictionary<int, List<Item>>();
		for (int pos = 1; pos <= 100; pos++) {
			Proto_detailItemInfo item = DataEntry.roleModel.GetBagItemByPos(pos);
			if(item != null)
			{
				Item it = DataEntry.itemModel.GetItemVo( item.protoId );
				if (it == null)
				{//无此道具
					continue;
				}
				else if ( it.equipPos > 1000 && it.useLv <= DataEntry.roleModel.Lv)  
				{//可装备道具
					if(!allEquip.ContainsKey(it.equipPos))
					{
						allEquip[it.equipPos] = new List<Item>();
						allEquip[it.equipPos].Add(it);
					}
					else
					{
						allEquip[it.equipPos].Add(it);
					}
					
				}
			}
		}

		// Slot values 80 and 95 pick 95. Because maxP starts at 0, a piece valued 0 or less is
		// never chosen, and slots outside 1001 to 1010 are ignored.
		for (int i = 1001 ; i <= 1010 ; i ++) 
		{
			if(allEquip.ContainsKey(i))
			{
				float maxP = 0;
				for (int j = 0; j < allEquip[i].Count; j++) 
				{
					temp = allEquip[i][j].baseAttr.Split(',', '|');
					float v = float.Parse(temp[1], CultureInfo.InvariantCulture);
					if(v> maxP)
					{
						maxP = v;
						bestEquip[i] = allEquip[i][j];
					}
				}
			}
		}
		foreach (Item it in bestEquip.Values) {
			PickUpEquip(it.protoId);
		}
	}


}
