/*
 * Describes a visible player: identity, scene and position, an embedded avatar block, force,
 * speed, hit points, two gun slots and a guild name. read and write walk the same sequence,
 * delegating the avatar's four shorts to its own read and write at the same point in the stream.
 */
using Engine;

public class Proto_p_human_obj_view_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int roleId;
	public sbyte career;
	public sbyte lv;
	public string roleName;
	public short sceneProto;
	public float posX;
	public float posY;
	public float posZ;
	/// <summary>
	/// Created up front so read fills it in place without allocating here.
	/// </summary>
	public Proto_p_human_avatar_info avatar = new Proto_p_human_avatar_info();
	public sbyte force;
	public float speed;
	public int maxhp;
	public int curhp;
	public short gun1;
	public short gun2;
	public string guildName;
	public Proto_p_human_obj_view_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		roleId=kByte.ReadInt();
		career=kByte.ReadByte();
		lv=kByte.ReadByte();
		roleName=kByte.ReadString();
		sceneProto=kByte.ReadShort();
		posX=kByte.ReadFloat();
		posY=kByte.ReadFloat();
		posZ=kByte.ReadFloat();
		// The avatar's fields sit between posZ and force, so its layout is part of this message's
		// layout.
		avatar.read(kByte);
		force=kByte.ReadByte();
		speed=kByte.ReadFloat();
		maxhp=kByte.ReadInt();
		curhp=kByte.ReadInt();
		gun1=kByte.ReadShort();
		gun2=kByte.ReadShort();
		guildName=kByte.ReadString();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(roleId);
		kByte.WriteByte(career);
		kByte.WriteByte(lv);
		kByte.WriteString(roleName);
		kByte.WriteShort(sceneProto);
		kByte.WriteFloat(posX);
		kByte.WriteFloat(posY);
		kByte.WriteFloat(posZ);
		avatar.write(kByte);
		kByte.WriteByte(force);
		kByte.WriteFloat(speed);
		kByte.WriteInt(maxhp);
		kByte.WriteInt(curhp);
		kByte.WriteShort(gun1);
		kByte.WriteShort(gun2);
		kByte.WriteString(guildName);
	}
}
