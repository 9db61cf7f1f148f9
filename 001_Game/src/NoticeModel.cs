/*
 * Keeps the latest login notice from the server. The handler registered in the constructor stores
 * the text after passing it through UtilsForLua.Replace.
 */
using System;
using UnityEngine;
using Engine;
public class NoticeModel {

    public string m_notice;
    public NoticeModel() {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Login_Send_notice, OnNotice);
    }

    private void OnNotice(ProtoBase protoData)
    {
        Proto_S2C_Login_Send_notice proto = protoData as Proto_S2C_Login_Send_notice;
        // Each notice overwrites the previous one.
        m_notice = UtilsForLua.Replace(proto.notice );
    }
}
