/*
 * Defines nested records shared by the message classes, each able to read itself from and write
 * itself to a ByteArray. read calls base.read and then takes fields in the same order that write
 * emits them, so a value round-trips only while the two sequences stay mirrored. Lists go out as a
 * short count followed by the entries. Records that contain other records delegate to those
 * records' read and write in place.
 */
using Engine;
public class Proto_arenaplayer:ProtoBase{
    public int ranking;
    public int roleId;
    public int roleProto;
    public string roleName;
    public sbyte lv;
    public int combat;
    public Proto_p_human_avatar_info p_human_avatar_info = new Proto_p_human_avatar_info();
    /// <summary>
    /// Unlike the message classes, the constructor assigns no m_ModId, m_MsgId or m_ProtoId.
    /// </summary>
    public Proto_arenaplayer(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        ranking = kByte.ReadInt();
        roleId = kByte.ReadInt();
        roleProto = kByte.ReadInt();
        roleName = kByte.ReadString();
        lv = kByte.ReadByte();
        combat = kByte.ReadInt();
        // The nested avatar info is read last, after combat, and write emits it in the same last
        // position.
        p_human_avatar_info.read(kByte);
    }
	/// <summary>
	/// Emits exactly the fields that read consumes after base.read, in the same order.
	/// </summary>
	public override void write(ByteArray kByte){
        kByte.WriteInt(ranking);
        kByte.WriteInt(roleId);
        kByte.WriteInt(roleProto);
        // roleName goes out as a string between the int roleProto and the byte lv, exactly where
        // read expects it.
        kByte.WriteString(roleName);
        kByte.WriteByte(lv);
        kByte.WriteInt(combat);
        p_human_avatar_info.write(kByte);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_arenareport:ProtoBase{
    public int roleId1;
    public string roleName1;
    public int rank1;
    public int roleId2;
    public string roleName2;
    public int rank2;
    public int time;
    public sbyte res;
    public Proto_arenareport(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        roleId1 = kByte.ReadInt();
        // Both roles are encoded alike as id, name, rank; time and a one-byte res then close the
        // record.
        roleName1 = kByte.ReadString();
        rank1 = kByte.ReadInt();
        roleId2 = kByte.ReadInt();
        roleName2 = kByte.ReadString();
        rank2 = kByte.ReadInt();
        time = kByte.ReadInt();
        res = kByte.ReadByte();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(roleId1);
        kByte.WriteString(roleName1);
        kByte.WriteInt(rank1);
        kByte.WriteInt(roleId2);
        kByte.WriteString(roleName2);
        kByte.WriteInt(rank2);
        // res is written last as one byte, matching read.
        kByte.WriteInt(time);
        kByte.WriteByte(res);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_attr:ProtoBase{
    public sbyte id;
    public float val;
    public Proto_attr(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        id = kByte.ReadByte();
        // One signed byte id and one float val; Proto_detailItemInfo nests lists of these.
        val = kByte.ReadFloat();
    }
	public override void write(ByteArray kByte){
        kByte.WriteByte(id);
        kByte.WriteFloat(val);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_baptise_attr:ProtoBase{
    public sbyte pos;
    public sbyte id;
    public float val;
    public sbyte lock_stat;
    public Proto_baptise_attr(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        pos = kByte.ReadByte();
        id = kByte.ReadByte();
        // pos, id and lock_stat are single signed bytes around the float val, so the four fields
        // go byte, byte, float, byte.
        val = kByte.ReadFloat();
        lock_stat = kByte.ReadByte();
    }
	public override void write(ByteArray kByte){
        kByte.WriteByte(pos);
        kByte.WriteByte(id);
        kByte.WriteFloat(val);
        kByte.WriteByte(lock_stat);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_chat_logger_info:ProtoBase{
    public int send_roleid;
    public string send_role_name;
    public sbyte send_role_viplv;
    public sbyte send_role_lv;
    public sbyte send_proto_id;
    public string msg_content;
    public int voice_id;
    public int time;
    public Proto_chat_logger_info(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        send_roleid = kByte.ReadInt();
        send_role_name = kByte.ReadString();
        send_role_viplv = kByte.ReadByte();
        send_role_lv = kByte.ReadByte();
        send_proto_id = kByte.ReadByte();
        msg_content = kByte.ReadString();
        voice_id = kByte.ReadInt();
        time = kByte.ReadInt();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(send_roleid);
        kByte.WriteString(send_role_name);
        kByte.WriteByte(send_role_viplv);
        kByte.WriteByte(send_role_lv);
        kByte.WriteByte(send_proto_id);
        kByte.WriteString(msg_content);
        // voice_id and time are the two trailing ints, in that order on both sides.
        kByte.WriteInt(voice_id);
        kByte.WriteInt(time);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_detailItemInfo:ProtoBase{
    public short pos;
    public sbyte isBrief;
    public int protoId;
    public short stack;
    public int roleId;
    public sbyte bind;
    public short slv;
    public int slot1;
    public int slot2;
    public int slot3;
    public int slot4;
    public int slot5;
    public int star;
    public System.Collections.Generic.List<Proto_attr> enchantAttr = new System.Collections.Generic.List<Proto_attr>();
    public System.Collections.Generic.List<Proto_baptise_attr> baptiseAttr = new System.Collections.Generic.List<Proto_baptise_attr>();
    public Proto_detailItemInfo(){
    }
	public override void read(ByteArray kByte){
		// read appends to enchantAttr and baptiseAttr without clearing them, so an item read twice
		// into one instance holds both sets.
		base.read(kByte);
		short count_enchantAttr = 0;
		int i_enchantAttr = 0;
		short count_baptiseAttr = 0;
		int i_baptiseAttr = 0;
        // Thirteen scalar fields precede the two attribute lists, and read and write handle them
        // in the same order.
        pos = kByte.ReadShort();
        isBrief = kByte.ReadByte();
        protoId = kByte.ReadInt();
        stack = kByte.ReadShort();
        roleId = kByte.ReadInt();
        bind = kByte.ReadByte();
        slv = kByte.ReadShort();
        slot1 = kByte.ReadInt();
        slot2 = kByte.ReadInt();
        slot3 = kByte.ReadInt();
        slot4 = kByte.ReadInt();
        slot5 = kByte.ReadInt();
        star = kByte.ReadInt();
        // enchantAttr's count is read right after star, and baptiseAttr's count only after every
        // enchant entry.
        count_enchantAttr = kByte.ReadShort();
        for(i_enchantAttr=0; i_enchantAttr < count_enchantAttr; i_enchantAttr++)
        {
            Proto_attr tmp = new Proto_attr();
            tmp.read(kByte);
            enchantAttr.Add(tmp);
        }
        count_baptiseAttr = kByte.ReadShort();
        for(i_baptiseAttr=0; i_baptiseAttr < count_baptiseAttr; i_baptiseAttr++)
        {
            Proto_baptise_attr tmp = new Proto_baptise_attr();
            tmp.read(kByte);
            baptiseAttr.Add(tmp);
        }
    }
	public override void write(ByteArray kByte){
		short count_enchantAttr = 0;
		int i_enchantAttr = 0;
		short count_baptiseAttr = 0;
		int i_baptiseAttr = 0;
        kByte.WriteShort(pos);
        kByte.WriteByte(isBrief);
        kByte.WriteInt(protoId);
        kByte.WriteShort(stack);
        kByte.WriteInt(roleId);
        kByte.WriteByte(bind);
        kByte.WriteShort(slv);
        kByte.WriteInt(slot1);
        kByte.WriteInt(slot2);
        kByte.WriteInt(slot3);
        kByte.WriteInt(slot4);
        kByte.WriteInt(slot5);
        kByte.WriteInt(star);
        // The count comes from the list and is cast to short. Three entries write 3 and then three
        // records, but a list of 40000 wraps to -25536 and the loop then writes no entries.
        count_enchantAttr=(short)enchantAttr.Count;
        kByte.WriteShort(count_enchantAttr);
        for(i_enchantAttr=0; i_enchantAttr < count_enchantAttr; i_enchantAttr++)
        {
			// Each entry writes itself through the nested record's write, so the list's layout is
			// the count followed by the records back to back.
			enchantAttr[i_enchantAttr].write(kByte);
        }
        count_baptiseAttr=(short)baptiseAttr.Count;
        // baptiseAttr's count is written only after every enchant record, mirroring read.
        kByte.WriteShort(count_baptiseAttr);
        for(i_baptiseAttr=0; i_baptiseAttr < count_baptiseAttr; i_baptiseAttr++)
        {
			baptiseAttr[i_baptiseAttr].write(kByte);
        }
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_myShopItem:ProtoBase{
    public int sid;
    public short num;
    public Proto_myShopItem(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
        sid = kByte.ReadInt();
        // sid is an int and num a short, and write emits them in the same order.
        num = kByte.ReadShort();
    }
	public override void write(ByteArray kByte){
        kByte.WriteInt(sid);
        kByte.WriteShort(num);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_p_5v5_info:ProtoBase{
    public int gid;
    public sbyte force;
    public System.Collections.Generic.List<int> owners = new System.Collections.Generic.List<int>();
    public short progress;
    public Proto_p_5v5_info(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_owners = 0;
		int i_owners = 0;
		int tmp_owners;
        gid = kByte.ReadInt();
        // force is a single signed byte between gid and the owners count.
        force = kByte.ReadByte();
        // owners is a list of plain ints with a short count, and progress follows the last owner
        // rather than preceding the list.
        count_owners = kByte.ReadShort();
        for(i_owners=0; i_owners < count_owners; i_owners++)
        {
            tmp_owners = kByte.ReadInt();
            owners.Add(tmp_owners);
        }
        progress = kByte.ReadShort();
    }
	public override void write(ByteArray kByte){
		short count_owners = 0;
		int i_owners = 0;
        kByte.WriteInt(gid);
        kByte.WriteByte(force);
        // The same short cast applies: an owners.Count of 2 writes 2, then the two ints, then
        // progress.
        count_owners=(short)owners.Count;
        kByte.WriteShort(count_owners);
        for(i_owners=0; i_owners < count_owners; i_owners++)
        {
            kByte.WriteInt(owners[i_owners]);
        }
        kByte.WriteShort(progress);
    }
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
public class Proto_p_5v5_member:ProtoBase{
    public int roleId;
    public string roleName;
    public sbyte lv;
    public int btscore;
    public System.Collections.Generic.List<Proto_p_machine_info> machineInfo = new System.Collections.Generic.List<Proto_p_machine_info>();
    public Proto_p_5v5_member(){
    }
	public override void read(ByteArray kByte){
		base.read(kByte);
		short count_machineInfo = 0;
		int i_machineInfo = 0;
        roleId = kByte.ReadInt();
        roleName = kByte.ReadString();
        // roleName is the only string, and lv is a signed byte between it and btscore.
        lv = kByte.ReadByte();
        btscore = kByte.ReadInt();
        // machineInfo's count follows btscore, and each Proto_p_machine_info reads its own bytes
        // from the same buffer.
        count_machineInfo = kByte.ReadShort();
        for(i_machineInfo=0; i_machineInfo < count_machineInfo; i_machineInfo++)
        {
            Proto_p_machine_info tmp = new Proto_p_machine_info();
            tmp.read(kByte);
            machineInfo.Add(tmp);
        }
    }
	public override void write(ByteArray kByte){
		short count_machineInfo = 0;
		int i_machineInfo = 0;
        kByte.WriteInt(roleId);
        kByte.WriteString(roleName);
        kByte.WriteByte(lv);
        kByte.WriteInt(btscore);
        count_machineInfo=(short)machineInfo.Count;
        kByte.WriteShort(count_machineInfo);
        for(i_machineInfo=0; i_machineInfo < count_machineInfo; i_machineInfo++)
        {
			// Entries write themselves in list order, which matches the order read appended them.
			machineInfo[i_machineInfo].write(kByte);
        }
    }
    /// <summary>
    /// FULL_NAME holds this class's full name via the static constructor's declaring type.
    /// </summary>
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
};
