/*
 * Decodes task-module server replies: two short-pair results for forgoing and submitting a task, a
 * list of task records, and the full task list with completed ids and vitality and daily data.
 * Each read calls base.read first and then consumes fields strictly in the order shown, which need
 * not match declaration order.
 */
using Engine;
public class Proto_S2C_Task_Forgo_task_result : ProtoBase {
    public short taskId;
    public short result;

	public Proto_S2C_Task_Forgo_task_result(){
		m_ModId = 3;
		m_MsgId = 7;
		// 3 × 256 + 7 = 775, the same module-times-256-plus-message rule that the other message
		// classes follow.
		m_ProtoId = 775;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        taskId = kByte.ReadShort();
        // taskId comes before result; the forgo and submit replies share this two-short layout.
        result = kByte.ReadShort();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Task_One_task : ProtoBase {
    public System.Collections.Generic.List<Proto_p_task_info> taskInfo = new System.Collections.Generic.List<Proto_p_task_info>();

	public Proto_S2C_Task_One_task(){
		m_ModId = 3;
		m_MsgId = 2;
		m_ProtoId = 770;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_taskInfo = 0;
		int i_taskInfo = 0;
        // A short count of zero or less reads no records, and each Proto_p_task_info reads its own
        // bytes before the next begins.
        count_taskInfo = kByte.ReadShort();
        for(i_taskInfo=0; i_taskInfo < count_taskInfo; i_taskInfo++)
        {
            Proto_p_task_info tmp = new Proto_p_task_info();
            tmp.read(kByte);
            taskInfo.Add(tmp);
        }
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Task_Sumbit_task_result : ProtoBase {
    public short taskId;
    public short result;

	public Proto_S2C_Task_Sumbit_task_result(){
		m_ModId = 3;
		m_MsgId = 4;
		m_ProtoId = 772;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
        taskId = kByte.ReadShort();
        result = kByte.ReadShort();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_S2C_Task_Task_list : ProtoBase {
    public short vitality;
    public System.Collections.Generic.List<Proto_p_task_info> taskInfoList = new System.Collections.Generic.List<Proto_p_task_info>();
    public System.Collections.Generic.List<short> doneTaskList = new System.Collections.Generic.List<short>();
    public System.Collections.Generic.List<short> vitality_rewards = new System.Collections.Generic.List<short>();
    public System.Collections.Generic.List<short> doneDailys = new System.Collections.Generic.List<short>();

	public Proto_S2C_Task_Task_list(){
		m_ModId = 3;
		m_MsgId = 1;
		m_ProtoId = 769;
    }

	public override void read(ByteArray kByte){
		base.read(kByte);
		// All counters and temporaries are declared up front, and four count-prefixed lists are
		// decoded in turn below.
		short count_taskInfoList = 0;
		int i_taskInfoList = 0;
		short count_doneTaskList = 0;
		int i_doneTaskList = 0;
		short tmp_doneTaskList;
		short count_vitality_rewards = 0;
		int i_vitality_rewards = 0;
		short tmp_vitality_rewards;
		short count_doneDailys = 0;
		int i_doneDailys = 0;
		short tmp_doneDailys;
        count_taskInfoList = kByte.ReadShort();
        for(i_taskInfoList=0; i_taskInfoList < count_taskInfoList; i_taskInfoList++)
        {
            Proto_p_task_info tmp = new Proto_p_task_info();
            tmp.read(kByte);
            taskInfoList.Add(tmp);
        }
        count_doneTaskList = kByte.ReadShort();
        for(i_doneTaskList=0; i_doneTaskList < count_doneTaskList; i_doneTaskList++)
        {
            tmp_doneTaskList = kByte.ReadShort();
            doneTaskList.Add(tmp_doneTaskList);
        }
        // On the wire, vitality sits between doneTaskList and vitality_rewards, not first as its
        // declaration suggests; moving this line would misalign every field after it.
        vitality = kByte.ReadShort();
        // Each list reads its own short count immediately before its entries; e.g. bytes for count
        // 2 followed by ids 5 and 9 yield vitality_rewards = [5, 9].
        count_vitality_rewards = kByte.ReadShort();
        for(i_vitality_rewards=0; i_vitality_rewards < count_vitality_rewards; i_vitality_rewards++)
        {
            tmp_vitality_rewards = kByte.ReadShort();
            vitality_rewards.Add(tmp_vitality_rewards);
        }
        count_doneDailys = kByte.ReadShort();
        for(i_doneDailys=0; i_doneDailys < count_doneDailys; i_doneDailys++)
        {
            tmp_doneDailys = kByte.ReadShort();
            // The lists only grow here and nothing clears them, so a reused instance keeps its
            // earlier entries.
            doneDailys.Add(tmp_doneDailys);
        }
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
