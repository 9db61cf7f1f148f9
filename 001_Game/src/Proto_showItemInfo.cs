/*
 * One item shown in chat, element of Bag_ShowItem. The client reads none of its fields (the reply
 * has no C# listener), so the record carries none.
 */
using Engine;
public class Proto_showItemInfo:ProtoBase{
    public Proto_showItemInfo(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
    }
	public override void write(ByteArray kByte){
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
