/*
 * Decodes protocol 2149 (module 8, message 101) into a list of Proto_p_mail_info records, each of
 * which reads its own fields from the shared buffer in turn.
 */
using System;
using System.Collections.Generic;

public class Proto_S2C_Mail_Get_list : ProtoBase {
    public List<Proto_p_mail_info> list = new List<Proto_p_mail_info>();
    public Proto_S2C_Mail_Get_list(){
		m_ModId = 8;
		m_MsgId = 101;
		m_ProtoId = 2149;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        Int16 listSize = 0;
		Int32 list_i = 0;
        // A 16-bit count precedes the records; zero or a negative count yields no entries.
        listSize = kByte.ReadShort();
        for (list_i = 0; list_i < listSize; list_i++){
                    Proto_p_mail_info list_i_Item = new Proto_p_mail_info();
                    list_i_Item.read(kByte);
                    list.Add(list_i_Item);
        }
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
