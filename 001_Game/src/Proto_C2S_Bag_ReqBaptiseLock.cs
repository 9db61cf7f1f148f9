/*
 * Builds the module 4, message 24 request: roleId as an int, pos as a short, then location and
 * lock_stat as one byte each. Its id 1048 is 4 * 256 + 24.
 */
using Engine;
using Engine.Utility;

/// <summary>
///洗练锁定
/// </summary>
public class Proto_C2S_Bag_ReqBaptiseLock : ProtoBase
{
    //role_id
	public int roleId;
    //物品位置
	public short pos;
    //要锁定的值位置
	public sbyte location;
    //锁定状态
	public sbyte lock_stat;
    public Proto_C2S_Bag_ReqBaptiseLock()
    {
       m_ModId = 4;
       m_MsgId = 24;
       m_ProtoId = 1048;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    kByte.WriteShort(pos);
    // Both sbyte fields go out as single bytes, so each value must fit in -128 to 127.
    kByte.WriteByte(location);
    kByte.WriteByte(lock_stat);
    }
}
