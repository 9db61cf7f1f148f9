/*
 * Holds task progress: a 16-bit taskId, a signed-byte status, a 32-bit eventValue and a
 * signed-byte node_index, read and written in this exact order.
 */
using Engine;

public class Proto_p_task_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public short taskId;
	public sbyte status;
	public int eventValue;
	public sbyte node_index;
	public Proto_p_task_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		taskId=kByte.ReadShort();
		status=kByte.ReadByte();
		eventValue=kByte.ReadInt();
		node_index=kByte.ReadByte();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteShort(taskId);
		kByte.WriteByte(status);
		kByte.WriteInt(eventValue);
		kByte.WriteByte(node_index);
	}
}
