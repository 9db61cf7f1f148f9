/*
 * A packet the client makes for itself to tell its listeners about the link: connected (text
 * "CONNECTED" or "RECONNECTED"), connect failed, or disconnected. Its ids use module 255, which no
 * server message has.
 */
using Engine;

public class Proto_C2C_Msg : ProtoBase
{
    public static int ID_Proto_C2C_Connected = 255 << 8 | 1;
    public static int ID_Proto_C2C_Connect_Failed = 255 << 8 | 2;
    public static int ID_Proto_C2C_DisConnect = 255 << 8 | 3;

    public string text;

    public Proto_C2C_Msg(int protoId, string text)
    {
        m_ModId = 255;
        m_MsgId = (byte)(protoId & 0xff);
        m_ProtoId = protoId;
        this.text = text;
    }
}
