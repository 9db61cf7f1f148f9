/*
 * Holds one mail attachment as itemId then itemNum, both 32-bit integers, and reads them back in
 * the order write emits them.
 */
using Engine;

public class Proto_p_mail_attachment_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int itemId;
	public int itemNum;
	public Proto_p_mail_attachment_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		itemId=kByte.ReadInt();
		itemNum=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(itemId);
		kByte.WriteInt(itemNum);
	}
}
