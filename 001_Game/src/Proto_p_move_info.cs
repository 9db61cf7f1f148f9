/*
 * Carries movement as a direction on the X and Z axes and a 3D position, five floats read and
 * written in the same order; the direction has no Y component.
 */
using Engine;

public class Proto_p_move_info : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public float moveDircX;
	public float moveDircZ;
	public float posX;
	public float posY;
	public float posZ;
	public Proto_p_move_info()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		moveDircX=kByte.ReadFloat();
		moveDircZ=kByte.ReadFloat();
		posX=kByte.ReadFloat();
		posY=kByte.ReadFloat();
		posZ=kByte.ReadFloat();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteFloat(moveDircX);
		kByte.WriteFloat(moveDircZ);
		kByte.WriteFloat(posX);
		kByte.WriteFloat(posY);
		kByte.WriteFloat(posZ);
	}
}
