/*
 * Holds one item's position, prototype id and stack count, and both reads and writes them. Both
 * directions use the same field order, so a write followed by a read restores the fields.
 */
using System.Reflection;




 public class Proto_briefItemInfo :ProtoBase  
{
    public short pos;             //位置
    public int protoId;           //id
    public short stack;           //数量
    /// <summary>
    /// The constructor assigns no module, message or protocol id.
    /// </summary>
    public Proto_briefItemInfo() 
	{
   }


	public override void read( Engine.ByteArray kByte ) 
	{
	 base.read(kByte);
		pos = kByte.ReadShort();
		protoId = kByte.ReadInt();
		stack = kByte.ReadShort();
	}
	public override void write( Engine.ByteArray kByte ) 
	{
	    base.write(kByte);
		kByte.WriteShort( pos );
		kByte.WriteInt( protoId );
		kByte.WriteShort( stack );
	}

	public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

}
