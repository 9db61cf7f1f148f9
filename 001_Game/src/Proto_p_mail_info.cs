/*
 * Serializes a mail: id, title, content, time, read and got flags as signed bytes, then a 16-bit
 * attachment count and each attachment. read appends parsed attachments to the existing list;
 * write takes the count from the list size.
 */
using Engine;
using System.Collections.Generic;

public class Proto_p_mail_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int mailId;
	public string title;
	public string content;
	public int time;
	public sbyte isread;
	public sbyte isgot;
	public List<Proto_p_mail_attachment_info> attachments = new List<Proto_p_mail_attachment_info> ();
	public Proto_p_mail_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		short _tmp_size=0;
		int _tmp_i=0;
		mailId=kByte.ReadInt();
		title=kByte.ReadString();
		content=kByte.ReadString();
		time=kByte.ReadInt();
		isread=kByte.ReadByte();
		isgot=kByte.ReadByte();
		// For a count of 2, two attachment objects are created and each reads itemId and itemNum,
		// consuming two ints apiece.
		_tmp_size=kByte.ReadShort();
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			Proto_p_mail_attachment_info _tmp_v0 = new Proto_p_mail_attachment_info();
			_tmp_v0.read(kByte);
			attachments.Add(_tmp_v0);
		}
	}
	public override void write(ByteArray kByte)
	{
		short _tmp_size=0;
		int _tmp_i=0;
		kByte.WriteInt(mailId);
		kByte.WriteString(title);
		kByte.WriteString(content);
		kByte.WriteInt(time);
		kByte.WriteByte(isread);
		kByte.WriteByte(isgot);
		_tmp_size=(short)attachments.Count;
		kByte.WriteShort(_tmp_size);
		for(_tmp_i=0;_tmp_i<_tmp_size;_tmp_i++)
		{
			attachments[_tmp_i].write(kByte);
		}
	}
}
