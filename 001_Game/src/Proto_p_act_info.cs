/*
 * Reads and writes four fields in a fixed order: a 32-bit actid, then progress, is_open and status
 * as signed bytes; write mirrors read so the two stay byte-compatible.
 */
using Engine;

public class Proto_p_act_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int actid;
	public sbyte progress;
	public sbyte is_open;
	public sbyte status;
	public Proto_p_act_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		actid=kByte.ReadInt();
		progress=kByte.ReadByte();
		is_open=kByte.ReadByte();
		status=kByte.ReadByte();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(actid);
		kByte.WriteByte(progress);
		kByte.WriteByte(is_open);
		kByte.WriteByte(status);
	}
}
