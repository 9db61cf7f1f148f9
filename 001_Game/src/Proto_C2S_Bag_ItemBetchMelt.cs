/*
 * Builds the module 4, message 18 request, which writes a short count followed by each pos entry
 * in list order; its id 1042 is 4 * 256 + 18.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;

/// <summary>
///批量熔炼
/// </summary>
public class Proto_C2S_Bag_ItemBetchMelt : ProtoBase
{
    //物品位置统计
	public List<short> pos = new List<short>();
    public Proto_C2S_Bag_ItemBetchMelt()
    {
       m_ModId = 4;
       m_MsgId = 18;
       m_ProtoId = 1042;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
   short count = 0;
   int i = 0;
   // A list of three positions writes 3 and then three shorts; an empty list writes only 0.
   count = (short) pos.Count;
   kByte.WriteShort(count);
   for(i = 0; i < count; i++)
   {
    kByte.WriteShort(pos[i]);
   }
    }
}
