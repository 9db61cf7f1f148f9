/*
 * Decodes the new-mail notice: base.read consumes the common header, then one nested mail record
 * is read from the same buffer.
 */
using System.Reflection;
using Engine;
public class Proto_S2C_Mail_Notice_new_mail : ProtoBase
{
	public Proto_p_mail_info mail = new Proto_p_mail_info ();

	public Proto_S2C_Mail_Notice_new_mail ()
	{
		m_ModId = (byte)8;
		m_MsgId = 102;
		m_ProtoId = 2150;
	}

	public override void read (ByteArray kByte)
	{
		base.read (kByte);

		mail.read (kByte);
	}

	public static string FULL_NAME = MethodBase.GetCurrentMethod ().DeclaringType.FullName;
}
