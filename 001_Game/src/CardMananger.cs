/*
 * Caches card-turning data from the server and opens the card-turning window in Lua on request.
 * OnCardAllList rebuilds m_Dic from the all-card-list message, keyed by role id. It then stores a
 * five-element payload in dataSource: the award floor level, the role list and the card lists of
 * the first three roles. OnTrunCardPanel forwards that payload only once one has been received.
 * OnTurnCard forwards each broadcast flip to Lua as a CardVo. Destruct removes the two protocol
 * listeners and the Lua open-panel listener.
 */
using Engine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardMananger : Singleton<CardMananger>
{
    /// <summary>
    /// Card lists per role id; each list holds that role's default cards followed by a single cost
    /// card at the end.
    /// </summary>
    private Dictionary<int, List<CardVo>> m_Dic = new Dictionary<int, List<CardVo>>();

    /// <summary>
    /// Stays null until the first all-card-list message, so opening the panel before then does
    /// nothing.
    /// </summary>
    private System.Object[] dataSource;

    public void Init()
    {
    }

    private void OnTrunCardPanel()
    {
        if (dataSource != null)
        {
            Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, (int)Define.WindowID_CardTurningPanel, dataSource, null);
        }
    }

    /// <summary>
    /// 收到翻牌协议
    /// </summary>
    /// <param name="param"></param>
    private void OnCardAllList(ProtoBase param)
    {
        // Cleared first because Dictionary.Add throws on a key already present; a role id repeated
        // within one message would still throw.
        m_Dic.Clear();
        Proto_S2C_Scene_Send_all_card_list retwinData = param as Proto_S2C_Scene_Send_all_card_list;
        List<Proto_p_role_card> roles = retwinData.role_card_list;
        List<RoleVo> arr = new List<RoleVo>();
        for (int i = 0; i < roles.Count; i++)
        {
            RoleVo rv = new RoleVo();
            rv.RoleId = roles[i].roleId;
            rv.Career = roles[i].roleProto;
            rv.RoleName = roles[i].roleName;
            rv.Star = roles[i].starLv;
            arr.Add(rv);

            List<CardVo> list = new List<CardVo>();
            int role_id = roles[i].roleId;
            for (int j = 0; j < roles[i].default_cards.Count; j++)
            {
                CardVo cv = new CardVo();
                cv.ItemId = roles[i].default_cards[j].itemProto;
                cv.ItemCount = roles[i].default_cards[j].itemCnt;
                cv.RoleId = role_id;
                list.Add(cv);
            }

            CardVo newCv = new CardVo();
            newCv.ItemId = roles[i].cost_card.itemProto;
            newCv.ItemCount = roles[i].cost_card.itemCnt;
            // The cost card is appended last and, unlike the default cards, gets no RoleId here.
            list.Add(newCv);

            m_Dic.Add(role_id, list);
        }
        List<CardVo> listFirst = null;
        List<CardVo> listSencond = null;
        List<CardVo> listThird = null;

        // Slots for roles beyond those received stay null; for example, with two roles listThird
        // is null in the payload.
        if (arr.Count > 0)
            listFirst = m_Dic.GetValue(arr[0].RoleId);
        if (arr.Count > 1)
            listSencond = m_Dic.GetValue(arr[1].RoleId);
        if (arr.Count > 2)
            listThird = m_Dic.GetValue(arr[2].RoleId);

        // The floor is read from copyAwardModel when the message arrives, not when the panel
        // opens.
        int floor = DataEntry.copyAwardModel.Level;

        // Element order is floor, role list, then the card lists of roles 0, 1 and 2.
        System.Object[] sendParam = new System.Object[5] { floor,arr, listFirst, listSencond, listThird };
        dataSource = sendParam;
    }

    /// <summary>
    /// 其他卡牌翻牌协议
    /// </summary>
    /// <param name="param"></param>
    private void OnTurnCard(ProtoBase param)
    {
        // Each broadcast flip becomes a fresh CardVo with role, type and index, sent straight to
        // Lua without touching m_Dic.
        Proto_S2C_Scene_Broadcast_turn_card retwinData = param as Proto_S2C_Scene_Broadcast_turn_card;
        CardVo cvo = new CardVo();
        cvo.RoleId = retwinData.roleId;
        cvo.Type = retwinData.type;
        cvo.Index = retwinData.index;

        Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_UPDATE_ROLE_CARD, cvo, null, null);
    }

    public void Destruct()
    {
        // Unregisters both server messages and the Lua open-panel event so no handler runs after
        // teardown.
        Engine.ProtocolMediator.GetInstance().RemoveCmdListener(ProtoMap.ID_S2C_Scene_Send_all_card_list);
        Engine.ProtocolMediator.GetInstance().RemoveCmdListener(ProtoMap.ID_S2C_Scene_Broadcast_turn_card);
        Engine.GameDispatcher.RemoveEventListener(Engine.CSharpGameEvent.L2C_OPEN_TRUN_CARD_PANEL, OnTrunCardPanel);
    }
}
