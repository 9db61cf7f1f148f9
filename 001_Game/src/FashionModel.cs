/*
 * Holds the fashion table and the player's owned and shown fashion ids. Config rows are nested as
 * fashionId, then protoId, to a FashionVo. Requests go out through ProtoRequest without touching
 * local state. The two registered server handlers update the state and then notify Lua, so a read
 * made right after a request still sees the old values.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
public class FashionModel : BaseModel
{
    private Dictionary<int, Dictionary<int, FashionVo>> m_confDict;
    private List<int> m_fashionList;

    private int m_currentFashionId;

    public FashionModel() : base()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetFashionInfo, RetFashionInfo);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetShiftFashion, RetShiftFashion);
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        List<FashionVo> lst = TextReader.ReadConfigList<FashionVo>(tableName, errorTips);
        // Rows are grouped by their fashionId field, then keyed by protoId within each group.
        m_confDict = GameTools.List2Dictionary<int, int, FashionVo>(lst, "fashionId", "protoId");
        isInitData = true;
    }

    public FashionVo GetFashionVo(int fashionId, int protoId)
    {
        // The indexer throws KeyNotFoundException when either id is absent.
        var vo = m_confDict[fashionId][protoId];
        return vo;
    }

    public int GetCurrentFashionId()
    {
        return m_currentFashionId;
    }

    public Dictionary<int, Dictionary<int, FashionVo>> GetFashionTable()
    {
        return m_confDict;
    }

    /// <summary>
    /// 客户端请求时装id表
    /// </summary>
    public void ReqFashionInfo()
    {
        ProtoRequest.On_C2S_ReqFashionInfo();
    }

    /// <summary>
    /// 客户端请求更换时装
    /// </summary>
    /// <param name="itemId">时装Id</param>
    public void ReqShiftFashion(int itemId)
    {
        ProtoRequest.On_C2S_ReqShiftFashion(itemId);
    }

    /// <summary>
    /// 服务器响应请求
    /// </summary>
    public void RetFashionInfo(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetFashionInfo param = protoData as Proto_S2C_Bag_RetFashionInfo;
        SetFashionInfo(param);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GET_FASHION_INFO, null);
    }

    public void RetShiftFashion(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetShiftFashion param = protoData as Proto_S2C_Bag_RetShiftFashion;
        m_currentFashionId = param.itemId;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_SHIFT_FASHION, null);
    }

    private void SetFashionInfo(Proto_S2C_Bag_RetFashionInfo param)
    {
        // Keeps the message's own list as the owned-fashion list.
        m_fashionList = param.itemId;
        m_currentFashionId = param.showItemId;
    }

    public bool IsActive(int itemId)
    {
        // m_fashionList is only assigned once RetFashionInfo has run, so IsActive needs that
        // response first. It then does a linear scan over the owned ids.
        for (int i = 0; i < m_fashionList.Count; i++)
        {
            if (itemId == m_fashionList[i])
            {
                return true;
            }
        }
        return false;
    }
}
