/// <summary>
/// Decodes a skill-impact message made of an int roleId followed by twenty independent lists: gid,
/// skillId, skillLv and groupId, then sixteen float lists from dircX to dam_addition. Each list is
/// preceded by its own short count and read completely before the next count, so the fields'
/// declaration order is also the wire order. The counts are never compared, so code that treats the
/// lists as columns, taking gid[i] with att[i], has to check each Count first.
/// </summary>
public class Proto_S2C_Scene_Skill_impact : ProtoBase {
    /// <summary>
    /// GetCurrentMethod runs inside this class's static initializer, so DeclaringType is the class
    /// itself and FULL_NAME holds its full type name.
    /// </summary>
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public int roleId;
    public System.Collections.Generic.List<int> gid = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int> skillId = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<sbyte> skillLv = new System.Collections.Generic.List<sbyte>();
    public System.Collections.Generic.List<int> groupId = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<float> dircX = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> dircZ = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> posX = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> posY = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> posZ = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> srcX = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> srcY = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> srcZ = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> att = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> crit = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> poji = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> anti_block = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> crit_dam_inc = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> dam_inc = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> pvp = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> dam_addition = new System.Collections.Generic.List<float>();

    public Proto_S2C_Scene_Skill_impact() {
        m_ModId = 2;
        m_MsgId = 54;
        m_ProtoId = 566;
    }
    public override void read(Engine.ByteArray kByte) {
        // ProtoBase.read runs first and consumes its part of the buffer, so roleId is taken from
        // the bytes that follow.
        base.read(kByte);
        // Each list has its own count and loop index; the index variables differ only in name, and
        // each is reset to zero just before its loop.
        short gidCnt = 0;
        int i = 0;
        short skillIdCnt = 0;
        int j = 0;
        short skillLvCnt = 0;
        int k = 0;
        short groupIdCnt = 0;
        int l = 0;
        short dircXCnt = 0;
        int m = 0;
        short dircZCnt = 0;
        int n = 0;
        short posXCnt = 0;
        int posXIdx = 0;
        short posYCnt = 0;
        int posYIdx = 0;
        short posZCnt = 0;
        int posZIdx = 0;
        short srcXCnt = 0;
        int srcXIdx = 0;
        short srcYCnt = 0;
        int srcYIdx = 0;
        short srcZCnt = 0;
        int srcZIdx = 0;
        short attCnt = 0;
        int attIdx = 0;
        short critCnt = 0;
        int critIdx = 0;
        short pojiCnt = 0;
        int pojiIdx = 0;
        short anti_blockCnt = 0;
        int anti_blockIdx = 0;
        short crit_dam_incCnt = 0;
        int crit_dam_incIdx = 0;
        short dam_incCnt = 0;
        int dam_incIdx = 0;
        short pvpCnt = 0;
        int pvpIdx = 0;
        short dam_additionCnt = 0;
        int dam_additionIdx = 0;

            // roleId is a single int and the only field here that is not a list.
            roleId = kByte.ReadInt();
            // With gidCnt 3, three ints are appended to gid and the next short read becomes
            // skillIdCnt.
            gidCnt = kByte.ReadShort();
            i = 0;
            for(;i<gidCnt;i++){
                gid.Add(kByte.ReadInt());
            }
            skillIdCnt = kByte.ReadShort();
            j = 0;
            for(;j<skillIdCnt;j++){
                skillId.Add(kByte.ReadInt());
            }
            // skillLv entries come from ReadByte as sbyte, so values above 127 cannot be carried.
            skillLvCnt = kByte.ReadShort();
            k = 0;
            for(;k<skillLvCnt;k++){
                skillLv.Add(kByte.ReadByte());
            }
            // groupId holds ints, like gid and skillId; from dircX onward every list holds floats.
            groupIdCnt = kByte.ReadShort();
            l = 0;
            for(;l<groupIdCnt;l++){
                groupId.Add(kByte.ReadInt());
            }
            // A count of zero or below skips its loop, so an empty list takes only its count on
            // the wire.
            dircXCnt = kByte.ReadShort();
            m = 0;
            for(;m<dircXCnt;m++){
                dircX.Add(kByte.ReadFloat());
            }
            dircZCnt = kByte.ReadShort();
            n = 0;
            for(;n<dircZCnt;n++){
                dircZ.Add(kByte.ReadFloat());
            }
            // The position, source and remaining lists follow the same count-then-values pattern
            // with no separators, so one miscounted list shifts every later list.
            posXCnt = kByte.ReadShort();
            posXIdx = 0;
            for(;posXIdx<posXCnt;posXIdx++){
                posX.Add(kByte.ReadFloat());
            }
            posYCnt = kByte.ReadShort();
            posYIdx = 0;
            for(;posYIdx<posYCnt;posYIdx++){
                posY.Add(kByte.ReadFloat());
            }
            posZCnt = kByte.ReadShort();
            posZIdx = 0;
            for(;posZIdx<posZCnt;posZIdx++){
                posZ.Add(kByte.ReadFloat());
            }
            // srcX, srcY and srcZ are read as three separate lists rather than as one list of
            // points, each with its own count.
            srcXCnt = kByte.ReadShort();
            srcXIdx = 0;
            for(;srcXIdx<srcXCnt;srcXIdx++){
                srcX.Add(kByte.ReadFloat());
            }
            srcYCnt = kByte.ReadShort();
            srcYIdx = 0;
            for(;srcYIdx<srcYCnt;srcYIdx++){
                srcY.Add(kByte.ReadFloat());
            }
            srcZCnt = kByte.ReadShort();
            srcZIdx = 0;
            for(;srcZIdx<srcZCnt;srcZIdx++){
                srcZ.Add(kByte.ReadFloat());
            }
            // read appends to lists created with the message, so calling it twice on one instance
            // keeps the earlier entries.
            attCnt = kByte.ReadShort();
            attIdx = 0;
            for(;attIdx<attCnt;attIdx++){
                att.Add(kByte.ReadFloat());
            }
            critCnt = kByte.ReadShort();
            critIdx = 0;
            for(;critIdx<critCnt;critIdx++){
                crit.Add(kByte.ReadFloat());
            }
            // The largest count a short can hold is 32767, which bounds every list in this
            // message.
            pojiCnt = kByte.ReadShort();
            pojiIdx = 0;
            for(;pojiIdx<pojiCnt;pojiIdx++){
                poji.Add(kByte.ReadFloat());
            }
            anti_blockCnt = kByte.ReadShort();
            anti_blockIdx = 0;
            for(;anti_blockIdx<anti_blockCnt;anti_blockIdx++){
                anti_block.Add(kByte.ReadFloat());
            }
            crit_dam_incCnt = kByte.ReadShort();
            crit_dam_incIdx = 0;
            for(;crit_dam_incIdx<crit_dam_incCnt;crit_dam_incIdx++){
                crit_dam_inc.Add(kByte.ReadFloat());
            }
            dam_incCnt = kByte.ReadShort();
            dam_incIdx = 0;
            for(;dam_incIdx<dam_incCnt;dam_incIdx++){
                dam_inc.Add(kByte.ReadFloat());
            }
            // pvp is read like the other float lists; no branch here depends on any value read.
            pvpCnt = kByte.ReadShort();
            pvpIdx = 0;
            for(;pvpIdx<pvpCnt;pvpIdx++){
                pvp.Add(kByte.ReadFloat());
            }
            // dam_addition is the last list; no field is read after it.
            dam_additionCnt = kByte.ReadShort();
            dam_additionIdx = 0;
            for(;dam_additionIdx<dam_additionCnt;dam_additionIdx++){
                dam_addition.Add(kByte.ReadFloat());
            }
    }
}
