/*
 * Records a scene's result as a 16-bit sceneId then a star value as a signed byte, in that order
 * for both directions.
 */
using Engine;

public class Proto_p_progress_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public short sceneId;
	public sbyte star;
	public Proto_p_progress_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		sceneId=kByte.ReadShort();
		star=kByte.ReadByte();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteShort(sceneId);
		kByte.WriteByte(star);
	}
}
