/*
 * Loads the equipment combine table and groups its rows by useLv, so equipment can be listed per
 * level. The constructor registers a handler for the server's combine result, and that handler
 * passes the message object unchanged to Lua.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
/// <summary>
/// 配置表-装备合成表
/// </summary>
public class EquipCombineModel : BaseModel
{
    private Dictionary<int, EquipCombineVo> m_equipCombineDic;

    public Dictionary<int, List<EquipCombineVo>> m_combine = new Dictionary<int, List<EquipCombineVo>>(); 
    public EquipCombineModel()
        : base()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetEquipCombine, On_ID_S2C_Bag_RetEquipCombine);
    }

    /// <summary>
    /// 解析配置表
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="errorTips"></param>
    public void ParseConfig(string tableName, string errorTips)
    {
        m_equipCombineDic = TextReader.ReadConfigs<int, EquipCombineVo>(tableName, errorTips);
        // Grouping example: rows with useLv 40, 40 and 60 give m_combine {40: [first, second], 60:
        // [third]}. Entries are appended to whatever lists m_combine already holds.
        foreach (var item in m_equipCombineDic)
        {
            if (m_combine.ContainsKey(item.Value.useLv))
                m_combine.GetValue(item.Value.useLv).Add(item.Value);
            else
            {
                List<EquipCombineVo> list = new List<EquipCombineVo>();
                list.Add(item.Value);
                m_combine.Add(item.Value.useLv, list);
            }
        }
    }

    public EquipCombineVo GetEquipCombineVo(int id)
    {
        return m_equipCombineDic.GetValue(id);
    }

    private void On_ID_S2C_Bag_RetEquipCombine(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetEquipCombine param = protoData as Proto_S2C_Bag_RetEquipCombine;

        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_EQUIP_COMBINE, param);
    }


    /// <summary>
    /// 根据装备等级获取可激活装备
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<EquipCombineVo> GetComposeEquip(int level)
    {
        // Returns the list built in ParseConfig itself, so a caller that changes it changes the
        // grouping.
        return m_combine.GetValue(level);
    }

    /// <summary>
    /// Returns the levels in the dictionary's enumeration order, which is not sorted by level.
    /// </summary>
    public List<int> GetLevelList()
    {
        List<int> list = new List<int>();
        foreach (var item in m_combine)
        {
            list.Add(item.Key);
        }
        return list;
    }
}
