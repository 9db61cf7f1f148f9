/*
 * Why one team member cannot enter the chosen copy: 1 not enough vigour, 2 the copy is not open,
 * 3 entering failed, 4 no team. Nested record of Team_Cannot_enter_reason.
 */
using Engine;
public class Proto_team_role_error:ProtoBase{
    public int role_id;
    public sbyte error_code;
    public Proto_team_role_error(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        role_id = kByte.ReadInt();
        error_code = kByte.ReadByte();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(role_id);
        kByte.WriteByte(error_code);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
