/*
 * Pairs chapter_id and chapter_type as two 32-bit integers, serialized in that order by write and
 * parsed back in the same order by read.
 */
using Engine;

public class Proto_p_chapter_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int chapter_id;
	public int chapter_type;
	public Proto_p_chapter_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		chapter_id=kByte.ReadInt();
		chapter_type=kByte.ReadInt();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(chapter_id);
		kByte.WriteInt(chapter_type);
	}
}
