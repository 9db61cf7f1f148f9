/*
 * Nested record whose read takes the base data, then pata_type and pata_max_id, and whose write
 * emits those two fields in the same order; its constructor sets no ids.
 */
using System.Reflection;
using Engine;

//保存角色进度
public class Proto_patainfo : ProtoBase
{
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

    public sbyte pata_type;
    public sbyte pata_max_id;

    public Proto_patainfo()
    {

    }
    public override void read(ByteArray kByte)
    {
        base.read(kByte);
		pata_type = kByte.ReadByte();
		pata_max_id = kByte.ReadByte();
    }
    public override void write(ByteArray kByte)
    {
		kByte.WriteByte(pata_type);
		kByte.WriteByte(pata_max_id);
    }
}
