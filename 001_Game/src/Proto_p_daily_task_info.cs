/*
 * Nested record whose constructor sets no ids; read takes the base data, then task_id, count and
 * status, and write emits those three fields in the same order.
 */
using System.Reflection;
using Engine;

public class Proto_p_daily_task_info : ProtoBase
{
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;

    public sbyte task_id;
    public sbyte count;
    //d_daily_task.group int为历史遗留方式，现改为值1,2,3   ,任务状态：已接受、已完成、已领取 day int 当前日期 yyyymmdd
    public sbyte status;

    public Proto_p_daily_task_info()
    {

    }
    public override void read(ByteArray kByte)
    {
        base.read(kByte);
		task_id = kByte.ReadByte();
		count = kByte.ReadByte();
		status = kByte.ReadByte();
    }
    public override void write(ByteArray kByte)
    {
		kByte.WriteByte(task_id);
		kByte.WriteByte(count);
		kByte.WriteByte(status);
    }
}
