/*
 * One player of a flag-tower side: id, name, level, battle score and the kill and death counts
 * (Int16, as Flagtower_Kill_change carries them). Member record of Proto_p_tower_team.
 */
using Engine;
public class Proto_p_tower_member:ProtoBase{
    public int roleId;
    public string roleName;
    public sbyte lv;
    public int btscore;
    public short kills;
    public short dead;
    public Proto_p_tower_member(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        roleId = kByte.ReadInt();
        roleName = kByte.ReadString();
        lv = kByte.ReadByte();
        btscore = kByte.ReadInt();
        kills = kByte.ReadShort();
        dead = kByte.ReadShort();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(roleId);
        kByte.WriteString(roleName);
        kByte.WriteByte(lv);
        kByte.WriteInt(btscore);
        kByte.WriteShort(kills);
        kByte.WriteShort(dead);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
