/*
 * Encodes a carrier entry as baseId, carrierId and protoId as 32-bit integers followed by force as
 * a signed byte; read consumes them in exactly the order write emits them.
 */
using Engine;

public class Proto_p_carrier_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int baseId;
	public int carrierId;
	public int protoId;
	public sbyte force;
	public Proto_p_carrier_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		baseId=kByte.ReadInt();
		carrierId=kByte.ReadInt();
		protoId=kByte.ReadInt();
		force=kByte.ReadByte();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(baseId);
		kByte.WriteInt(carrierId);
		kByte.WriteInt(protoId);
		kByte.WriteByte(force);
	}
}
