/*
 * Adds a string to a key/value pair of 32-bit integers; the string comes last in both read and
 * write.
 */
using Engine;

public class Proto_p_param : ProtoBase
{
	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType.FullName;
	public int key;
	public int value;
	public string param;
	public Proto_p_param()
	{
	}
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		key=kByte.ReadInt();
		value=kByte.ReadInt();
		param=kByte.ReadString();
	}
	public override void write(ByteArray kByte)
	{
		kByte.WriteInt(key);
		kByte.WriteInt(value);
		kByte.WriteString(param);
	}
}
