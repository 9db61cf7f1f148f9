/*
 * One side of the flag-tower match: its force, its score (Int16, as Flagtower_Score_change carries
 * it) and its players. Nested record of Flagtower_Dungeon_info.
 */
using Engine;
/// <summary>
/// read and write use the same layout: force as one byte, then score and the member count as Int16,
/// then each member's own fields in list order. read appends to members, which a fresh record
/// starts empty.
/// </summary>
public class Proto_p_tower_team:ProtoBase{
    public sbyte force;
    public short score;
    public System.Collections.Generic.List<Proto_p_tower_member> members = new System.Collections.Generic.List<Proto_p_tower_member>();
    public Proto_p_tower_team(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_members = 0;
		int i_members = 0;
        force = kByte.ReadByte();
        score = kByte.ReadShort();
        count_members = kByte.ReadShort();
        for(i_members=0; i_members < count_members; i_members++)
        {
            Proto_p_tower_member tmp = new Proto_p_tower_member();
            tmp.read(kByte);
            members.Add(tmp);
        }
    }
	public override void write(ByteArray kByte){
		short count_members = 0;
		int i_members = 0;
        kByte.WriteByte(force);
        kByte.WriteShort(score);
        // The count goes out as Int16 ahead of the members; for example, two members write 2 and
        // then each member's fields in turn.
        count_members=(short)members.Count;
        kByte.WriteShort(count_members);
        for(i_members=0; i_members < count_members; i_members++)
        {
			members[i_members].write(kByte);
        }
    }
    /// <summary>
    /// Inside a static initializer the current method is the type's static constructor, so this
    /// holds the class's own name.
    /// </summary>
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
