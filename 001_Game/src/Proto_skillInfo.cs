/*
 * One learned skill of a role: its id and level. Nested record of Role_RetRoleSkill, Arena_RetRoleInfo,
 * Pvp_RetRobotInfo and Proto_p_machine_info; same fields as Role_RetRoleSkillUp.
 */
using Engine;
public class Proto_skillInfo:ProtoBase{
    public int skillId;
    public short lv;
    public Proto_skillInfo(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        skillId = kByte.ReadInt();
        lv = kByte.ReadShort();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(skillId);
        kByte.WriteShort(lv);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
