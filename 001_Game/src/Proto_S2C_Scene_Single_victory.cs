/// <summary>
/// Decodes a victory message: sceneProto and vicLv, then three Proto_p_award_info lists, awards,
/// drops and vicLvAwards, each behind its own short count, and finally the signed byte condition,
/// which is declared beside vicLv but read last.
/// </summary>
public class Proto_S2C_Scene_Single_victory : ProtoBase {
    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
        public short sceneProto;
    public sbyte vicLv;
    public sbyte condition;
    public System.Collections.Generic.List<Proto_p_award_info> awards = new System.Collections.Generic.List<Proto_p_award_info>();

    public System.Collections.Generic.List<Proto_p_award_info> drops = new System.Collections.Generic.List<Proto_p_award_info>();

    public System.Collections.Generic.List<Proto_p_award_info> vicLvAwards = new System.Collections.Generic.List<Proto_p_award_info>();

    public Proto_S2C_Scene_Single_victory() {
        m_ModId = 2;
        m_MsgId = 15;
        m_ProtoId = 527;
    }
    public override void read(Engine.ByteArray kByte) {
        base.read(kByte);
        short awardsCnt = 0;
        int i = 0;
        short dropsCnt = 0;
        int j = 0;
        short vicLvAwardsCnt = 0;
        int k = 0;

            // sceneProto and vicLv come before any list; vicLv is a signed byte, so it ranges from
            // -128 to 127.
            sceneProto = kByte.ReadShort();
            vicLv = kByte.ReadByte();
            awardsCnt = kByte.ReadShort();
            i = 0;
            for(;i<awardsCnt;i++){
                Proto_p_award_info award = new Proto_p_award_info();
                award.read(kByte);
                awards.Add(award);
            }
            // The drops count is found only after every award has parsed itself; with awardsCnt 2
            // it follows the second award's last byte.
            dropsCnt = kByte.ReadShort();
            j = 0;
            for(;j<dropsCnt;j++){
                Proto_p_award_info drop = new Proto_p_award_info();
                drop.read(kByte);
                drops.Add(drop);
            }
            vicLvAwardsCnt = kByte.ReadShort();
            k = 0;
            for(;k<vicLvAwardsCnt;k++){
                Proto_p_award_info vicLvAward = new Proto_p_award_info();
                vicLvAward.read(kByte);
                vicLvAwards.Add(vicLvAward);
            }
            // Moving this read up beside vicLv would take its byte from the awards count and
            // misalign all three lists.
            condition = kByte.ReadByte();
    }
}
