/*
 * Describes an object entering view: gid, otype, protoid, a 3D position, forceId, index, group,
 * face and curhp. Widths vary from signed bytes to 32-bit ints and floats, so read must match
 * write field for field.
 */
using Engine;

public class Proto_p_obj_viewin : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int gid;
	public sbyte otype;
	public int protoid;
	public float posX;
	public float posY;
	public float posZ;
	public sbyte forceId;
	public short index;
	public short group;
	public float face;
	public int curhp;
	public Proto_p_obj_viewin()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		gid=kByte.ReadInt();
		otype=kByte.ReadByte();
		protoid=kByte.ReadInt();
		posX=kByte.ReadFloat();
		posY=kByte.ReadFloat();
		posZ=kByte.ReadFloat();
		// forceId sits between the position floats and the two shorts; it is a signed byte, unlike
		// the int ids before it.
		forceId=kByte.ReadByte();
		index=kByte.ReadShort();
		group=kByte.ReadShort();
		face=kByte.ReadFloat();
		curhp=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(gid);
		kByte.WriteByte(otype);
		kByte.WriteInt(protoid);
		kByte.WriteFloat(posX);
		kByte.WriteFloat(posY);
		kByte.WriteFloat(posZ);
		kByte.WriteByte(forceId);
		kByte.WriteShort(index);
		kByte.WriteShort(group);
		kByte.WriteFloat(face);
		kByte.WriteInt(curhp);
	}
}
