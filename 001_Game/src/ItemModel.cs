/*
 * Keeps item configs from the DataManager in a dictionary and a flat list, parsing each item's
 * encoded string fields into lists once at load time. Lookups and the compose query read these
 * parsed values. The float handler turns server pickups into a coloured quick tip and, past a
 * level gate, into an equipment notice. Two overloads turn attribute values into a combat score.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Engine;
using Engine.Utility;
using SPacket;
using System.Security.Cryptography;


public class ItemModel : BaseModel
{
    /// <summary>
    /// 物品数据字典
    /// </summary>
    private Dictionary<int, Item> m_itemDic;

    /// <summary>
    /// 物品数据列表
    /// </summary>
    public List<Item> list = new List<Item>();

    /// <summary>
    /// 物品选取的值
    /// </summary>
    private int m_selectValue;

    public ItemModel()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_ItemFloat, On_ID_S2C_Bag_ItemFloat);
    }


    /// <summary>
    /// 解析物品配置文件
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="errorTips"></param>
    public void ParseConfig(string tableName, string errorTips)
    {
        m_itemDic = Singleton<DataManager>.Instance.GetConfigVoDic<Item>();

        // Every item is parsed in place and appended to list, so list follows the dictionary's
        // enumeration order.
        foreach (var map in m_itemDic)
        {
            ParseBaseAttr(map.Value.baseAttr, out map.Value.attrKeyList, out map.Value.baseAttrList);
            ParseStr(map.Value.suiteId, out map.Value.suiteIdList);
            ParseStr(map.Value.button, out map.Value.buttonList);
            ParseStrStone(map.Value.meltStone, out map.Value.meltStoneList);
            ParseStrStone(map.Value.meltMoney, out map.Value.meltMoneyList);
            list.Add(map.Value);
        }
    }

    /// <summary>
    /// 字符串解析
    /// </summary>
    /// <param name="targetStr"></param>
    /// <param name="targetList"></param>
    private void ParseStr(string targetStr, out List<int> targetList)
    {
        targetList = new List<int>();
        if (!string.IsNullOrEmpty(targetStr) && !targetStr.Equals("[]"))
        {
            string srcStr = targetStr.Substring(1, targetStr.Length-2);
            string[] strArray = srcStr.Split(',');
            for (int i = 0; i < strArray.Length; ++i)
            {
                targetList.Add(int.Parse(strArray[i]));
            }
        }
    }

    /// <summary>
    /// 融化所需材料展示解析
    /// </summary>
    /// <param name="str"></param>
    /// <param name="list"></param>
    private void ParseStrStone(string str, out List<int> list)
    {
        list = new List<int>();
        List<string> listStr = new List<string>();

        if (!str.Equals("{}"))
        {
            UtilsExtends.ColleteContentBetweenChars(str, '{', '}', out listStr);

            for (int i = 0; i < listStr.Count; ++i)
            {
                string[] newStrArray = listStr[i].Split(',');
                int id = int.Parse(newStrArray[0]);
                list.Add(id);
                int num = int.Parse(newStrArray[1]);
                list.Add(num);
            }
        }
    }

    /// <summary>
    /// 获取物品数据
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public  Item   GetItemVo(int itemId)
    {
        return m_itemDic.GetValue(itemId);
    }


    /// <summary>
    /// 物品漂浮显示
    /// </summary>
    /// <param name="protoData"></param>
    void On_ID_S2C_Bag_ItemFloat(ProtoBase protoData)
    {
        Proto_S2C_Bag_ItemFloat protoMsg = protoData as Proto_S2C_Bag_ItemFloat;
        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_BAG_ITEM_FLOAT_ARRIVE, protoMsg);
        GameDispatcher.DispatchToLua(CSharpGameEvent.GLOBAL_BAG_ITEM_FLOAT_ARRIVE, protoMsg, null, null);

        StringBuilder sb = new StringBuilder();

        // Ids below 100 get only the two dispatches above and no tip.
        if (protoMsg.protoId < 100)
        {

        }
        else
        {
            // The tip text is name, "x" and count with no spaces; name Sword with num 3 shows
            // "Swordx3", coloured by the item's quality.
            sb.Append(GetItemVo(protoMsg.protoId).itemName);
            sb.Append("x");
            sb.Append(protoMsg.num.ToString());
            QuickTips.ShowQuickTips(sb.ToString(), ColorManager.GetInstance().GetQualityColor(DataEntry.itemModel.GetItemVo(protoMsg.protoId).quality));

            // The equip notice receives the item only when the role level is at least function
            // 11042's activeParam. That value is compared directly here rather than through
            // IsFuncActive.
            FuncVo funcVo = DataEntry.funcModel.GetFuncVoByFuncId(11042);
            if (DataEntry.roleModel.Lv >= funcVo.activeParam)
                DataEntry.equipNoticeModel.PickUpEquip(GetItemVo(protoMsg.protoId).protoId);
        }
    }

    /// <summary>
    /// 获得物品战斗力
    /// </summary>
    /// <param name="attck"></param>
    /// <param name="def"></param>
    /// <param name="hp"></param>
    /// <returns></returns>
    public int GetItemForceValue(float attck, float def, float hp)
    {
        // Worked example: attck 100, def 100, hp 400 gives (23.98 + 12.59) * 7 * 15 / 50 = 76.797.
        // Adding 400 / 40 = 10 gives 86.797, which floors to 86.
        return Mathf.FloorToInt( (attck * 0.2398f + def * 0.1259f) * 7 * 15 /50 + hp / 40 );
    }


    /// <summary>
    /// Totals the item's attributes into a dictionary keyed by attribute id and reads fourteen of
    /// them by fixed id. They are handed in that order to DamSettle's score calculation.
    /// </summary>
    public int GetItemForceValue(Proto_detailItemInfo detailInfo)
    {
        Dictionary<int, float> dic;
        UtilsExtends.CountAttrs(detailInfo,out dic);
        float phyax = dic.GetValue(1);
        float magax = dic.GetValue(3);
        float phydef = dic.GetValue(4);
        float magdef = dic.GetValue(5);
        float hmax = dic.GetValue(15);
        float hit = dic.GetValue(11);
        float parry = dic.GetValue(13);

        float dodge = dic.GetValue(17);
        float ctrlResist = dic.GetValue(18);
        float speedRate = dic.GetValue(9);
        float parryRate = dic.GetValue(12);

        float ctrl = dic.GetValue(21);
        float phyRate = dic.GetValue(19);
        float magRate = dic.GetValue(20);

        return Singleton<DamSettle>.Instance.GetBtScoreValue(phyax, magax, phydef, magdef, hmax, hit, parry, dodge, ctrlResist, speedRate,parryRate,ctrl,phyRate,magRate);
    }


    /// <summary>
    /// 解析物品baseAtrr
    /// </summary>
    /// <param name="baseAttrStr"></param>
    /// <param name="attrKeyList"></param>
    /// <param name="baseAttrList"></param>
    private void ParseBaseAttr(string baseAttrStr,out List<int> attrKeyList, out Dictionary<int,float> baseAttrList)
    {
        // Pipe-separated "key,value" pairs fill both the dictionary and an ordered key list;
        // "4,12.5|5,30" gives keys [4,5] and {4:12.5, 5:30}. Values parse with the invariant
        // culture, and a repeated key makes Dictionary.Add throw.
        baseAttrList = new Dictionary<int,float>();
        attrKeyList = new List<int>();
       
        if(baseAttrStr == null) return;
        //1,100|2,202|3,303
        string[] baseStrAry = baseAttrStr.Split('|');
        for (int i = 0; i < baseStrAry.Length; i++)
        {
            string[] newStrAry = baseStrAry[i].Split(',');

            // A "nil" key ends parsing but keeps the pairs already read.
            if(newStrAry[0].Equals("nil"))
            {
                return;
            }
            int key = int.Parse(newStrAry[0]);
            float value = float.Parse(newStrAry[1], System.Globalization.CultureInfo.InvariantCulture);
            baseAttrList.Add(key, value);
            attrKeyList.Add(key);
        }
    }

    public int SelectValue
    {
        get { return m_selectValue; }
        set { m_selectValue = value; }
    }


    /// <summary>
    /// 获取合成装备
    /// </summary>
    public List<Item> GetComposeEquip(int level)
    {
        var result = new List<Item>();

        for (int i = 0; i < list.Count; i++)
        {
            if(list[i].useLv==level)
                result.Add(list[i]);
        }

        return result;
    }



}
