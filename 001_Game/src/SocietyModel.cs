/*
 * Listens for guild invites. Each invite overwrites the inviter and guild fields and opens a
 * two-button alert. Its accept callback sends the guild response for the inviting role.
 */
using System;
using Engine;
using Engine.Utility;
using UnityEngine;
using SPacket;

public class SocietyModel : BaseModel
{
    public int role_id; //邀请人角色id
    public string role_name; //邀请人角色名
    public int guild_id; //公会静态id
    public string guild_name; //公会名
    public int update_time; //邀请时间

    // constructor
    public SocietyModel()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Guild_RetNotifyInvite, OnInviteInfo);
    }


    /// <summary>
    /// 某人的邀请信息
    /// </summary>
    /// <param name="protoData"></param>
    private void OnInviteInfo(ProtoBase protoData)
    {
        Proto_S2C_Guild_RetNotifyInvite protoMsg = protoData as Proto_S2C_Guild_RetNotifyInvite;
        role_id = protoMsg.role_id;
        role_name = protoMsg.role_name;
        guild_id = protoMsg.guild_id;
        guild_name = protoMsg.guild_name;
        update_time = protoMsg.update_time;
        string title = role_name+"邀请你加入" + guild_name+ "公会" + "，是否加入?";
        // role_id goes to the alert as the callback argument; OnAcceptFunc expects that value
        // boxed as an int.
        AlertManager.GetInstance().ShowAlertWithTwoButton(title, false, OnAcceptFunc, OnRefuseFunc, role_id, null, "是", "否", "");
    }

    /// <summary>
    ///  接收
    /// </summary>
    /// <param name="id"></param>
    public void OnAcceptFunc(object id)
    {
        // Unboxing throws InvalidCastException if the argument is not a boxed int.
        int roleId = (int) id;
        ProtoRequest.Guild_response(roleId);
    }

    /// <summary>
    /// Refusing sends nothing to the server.
    /// </summary>
    public void OnRefuseFunc(object param)
    {
        
    }
}



/// <summary>
/// Config row keyed by guild level through GetKey.
/// </summary>
[System.Serializable]
public class SocietyVo : IConfig<int>
{
    public int guildlv;
    public int needExp;
    public int maxpNum;


    public int GetKey()
    {
        return guildlv;
    }
}
