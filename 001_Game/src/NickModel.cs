/*
 * Holds the title config table and the player's owned and equipped titles. The constructor
 * registers handlers for two server messages. ParseConfig loads the table and expands each row's
 * nature string into a flat int list. When the server sends the title list or reports a title
 * change, nickList and curId are updated and Lua is notified.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using System.IO;

/**
 * 称號模型
 * **/
public class NickModel : BaseModel
{

    /// <summary>
    /// Ids of titles the player owns; RetNickList replaces the whole list from each server message.
    /// </summary>
    public List<int> nickList = new List<int>();
    /// <summary>
    /// Id of the equipped title; it stays 0 until a server message sets it.
    /// </summary>
    public int curId = 0;

    private Dictionary<int, NickVo> m_DicNick;

    public NickModel() {
        // Starts empty and is replaced as a whole by ParseConfig.
        m_DicNick = new Dictionary<int, NickVo>();

        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Title_RetInfo, RetNickList);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Title_RetChange, RetCurNick);
    }


    public void ParseConfig(string tableName, string errorTips)
    {
        m_DicNick = TextReader.ReadConfigs<int, NickVo>(tableName, errorTips);
        foreach (var item in m_DicNick)
        {
            ParseStr(item.Value.nature, out item.Value.natureList);
        }
    }

    public NickVo GetNickVo( int nickid)
    {
        return m_DicNick.GetValue(nickid);
    }

    public List<NickVo> GetNickList()
    {
        List<NickVo> list = new List<NickVo>();
        // Walks ids from 1 to Count in order, so the result is id-ordered when the table ids run
        // contiguously from 1 to N.
        for (int i = 1; i <= m_DicNick.Count; i++)
        {
            list.Add(m_DicNick.GetValue(i));
        }
        return list;
    }

    public Dictionary<int, NickVo> GetNickDic()
    {
        return m_DicNick;
    }

    private void ParseStr(string str, out List<int> list)
    {
        list = new List<int>();
        if (string.IsNullOrEmpty(str) || str.Equals("[]"))
        {
            return ;
        }
        // Strips the outer brackets. For example, "[{1,50},{2,30}]" becomes "{1,50},{2,30}".
        string listStr = str.Substring(1, str.Length - 2);

        // Splits on braces and commas and drops empty pieces, so the example yields 1, 50, 2, 30
        // as one flat list without any grouping.
        string[] strs = listStr.Split(new char[3] { '{', '}', ',' }, StringSplitOptions.RemoveEmptyEntries);
        for (var i = 0; i < strs.Length; ++i)
        {
            list.Add(int.Parse(strs[i]));
        }

    }

    private void RetNickList(ProtoBase protoData)
    {
        Proto_S2C_Title_RetInfo proto = protoData as Proto_S2C_Title_RetInfo;
        // Clears before refilling so the list mirrors the server exactly, with no titles left over
        // from an earlier message.
        this.nickList.Clear();
        for (int i = 0; i < proto.titles.Count; i++)
        {
            this.nickList.Add(proto.titles[i].title_id);
        }

        this.curId = proto.equiped_title;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_NICK_LIST, null,null,null);
    }

    /// <summary>
    /// Linear scan over nickList.
    /// </summary>
    public bool isHaveNick(int id)
    {
        for (int i = 0; i < nickList.Count; i++)
        {
            if (id == nickList[i])
                return true;
        }
        return false; 
    }

    public void RetCurNick(ProtoBase protoData)
    {
        Proto_S2C_Title_RetChange proto = protoData as Proto_S2C_Title_RetChange;
        // Updates only the equipped id; the owned list is left unchanged.
        this.curId = proto.title_id;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_NICK_CHANGE,proto, null, null);
    }
}
