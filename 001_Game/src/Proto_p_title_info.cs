/*
 * One title (nickname) the role owns, by its nick_conf id. Nested record of Title_RetInfo and
 * Title_NotifyUpdate.
 */
using Engine;
public class Proto_p_title_info:ProtoBase{
    public int title_id;
    public Proto_p_title_info(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        title_id = kByte.ReadInt();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(title_id);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
