/*
 * One flag of the flag-tower match: its object id and the side holding it (0 neutral, 1 and 2 the
 * two sides). Nested record of Flagtower_Dungeon_info and Flagtower_Tower_info.
 */
using Engine;
public class Proto_p_tower_info:ProtoBase{
    public int gid;
    public sbyte force;
    public Proto_p_tower_info(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        gid = kByte.ReadInt();
        force = kByte.ReadByte();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(gid);
        kByte.WriteByte(force);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
