/*
 * Client-side model of the player's role. It loads role config tables into lookup dictionaries,
 * takes login and scene snapshots, and keeps attributes, money, level and experience, equipment
 * and bag in step with server messages through handlers registered in the constructor. Each
 * handler updates its state and then broadcasts C# and/or Lua events through GameDispatcher, often
 * also switching main-view reminders on or off. Item positions above 1000 live in m_dicEquip and
 * lower positions in m_dicBagDetail. The Parse* methods and InitRoleInfo must run before
 * InitRoleEquip and before any experience change arrives, because default weapons and level-up
 * sums read those tables and the stored proto id; Destruct clears most per-session state.
 */
using Proto;
using System;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using ProtoEnums;
using UnityEngine;
public class RoleModel:BaseModel
{
    /// <summary>
    /// Attribute rows indexed first by proto id and then by level, built by ParseConfig;
    /// GetAttributeVo needs both keys to match to return a row.
    /// </summary>
    private Dictionary<int, Dictionary<int, RoleAttributeVo>> m_roleAttrDic;
    /// <summary>
    /// Proto table loaded by ParseRoleProto; CreateDefaultWeapon reads the equip109/equip110 fields
    /// of the current proto from it.
    /// </summary>
    private Dictionary<int, RoleProtoVo> m_roleProtoDic;
    /// <summary>
    /// Level-to-row table from ParseExpConfig. OnExprChange indexes it directly for every level it
    /// crosses, so a level absent here throws there, while GetRoleExpConfig returns null for the
    /// same level.
    /// </summary>
    private Dictionary<int, RoleExpVo> m_roleExpDic;
    /// <summary>
    /// Created empty in the constructor so GetAttrFactor answers 0 before ParseRoleAttrFactor
    /// replaces it with the loaded table.
    /// </summary>
    private Dictionary<int, RoleAttrFactorVo> m_roleAttrFactor;
    private Dictionary<int, CarrierVo> m_carrierDic;
    /// <summary>
    /// Filled by ParseRoleBattleLevelConfig and read only through GetBattleLevelVo.
    /// </summary>
    private Dictionary<int, BattleLevelVo> m_battleLevelDic;
    //角色基本信息
    private int m_iRoleId;
    private int m_iProtoId;
    /// <summary>
    /// Three parallel arrays indexed by attribute id 0 to 25. OnAttrNotice keeps m_AttrFinal[id]
    /// equal to m_AttrFixed[id] * (1 + m_AttrPercent[id]) for each id it receives; Destruct zeroes
    /// all three.
    /// </summary>
    private float[] m_AttrFixed = new float[26];
    private float[] m_AttrPercent = new float[26];
    private float[] m_AttrFinal = new float[26];

    private string m_Name;
    private int m_iSceneId;
    private int m_iSceneType;
    /// <summary>
    /// Entry position, first set from the login snapshot and overwritten by each EnterSceneInfo
    /// call.
    /// </summary>
    private float m_EnterPosX;
    private float m_EnterPosY;
    private float m_EnterPosZ;

	private int m_GuildId;
	private string m_GuildName;
	private sbyte m_GuildLv;
	private sbyte m_GuildPost;

    private sbyte m_Epos;//帮派战职位

    private int m_Vigour;//角色当前活力值
    private int m_VigourBuy;//当日已购买活力次数
    private int m_VigourCount;//活力保留时间

    private int m_iVipLv;//VIP等级

    /// <summary>
    /// Cast straight from the login integer in InitRoleInfo; the setter lets other code change it
    /// afterwards.
    /// </summary>
    private RoleConst.AUTO_FIGHT_STATE m_enumAutoFightState;//自动战斗开关
    private Proto_p_human_avatar_info m_Avatar;//外观信息
    //外观
    private int m_BodyPrefabId;
    private int m_HeadPrefabId;
    private int m_gunPrefabId;
    private int m_wingPrefabId;
    //人物等级
    private int m_iLv;
    //人物当前经验
    private int m_iExp;
    //人物攻防血战力值
    private int m_iBtscore;
    private int m_force;//阵营
    /// <summary>
    /// Score before and after the last change, captured by OnAttrNotice only when the score
    /// actually differs; the pair is handed to PowerUpImage.
    /// </summary>
    private int m_iBeforBtScore;
    private int m_iAfterBtScore;

    //装备的分别为战斗武器 采集武器
    private Dictionary<int, Proto_detailItemInfo> m_dicEquip;//装备列表
    //背包 
    private Dictionary<int, Proto_detailItemInfo> m_dicBagDetail;
    //货币列表
    private Dictionary<int, int> m_dicMoney;
    //属性比对
    private Dictionary<int, float> m_dicItemDetail;
    //套装属性
    private Dictionary<int, float> m_dicSuitAttr;
    //LevelUpEventParam
    private LuaEventParams.LevelUpEventParam m_levelUpEventParam;
    /// <summary>
    /// Looked up once here; if the canvas does not exist yet this stays null, and
    /// On_ID_S2C_Login_ServError looks it up again before using it.
    /// </summary>
    private GameObject m_uiCanvas;
    public RoleModel():base()
    {
        m_dicEquip = new Dictionary<int, Proto_detailItemInfo>();
        m_dicBagDetail = new Dictionary<int, Proto_detailItemInfo>();
        // Created here and cleared by Destruct; GetRoleSuitAttr builds its own dictionaries
        // instead of filling this one.
        m_dicSuitAttr = new Dictionary<int, float>();
        m_roleAttrFactor = new Dictionary<int, RoleAttrFactorVo>();
        // The parameter object is created once and reused: OnExprChange fills it on each level
        // change and ClearLevelUpEvenParam resets it in place.
        m_levelUpEventParam = new LuaEventParams.LevelUpEventParam();
        // -1 is the same value ClearLevelUpEvenParam writes into Lv, so the object starts in its
        // reset state.
        m_levelUpEventParam.Lv = -1;
        // Money ids must exist before any handler writes through the dictionary indexer;
        // registerMoney seeds them before InitRoleInfo assigns the login amounts.
        registerMoney();
        // The handlers registered here are live from construction onward; the bag snapshot
        // listener is registered separately, by InitRoleAttr.
        AddEventListener();
        m_uiCanvas = GameObject.Find("UGUIRootCanvas");
    }
    private void AddEventListener()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Login_ServError, On_ID_S2C_Login_ServError);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Common_Send_info, On_ID_S2C_Common_Send_info);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetItemInfo, On_S2C_Bag_RetItemInfo);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_ItemPosChange, On_S2C_Bag_ItemPosChange);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_MoneyUpdate, On_S2C_Role_MoneyUpdate);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetItemStren, OnItemStrength);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_ExprChange, OnExprChange);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetBaptise, OnRetBaptise);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetBaptiseLock, OnRetBaptiseLock);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_VigourInfo, OnVigourInfo);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_AttrNotice, OnAttrNotice);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Role_RetBuyVigour, retBuyVigour);
    }
    private void OnAttrNotice(ProtoBase protoData)
    {
        // Each change carries an id and a value: ids below 100 set the fixed part of that id, ids
        // of 100 and up set the percent part of id - 100. Example: id 103 with val 0.2 and
        // m_AttrFixed[3] = 50 gives m_AttrPercent[3] = 0.2 and m_AttrFinal[3] = 50 * 1.2 = 60.
        // Fixed ids of 26 or more, and percent ids of 126 or more, fall outside the 26-entry
        // arrays and throw.
        Proto_S2C_Role_AttrNotice proto = protoData as Proto_S2C_Role_AttrNotice;
        for (int x = 0; x < proto.attrChange.Count; x++)
        {
            int id = proto.attrChange[x].id;
            float val = proto.attrChange[x].val;

            if (id < 100)
            {
                m_AttrFixed[id] = val;

            }
            else
            {
                id -= 100;
                m_AttrPercent[id] = val;
            }
            // Recomputed after either part changes, using the other part's last stored value, so a
            // notice that carries only the percent still yields a correct final value.
            m_AttrFinal[id] = m_AttrFixed[id] * (1 + m_AttrPercent[id]);
        }
        // The main role in the scene takes the new attributes, keeping its HP and what its running buffs add.
        SceneBase scene = SceneController.Instance.CurrentScene;
        if (scene != null && scene.mainRole != null) scene.mainRole.UpdateRoleAttrs();
        // The Lua attribute event goes out before the score comparison, so it fires even when the
        // battle score is unchanged.
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ROLE_ATTR_UPDATE);
        // Score events are sent only when the new score differs, and the before/after fields are
        // written first so listeners and the popup see the new pair.
        if (m_iBtscore != proto.btscore)
        {
            m_iBeforBtScore = m_iBtscore;
            m_iBtscore = proto.btscore;
            m_iAfterBtScore = m_iBtscore;
            GameDispatcher.Dispatch(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_BTSCORE, proto);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ROLE_EVENT_UPDATE_BTSCORE, proto);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ROLE_BTSCORE_UPDATE_ONCE);
            // A previous score of 0, as after construction or after Destruct, skips the power-up
            // popup, so the first score received never animates up from zero.
            if (m_iBeforBtScore == 0)
            {
            }
            else
            {
                PowerUpImage.ShowPowerUp(m_iBeforBtScore, m_iAfterBtScore);
            }
        }
    }
    private void OnConfirm(object obj)
    {
        bool isSingleCopy = DataEntry.sceneModel.isSingleCopy;
        int reliveTimes = DataEntry.sceneModel.ReliveCounted;
        SceneVo sceneVo = DataEntry.sceneModel.GetSceneVo(DataEntry.roleModel.SceneId);
        // The relive limit comes from the current scene's config row; once the count reaches it
        // the request is sent with 0.
        int max_relive_times = sceneVo.relive_num;
        if (reliveTimes >= max_relive_times)
        {
            QuickTips.ShowQuickTips("复活次数已超过最大次数", new Color(1, 1, 1));
            ProtoRequest.ReqRelivePlayer(0);
        }
        else 
        {
            int curTimes = reliveTimes;
            int deltaDiamond = DataEntry.copyAwardModel.GetCopyConsDiamond(sceneVo.stype);
            // Cost grows linearly with the relives already used: with 2 used and 20 per relive,
            // the total is (2 + 1) * 20 = 60.
            int totalDiamond = (curTimes + 1) * deltaDiamond;
            // IsRealGold returns true when REAL_GOLD plus DIAMOND is below the cost, so true here
            // is the case where the player cannot pay and 0 is sent.
            if (IsRealGold(totalDiamond))
            {
                QuickTips.ShowGreenQuickTips("您的钻石不足，无法复活");
                ProtoRequest.ReqRelivePlayer(0);
            }
            else
            {
                // Sends 1, then revives the main role locally and sets the player state to NORMAL
                // right away, without waiting for a reply.
                ProtoRequest.ReqRelivePlayer(1);
                EntityMainRole.Instance.ReLife();//复活
                GlobalStateManager.PlayerState = GlobalState.PlayerState.NORMAL;
            }
        }
    }

    private void OnCancle(object obj)
    {
        // Sends the same 0 request as the refusal paths in OnConfirm.
        ProtoRequest.ReqRelivePlayer(0);
    }
    private void registerMoney()
    {
        m_dicMoney = new Dictionary<int, int>();
        // Seeds ids 1 through 10 with zero. On_S2C_Role_MoneyUpdate reads with the indexer, so an
        // id outside this range throws there.
        for (int i = 1; i <= 10; i++)
        {
            m_dicMoney.Add(i, 0);
        }
    }
    //解析角色人物阵营信息
    public void ParseRoleCarrierConfig(string tableName, string errorTips)
    {
        // Each Parse call replaces the whole dictionary, so the getter for that table returns rows
        // from the most recent load.
        m_carrierDic = TextReader.ReadConfigs<int, CarrierVo>(tableName, errorTips);
    }
    //解析关卡基础信息
    public void ParseRoleBattleLevelConfig(string tableName, string errorTips)
    {
        m_battleLevelDic = TextReader.ReadConfigs<int, BattleLevelVo>(tableName, errorTips);
    }
    public void ParseRoleAttrFactor(string tableName, string errorTips)
    {
        m_roleAttrFactor = TextReader.ReadConfigs<int, RoleAttrFactorVo>(tableName, errorTips);
        DamSettle st = DamSettle.Instance;
    }
    public void ParseRoleProto(string tableName, string errorTips)
    {
        m_roleProtoDic = TextReader.ReadConfigs<int, RoleProtoVo>(tableName, errorTips);
    }
    public void ParseConfig(string tableName, string errorTips)
    {
        // tableName and errorTips are not read here: the rows come from DataManager's already
        // loaded list and are grouped into m_roleAttrDic by the protoId and lv fields.
        List<RoleAttributeVo> list = DataManager.Instance.GetConfigVoList<RoleAttributeVo>();
        
        m_roleAttrDic = GameTools.List2Dictionary<int, int, RoleAttributeVo>(list, "protoId", "lv");
    }
    public void ParseExpConfig(string tableName, string errorTips)
    {
        m_roleExpDic = TextReader.ReadConfigs<int, RoleExpVo>(tableName, errorTips);
        // Each exp row gets its sysName split into sysNameList once, at load time.
        foreach (KeyValuePair<int, RoleExpVo> pair in m_roleExpDic)
        {
            ParsStr(pair.Value.sysName, out pair.Value.sysNameList);
        }
    }
    private void ParsStr(string srcStr, out List<string> StrList)
    {
        // A new list is always assigned, so a null sysName yields an empty list rather than null.
        // Example: "a|b" gives ["a", "b"].
        StrList = new List<string>();
        if (srcStr == null)
        {

        }
        else
        {
            string[] DevideByOr = srcStr.Split(new char[] { '|' });
            for (int i = 0; i < DevideByOr.Length; i++)
            {
                StrList.Add(DevideByOr[i]);
            }
        }
    }
    public RoleProtoVo GetRoleProtoVo(int protoId)
    {
        return m_roleProtoDic.GetValue(protoId);
    }
    public RoleProtoVo GetRoleProtoVoByOrderId(int orderId)
    {
        // Linear scan that returns the first row with a matching orderid in dictionary enumeration
        // order, or null when none matches.
        foreach (var vo in m_roleProtoDic)
        {
            if (vo.Value.orderid == orderId)
            {
                return vo.Value;
            }

        }
        return null;
    }
    //人物Vo
    public RoleAttributeVo GetAttributeVo(int iProtoId, int iLv)
    {
        RoleAttributeVo vo = null;
        Dictionary<int, RoleAttributeVo> lvDic = null;
        // TryGetValue does not throw, so an unknown proto id or level yields null instead of an
        // exception.
        m_roleAttrDic.TryGetValue(iProtoId, out lvDic);
        if (lvDic != null)
        {
            lvDic.TryGetValue(iLv, out vo);
        }
        return vo;
    }
    //等级经验表
    public RoleExpVo GetRoleExpConfig(int lv)
    {
        // Null for an unknown level.
        if (m_roleExpDic.ContainsKey(lv))
        { 
            return m_roleExpDic[lv];
        }
        return null;
    }
    public CarrierVo GetCarrierVo(int id)
    {
        return m_carrierDic.GetValue(id);
    }

    public BattleLevelVo GetBattleLevelVo(int level)
    {
        return m_battleLevelDic.GetValue(level);
    }

    //初始化天下信息
    public void InitRoleInfo(Proto_S2C_Login_RoleBaseInfo roleInfo)
    {
        // Copies the login snapshot. It has to run before InitRoleEquip, because
        // CreateDefaultWeapon reads m_iProtoId and m_iRoleId set here.
        m_iRoleId = roleInfo.roleId;
        m_iProtoId = roleInfo.roleProto;
        m_Name = roleInfo.roleName;
        m_iLv = roleInfo.lv;
        m_iExp = roleInfo.expr;
        m_Avatar = roleInfo.avatar;
        m_BodyPrefabId = roleInfo.avatar.body;
        m_HeadPrefabId = roleInfo.avatar.head;
        m_gunPrefabId = roleInfo.avatar.gun;
        m_wingPrefabId = roleInfo.avatar.wing;
        m_iSceneId = roleInfo.mapId;
        m_EnterPosX = roleInfo.posX;
        m_EnterPosY = roleInfo.posY;
        m_EnterPosZ = roleInfo.posZ;
        m_GuildId = roleInfo.guild_id;
        m_GuildName = roleInfo.guild_name;
        m_GuildLv = roleInfo.guild_lv;
        m_GuildPost = roleInfo.guild_post;
        m_Vigour = roleInfo.vigour;
        m_iVipLv = roleInfo.vip_lv;
        m_enumAutoFightState = (RoleConst.AUTO_FIGHT_STATE)roleInfo.is_auto_fight;
        // Fixed starting values; EnterSceneInfo overwrites m_force with the scene's value, while
        // m_Epos changes only through its property.
        m_force = 11;
        m_Epos = 1;

        m_dicMoney[(int)MoneyConst.GOLD] = roleInfo.gold;
        // The DIAMOND slot holds the login's bindGold; IsRealGold adds it to REAL_GOLD when
        // checking whether a cost can be paid.
        m_dicMoney[(int)MoneyConst.DIAMOND] = roleInfo.bindGold;
        m_dicMoney[(int)MoneyConst.REAL_GOLD] = roleInfo.realGold;
        m_dicMoney[(int)MoneyConst.HONOR_GOLD] = roleInfo.honorGold;
        // Vigour is stored twice: in m_Vigour and as the VIGOUR money entry. OnExprChange reads
        // the money entry, and retBuyVigour updates only m_Vigour.
        m_dicMoney[(int)MoneyConst.VIGOUR] = roleInfo.vigour;
        m_dicMoney[(int)MoneyConst.GUILD_GOLD] = roleInfo.guildGold;
        // Writes the login guid onto the shared socket object.
        NetSocketManager.Instance.mNetSocket.m_guid = roleInfo.guid;
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_ROLE_INFO);

    }

    public void EnterSceneInfo(Proto_S2C_Scene_Enter_scene proto)
    {
        m_EnterPosX = proto.posX;
        m_EnterPosY = proto.posY;
        m_EnterPosZ = proto.posZ;
        m_force = proto.force;
        m_iSceneId = proto.sceneProto;
        // The scene's force is pushed to the main role's camp here, and a judger value above zero
        // marks it as judge.
        EntityMainRole.Instance.camp = m_force;
        EntityMainRole.Instance.IsJudge = proto.judger > 0 ? true : false;
    }

    public void InitRoleEquip(Proto_S2C_Role_RetRolePanel equipInfo)
    {
        // Position 0 is skipped and the first item at each position wins. Existing entries are not
        // cleared, so a second call only adds positions that are not already present.
        for (int i = 0; i < equipInfo.itemList.Count; i++)
        {
            Proto_detailItemInfo itemInfo = equipInfo.itemList[i];
            if (itemInfo.pos == 0)
            {
                continue;
            }
            if (!m_dicEquip.ContainsKey(itemInfo.pos))
            {
                m_dicEquip.Add(itemInfo.pos,itemInfo);
            }
        }
        // Makes sure position 1009 holds an entry; the Weapon property reads it with no null
        // check.
        InitRoleWeapon(1009);
    }
    public void InitRoleWeapon(int pos)
    {
        // Three cases fall back to a default: no item at the position, an item whose proto the
        // item model does not know, or an item with no weapon config. Only a resolvable weapon
        // leaves the server item in place.
        Proto_detailItemInfo itemInfo = m_dicEquip.GetValue(pos);
        if (itemInfo == null)
        {
            CreateDefaultWeapon(pos);
        }
        else
        {
            var itemVo = DataEntry.itemModel.GetItemVo(itemInfo.protoId);
            if (itemVo == null)
            {
                CreateDefaultWeapon(pos);
            }
            else
            {
                var weaponVo = DataEntry.weaponModel.GetWeaponConfig(itemVo.objId);
                if (weaponVo == null)
                {
                    CreateDefaultWeapon(pos);
                }
            }
        }
    }

    //创建装备
    private void CreateDefaultWeapon(int pos)
    {
        Proto_detailItemInfo equipInfo = new Proto_detailItemInfo();
        equipInfo.pos = (short)pos;
        // Only position 1009 takes equip109; any other position takes equip110. GetRoleProtoVo
        // must find m_iProtoId, so ParseRoleProto and InitRoleInfo must already have run.
        equipInfo.protoId = pos == 1009 ? GetRoleProtoVo(m_iProtoId).equip109 : GetRoleProtoVo(m_iProtoId).equip110;
        equipInfo.roleId = m_iRoleId;
        equipInfo.stack = 1;
        // The indexer overwrites any server item already stored at the position.
        m_dicEquip[pos] = equipInfo;
    }

    //初始化背包信息
    public void InitRoleBag(Proto_S2C_Bag_RetBagInfo bagInfo)
    {
        // A full replace. Positions above 1000 are dropped because they belong in m_dicEquip, and
        // for a repeated position the first entry is kept.
        m_dicBagDetail.Clear();
        for (int i = 0; i < bagInfo.itemList.Count; i++)
        {
            Proto_detailItemInfo itemInfo = bagInfo.itemList[i];
            if (itemInfo.pos > 1000)
            {
                continue;
            }
            if (m_dicBagDetail.ContainsKey(itemInfo.pos))
            {
                continue;
            }
            m_dicBagDetail.Add(itemInfo.pos, itemInfo);
        }
        // Bag listeners are told after the whole dictionary has been rebuilt, never part-way
        // through.
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_BAG_EVENT_BAG_INFO);
        // Reminder 11019 is switched on at 80 or more bag entries and off below that, the same
        // rule used after position changes; 80 is also the figure GetBagRemaindNum counts down
        // from.
        if (m_dicBagDetail.Count >= 80)
        {
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11019);
        }
        else
        {
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_OFF, 11019);
        }
    }
    //初始化角色属性
    public void InitRoleAttr()
    {
        // Bag snapshots reach InitRoleBag only after this has been called, unlike the handlers set
        // up in the constructor.
        InitSocketListener();
    }
    private void InitSocketListener()
    {
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Bag_RetBagInfo, OnBagData);
    }
    private void On_ID_S2C_Login_ServError(ProtoBase protocalData)
    {
        Proto_S2C_Login_ServError proto = protocalData as Proto_S2C_Login_ServError;
        // Code 522 gets no red tip, but it is still broadcast to C# and Lua listeners like every
        // other code.
        if (proto.code != 522)
        {
            QuickTips.ShowRedQuickTips(Singleton<ProtoErrorMap>.GetInstance().GetErrorMsg(proto.code) + "!");
        }
        GameDispatcher.Dispatch(CSharpGameEvent.GLOBAL_ERROR_CODE_BROADCAST, proto);
        GameDispatcher.DispatchToLua(CSharpGameEvent.GLOBAL_ERROR_CODE_BROADCAST, proto);
        // Codes 130 and 131 also open a one-button alert whose callback resets the account through
        // SwitchAccountReset(false).
        if (proto.code == 130 || proto.code == 131)
        {
            AlertManager.GetInstance().ShowAlertWithOneButton(Singleton<ProtoErrorMap>.GetInstance().GetErrorMsg(proto.code) + "!",
                true, delegate(object kObject)
                {
                    SceneController.Instance.SwitchAccountReset(false);
                }, null, "重新登录", "");
        }
        // The canvas is looked up again if the constructor did not find it, and the LoadingMask
        // under it is hidden after every server error.
        if (m_uiCanvas == null)
        {
            m_uiCanvas = GameObject.Find("UGUIRootCanvas");
        }
        m_uiCanvas.transform.FindChild("LoadingMask").gameObject.SetActiveExt(false);
    }
    private void On_ID_S2C_Common_Send_info(ProtoBase protocolData)
    {
        Proto_S2C_Common_Send_info proto = protocolData as Proto_S2C_Common_Send_info;
    }
    private void OnExprChange(ProtoBase protoData)
    {
        //海传变化可能会引起经验变化，经验变化可能会引起人物等级变化，需要按照如下顺序发起事件
        Proto_S2C_Role_ExprChange proto = protoData as Proto_S2C_Role_ExprChange;

        // The old values are kept so the events and the experience tip can report what changed.
        int oldLv = m_iLv;
        int oldExp = m_iExp;
        m_iLv = proto.lv;
        m_iExp = proto.expr;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_UPDATE_LV_EXPR, proto);
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_UPDATE_LV_EXPR);
        DispatchExpUpdateEvent(oldExp, m_iExp, oldLv, m_iLv);
        // Same level: the tip shows the gain, e.g. 300 to 450 shows "经验 +150". A change that
        // crosses a level shows no tip and fills m_levelUpEventParam instead.
        if (oldLv == m_iLv)
        {
            Color color = ColorManager.GetInstance().GetMoneyColor((int)MoneyConst.EXPR);
            QuickTips.ShowQuickTips("经验 +" + (m_iExp - oldExp), color);
        }
        else
        {
            SceneFight.m_NewbieLevelUp = proto.lv;
            m_levelUpEventParam.oldLv = oldLv;
            m_levelUpEventParam.Lv = proto.lv;
            m_levelUpEventParam.curPower = m_dicMoney[(int)MoneyConst.VIGOUR];
            int nextPower = 0;
            // Adds vitGive for each level gained, not counting the old one: going from 10 to 12
            // adds the rows for 11 and 12. nextPower is the current VIGOUR money plus that sum.
            // Every level in the range, and oldLv itself, must be in m_roleExpDic or the indexer
            // throws.
            for (int i = oldLv + 1; i <= proto.lv; i++)
            {
                nextPower += m_roleExpDic[i].vitGive;
            }
            m_levelUpEventParam.nextPower = m_dicMoney[(int)MoneyConst.VIGOUR] + nextPower;
            m_levelUpEventParam.curPowerLimit = m_roleExpDic[oldLv].vitCeiling;
            m_levelUpEventParam.nextPowerLimit = m_roleExpDic[proto.lv].vitCeiling;
            DispatchLvUpdateEvent(oldLv, proto.lv);
            // Reminder 11039 is recomputed from the skill model's upgradeable list after each
            // level change, as it is after every money update.
            if (DataEntry.skillRoleModel.GetCanUpgradeRoleSkillList().Count > 0)
            {
                GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11039);
            }
            else
            {
                GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_OFF, 11039);
            }
        }
    }
    private void OnRetBaptiseLock(ProtoBase protoData)
    {
    }
    private void OnRetBaptise(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetBaptise proto = protoData as Proto_S2C_Bag_RetBaptise;
        // Positions above 1000 are read from m_dicEquip, which must hold that position or the
        // indexer throws; others come from the bag model's item list. The item detail goes to Lua
        // before the baptise result.
        if (proto.pos > 1000)
        {
            Proto_detailItemInfo DetailItem = new Proto_detailItemInfo();
            DetailItem.slv = m_dicEquip[proto.pos].slv;
            DetailItem.pos = m_dicEquip[proto.pos].pos;
            DetailItem.protoId = m_dicEquip[proto.pos].protoId;
            DetailItem.stack = m_dicEquip[proto.pos].stack;
            DetailItem.roleId = m_dicEquip[proto.pos].roleId;
            DetailItem.bind = m_dicEquip[proto.pos].bind;
            DetailItem.slot1 = m_dicEquip[proto.pos].slot1;
            DetailItem.slot2 = m_dicEquip[proto.pos].slot2;
            DetailItem.slot3 = m_dicEquip[proto.pos].slot3;
            DetailItem.slot4 = m_dicEquip[proto.pos].slot4;
            DetailItem.star = m_dicEquip[proto.pos].star;
            Proto_detailItemInfo itemDetail = m_dicEquip[proto.pos];
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_DETAIL_ITEM, itemDetail);
        }
        else
        {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_DETAIL_ITEM, DataEntry.bagModel.m_itemList[proto.pos]);
        }
        
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_BAPTISE,proto);
    }
    private void OnItemStrength(ProtoBase protoData)
    {
        Proto_S2C_Bag_RetItemStren proto = protoData as Proto_S2C_Bag_RetItemStren;
        if (proto.pos > 1000)
        {
            Proto_detailItemInfo DetailItem = new Proto_detailItemInfo();
            DetailItem.slv = m_dicEquip[proto.pos].slv;
            DetailItem.pos = m_dicEquip[proto.pos].pos;
            DetailItem.protoId = m_dicEquip[proto.pos].protoId;
            DetailItem.stack = m_dicEquip[proto.pos].stack;
            DetailItem.roleId = m_dicEquip[proto.pos].roleId;
            DetailItem.bind = m_dicEquip[proto.pos].bind;
            DetailItem.slot1 = m_dicEquip[proto.pos].slot1;
            DetailItem.slot2 = m_dicEquip[proto.pos].slot2;
            DetailItem.slot3 = m_dicEquip[proto.pos].slot3;
            DetailItem.slot4 = m_dicEquip[proto.pos].slot4;
            DetailItem.star = m_dicEquip[proto.pos].star;
            // The new strengthen level is written, through Equips for equipment or straight into
            // the bag model's list for bag items, before the detail event, so Lua receives the
            // updated slv.
            DataEntry.roleModel.Equips[proto.pos].slv = proto.slv;
            Proto_detailItemInfo itemDetail = m_dicEquip[proto.pos];
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_DETAIL_ITEM, itemDetail);
        }
        else
        {
            DataEntry.bagModel.m_itemList[proto.pos].slv = proto.slv;
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_DETAIL_ITEM, DataEntry.bagModel.m_itemList[proto.pos]);
        }
        // The strengthen result event always follows the detail event, on both paths.
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ITEM_STRENGTH, proto);
    }
    //获取物品实例信息
    private void On_S2C_Bag_RetItemInfo(ProtoBase proto)
    {
        Proto_S2C_Bag_RetItemInfo protocol = proto as Proto_S2C_Bag_RetItemInfo;

        // An item whose roleId differs from this role leaves both dictionaries untouched, but its
        // detail is still sent to Lua at the end.
        if (protocol.itemDetail.roleId != m_iRoleId)
        {
            // another role's item: only its tip is shown
        }
        else if (protocol.itemDetail.pos > 1000)
        {
            Proto_detailItemInfo oldItemInfo;
            Dictionary<int, float> oldSuitAtrrDic;
            // An equipment position already held produces an update event carrying the position; a
            // new one produces an equip-up event carrying the item.
            if (m_dicEquip.ContainsKey(protocol.itemDetail.pos))
            {
                oldItemInfo = m_dicEquip[protocol.itemDetail.pos];
                oldSuitAtrrDic = GetRoleSuitAttr();
                m_dicEquip[protocol.itemDetail.pos] = protocol.itemDetail;
                Dictionary<int, float> curSuitAttrDic = GetRoleSuitAttr();
                DispatchEquipUpdateEvent(protocol.itemDetail.pos);
            }
            else
            {
                oldSuitAtrrDic = GetRoleSuitAttr();
                m_dicEquip.Add(protocol.itemDetail.pos, protocol.itemDetail);
                Dictionary<int, float> curSuitAttrDic = GetRoleSuitAttr();
                DispatchEquipUpEvent(protocol.itemDetail);
            }
        }
        else
        {
            // Bag side: an existing position gives an update event, a new one an insert event.
            if (m_dicBagDetail.ContainsKey(protocol.itemDetail.pos))
            {
                m_dicBagDetail[protocol.itemDetail.pos] = protocol.itemDetail;
                DispatchBagUpdateItemEvent(protocol.itemDetail);
            }
            else
            {
                m_dicBagDetail.Add(protocol.itemDetail.pos, protocol.itemDetail);
                DispatchBagInsertItemEvent(protocol.itemDetail);
            }
        }
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_DETAIL_ITEM, protocol.itemDetail);
    }

    public void OnVigourInfo(ProtoBase proto)
    {
        Proto_S2C_Role_VigourInfo proVigor = proto as Proto_S2C_Role_VigourInfo;
        // Only the buy count and countdown are stored; the vigour amount itself is not changed by
        // this message.
        m_VigourBuy = proVigor.vigourBuyNum;
        m_VigourCount = proVigor.vigourCountDown;
    }
    //物品或装备位置变化
    private void On_S2C_Bag_ItemPosChange(ProtoBase proto)
    {
        Proto_S2C_Bag_ItemPosChange protocol = proto as Proto_S2C_Bag_ItemPosChange;
        for (int i = 0; i < protocol.itemList.Count; i++)
        {
            Proto_detailItemInfo itemDetail = protocol.itemList[i];
            // protoId 0 marks an emptied position: it is removed from the bag if held there,
            // otherwise from the equipment; if neither holds it nothing happens. Removals send no
            // detail event to Lua.
            if (itemDetail.protoId == 0)
            {
                if (m_dicBagDetail.ContainsKey(itemDetail.pos))
                {
                    m_dicBagDetail.Remove(itemDetail.pos);
                    DispatchBagDeleteItemEvent(itemDetail.pos);
                }
                else if (m_dicEquip.ContainsKey(itemDetail.pos))
                {
                    Proto_detailItemInfo oldItemInfo = m_dicEquip[itemDetail.pos];
                    Dictionary<int, float> oldSuitAtrrDic = GetRoleSuitAttr();
                    m_dicEquip.Remove(itemDetail.pos);
                    Dictionary<int, float> curSuitAttrDic = GetRoleSuitAttr();
                    DispatchEquipDownEvent(itemDetail);
                }
            }
            else
            {
                // Filled positions are sorted by position, above 1000 into equipment and the rest
                // into the bag, and each one is then sent to Lua.
                if (itemDetail.pos > 1000)
                {
                    if (m_dicEquip.ContainsKey(itemDetail.pos))
                    {
                        Proto_detailItemInfo oldItemInfo = m_dicEquip[itemDetail.pos];
                        Dictionary<int, float> oldSuitAtrrDic = GetRoleSuitAttr();
                        m_dicEquip[itemDetail.pos] = itemDetail;
                        Dictionary<int, float> curSuitAttrDic = GetRoleSuitAttr();
                        DispatchEquipUpdateEvent(itemDetail.pos);
                    }
                    else
                    {
                        Dictionary<int, float> oldSuitAtrrDic = GetRoleSuitAttr();
                        m_dicEquip.Add(itemDetail.pos, itemDetail);
                        Dictionary<int, float> curSuitAttrDic = GetRoleSuitAttr();
                        DispatchEquipUpEvent(itemDetail);
                    }
                }
                else 
                {
                    if (m_dicBagDetail.ContainsKey(itemDetail.pos))
                    {
                        m_dicBagDetail[itemDetail.pos] = itemDetail;
                        DispatchBagUpdateItemEvent(itemDetail);
                    }
                    else
                    {
                        m_dicBagDetail.Add(itemDetail.pos, itemDetail);
                        DispatchBagInsertItemEvent(itemDetail);
                    }
                }
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_BAG_EVENT_DETAIL_ITEM, itemDetail);
            }
        }

        // Bag-full reminder is checked once, after the whole batch.
        if (m_dicBagDetail.Count >= 80)
        {
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11019);
        }
        else
        {
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_OFF, 11019);
        }
    }
    //货币发生变更
    private void On_S2C_Role_MoneyUpdate(ProtoBase proto)
    {
        Proto_S2C_Role_MoneyUpdate protocol = proto as Proto_S2C_Role_MoneyUpdate;
        // Money id 8 is ignored entirely: no stored value, no event and no reminder recheck.
        if (protocol.id == 8)
        {
            return;
        }
        // Throws for an id that registerMoney did not seed.
        int oldValue = m_dicMoney[protocol.id];
        if (oldValue < protocol.value)
        {
            // An increase shows a tip unless op is 4, 5 or 9; e.g. 100 to 150 with op 1 shows the
            // money name followed by "+50". Decreases never show a tip.
            if (protocol.op == 4 ||
                protocol.op == 5 ||
                protocol.op == 9)
            {
            }
            else
            {
                QuickTips.ShowQuickTips(string.Format("{0}+{1}", DataManager.Instance.GetMoneyName(protocol.id), protocol.value - oldValue), ColorManager.GetInstance().GetMoneyColor(protocol.id));
            }
        }
        // Value and events change only on a real difference, but reminder 11039 is rechecked after
        // every message that gets past the id 8 check.
        if (oldValue != protocol.value)
        {
            m_dicMoney[protocol.id] = protocol.value;
            DispatchMoneyUpdateEvent(protocol.id, oldValue, protocol.value, protocol.op);
        }
        if (DataEntry.skillRoleModel.GetCanUpgradeRoleSkillList().Count > 0)
        {
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11039);
        }
        else
        {
            GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_OFF, 11039);
        }
    }
    private void OnBagData(ProtoBase protoBase)
    {
        // Cast as-is and passed on; InitRoleBag reads itemList from the result.
        InitRoleBag(protoBase as Proto_S2C_Bag_RetBagInfo);
    }
    //触发货币变更事件
    private void DispatchMoneyUpdateEvent( int id, int old, int now,int op)
    {
        // One param object is sent to both the C# and the Lua listeners.
        LuaEventParams.RoleMoneyUpdateEventParam param = new LuaEventParams.RoleMoneyUpdateEventParam();
        param.id = id;
        param.oldValue = old;
        param.newValue = now;
        param.op = op;
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_MONEY, param);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ROLE_EVENT_UPDATE_MONEY, param);
    }
    //触发属性变更事件
    private void DispatchAttrUpdateEvent(int id , float old, float now )
    {
        // Sent only to Lua, with no C# counterpart.
        LuaEventParams.RoleAttrUpdateEventParam param = new LuaEventParams.RoleAttrUpdateEventParam();
        param.id = id;
        param.oldValue = old;
        param.newValue = now;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ROLE_EVENT_UPDATE_ATTR, param);
    }
    //触发等级变更事件
    private void DispatchLvUpdateEvent( int old, int now)
    {
        LuaEventParams.RoleLvUpdateEventParam param = new LuaEventParams.RoleLvUpdateEventParam();
        param.oldLv = old;
        param.newLv = now;
        RoleAttributeVo attrNow = GetAttributeVo(m_iProtoId, now);
        RoleAttributeVo attrOld = GetAttributeVo(m_iProtoId, old);
        if (attrNow != null && attrOld != null)
        {
        }
        // After the C# and Lua level events, the new level is logged through PluginTool with the
        // login server id, and the sign model refreshes its icon.
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV, param);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ROLE_EVENT_UPDATE_LV, param);
        PluginTool.Instance.LogRoleLevel(now.ToString(), DataEntry.loginModel.serverId);
        DataEntry.signModel.ShowIcon();
    }
    //触发经验变更事件
    private void DispatchExpUpdateEvent(int oldExp, int nowExp,int oldLv,int nowLv)
    {
        LuaEventParams.RoleExpUpdateEventParam param = new LuaEventParams.RoleExpUpdateEventParam();
        param.oldExp = oldExp;
        param.newExp = nowExp;
        param.oldLv = oldLv;
        param.newLv = nowLv;
        // C# listeners get the four integers as separate arguments, Lua gets them wrapped in the
        // param object.
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_EXP, oldExp, nowExp, oldLv, nowLv);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_ROLE_EVENT_UPDATE_EXP, param);
    }



    private void retBuyVigour(ProtoBase protoData)
    {
        Proto_S2C_Role_RetBuyVigour proVigour = protoData as Proto_S2C_Role_RetBuyVigour;
        m_VigourBuy = proVigour.vigourBuyNum;
        // Updates m_Vigour but not the VIGOUR money entry, which only InitRoleInfo and money
        // updates change.
        m_Vigour = proVigour.vigour;
    }
    //触发包裹删除事件
    private void DispatchBagDeleteItemEvent(int pos)
    {
        GameDispatcher.Dispatch<int>(CSharpGameEvent.C2C_BAG_EVENT_DELETE_ITEM, pos);
    }
    //触发包裹添加关物品事件
    private void DispatchBagInsertItemEvent(Proto_detailItemInfo item)
    {
        GameDispatcher.Dispatch<Proto_detailItemInfo>(CSharpGameEvent.C2C_BAG_EVENT_INSERT_ITEM, item);
    }
    //触发背包物品更新事件
    private void DispatchBagUpdateItemEvent(Proto_detailItemInfo item)
    {
        GameDispatcher.Dispatch<Proto_detailItemInfo>(CSharpGameEvent.C2C_BAG_EVENT_UPDATE_ITEM, item);
    }
    //触发装备穿上事件
    private void DispatchEquipUpEvent(Proto_detailItemInfo itemInfo)
    {
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_EQUIP_EVENT_EQUIP_UP, itemInfo);
    }
    //触发装备卸下事件
    private void DispatchEquipDownEvent(Proto_detailItemInfo itemInfo)
    {
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_EQUIP_EVENT_EQUIP_DOWN, itemInfo);
    }
    //触发装备更新事件
    private void DispatchEquipUpdateEvent(int pos)
    {
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_EQUIP_EVENT_UPDATE, pos);
    }

    //更改某属性信息
    public void UpdateRoleAttr(int attrId, float attrVal)
    {

    }

    //获取套装属性
    public Dictionary<int, float> GetRoleSuitAttr()
    {
        // First pass counts how many equipped items list each suit id; an item may list several
        // suits and adds one to each.
        List<int> suitIdList = new List<int>();
        Dictionary<int, int> suitDic = new Dictionary<int, int>();
        Dictionary<int, float> allSuitAttrDic = new Dictionary<int, float>();
        foreach (var itemInfo in m_dicEquip)
        {
            // Every equipped proto, including defaults from CreateDefaultWeapon, must resolve in
            // the item model, since the result is dereferenced with no check.
            suitIdList = DataEntry.itemModel.GetItemVo(itemInfo.Value.protoId).suiteIdList;
            for (int i = 0; i < suitIdList.Count; i++)
            {
                if (suitDic.ContainsKey(suitIdList[i]))
                {
                    suitDic[suitIdList[i]] = suitDic[suitIdList[i]] + 1;
                }
                else
                {
                    suitDic[suitIdList[i]] = 1;
                }
            }
        }

        foreach (var suitId in suitDic.Keys)
        {
            List<int> suitIdTypeList = DataEntry.itemSuitModel.GetSuitEquipNumKeyBySuitId(suitId);
            // A suit is skipped while its equipped count is below the first entry of its key list.
            // Example: 3 pieces with a first entry of 2 asks GetSuitAttrList(suit, 3); a single
            // piece is skipped.
            if (suitIdTypeList[0] > suitDic[suitId])
            {
                continue;
            }
            Dictionary<int, int> attrDic = DataEntry.itemSuitModel.GetSuitAttrList(suitId, suitDic[suitId]);
            foreach (var attrId in attrDic.Keys)
            {
                if (allSuitAttrDic.ContainsKey(attrId))
                {
                    // The same attribute granted by several suits is summed into one value.
                    allSuitAttrDic[attrId] += attrDic[attrId];
                }
                else
                {
                    allSuitAttrDic.Add(attrId, (float)attrDic[attrId]);
                }
            }
        }
        return allSuitAttrDic;
    }

    //获取人物某属性
    public float GetAttrFinalForLua(int id)
    {
        float value = 0;
        // Ids 5, 9, 11, 13, 15, 17 and 18 are multiplied by 10000 before going to Lua, e.g. 0.035
        // becomes 350; other ids pass through as stored. There is no range check here, unlike
        // GetAttrFinal.
        switch (id)
        {
            case 5:
            case 9:
            case 11:
            case 13:
            case 15:
            case 17:
            case 18:
                value = m_AttrFinal[id] * 10000;
                break;
            default:
                value = m_AttrFinal[id];
                break;
        }
        return value;
    }

    public float GetAttrForLua(int id, float value)
    {
        // Same scaling, for the same id set, applied to a value the caller supplies; both lists
        // have to stay in step.
        switch (id)
        {
            case 5:
            case 9:
            case 11:
            case 13:
            case 15:
            case 17:
            case 18:
                value = value * 10000;
                break;
         
        }
        return value;
    }

    public float GetAttrFinal(int id)
    {
        // Ids outside 0 to 25 return 0 instead of throwing.
        if (id >= 0 && id < m_AttrFinal.Length)
        {
            return m_AttrFinal[id];
        }
        return 0;
    }


    public float GetAttrFix(int id)
    {
        if (id >= 0 && id < m_AttrFixed.Length)
        {
            return m_AttrFixed[id];
        }
        return 0;
    }

    public float GetAttrPer(int id)
    {
        if (id >= 0 && id < m_AttrPercent.Length)
        {
            return m_AttrPercent[id];
        }
        return 0;
    }

    public float GetAttrFactor(int id)
    {
        // Ids absent from the factor table return 0.
        if (m_roleAttrFactor.ContainsKey(id))
        {
            return m_roleAttrFactor[id].attrval;
        }
        return 0;
    }

    public Dictionary<int, float> GetItemAttrValue(Proto_detailItemInfo itemDetail, int attrType)
    {
        // The result lands in the shared field m_dicItemDetail, so an unmatched attrType returns
        // whatever the last call left there, or null before any call.
        switch (attrType)
        {
            case (int)AttrType.BASE_ATTR:
                itemDetail.CountBaseAttrValue(out m_dicItemDetail);
                break;
            case (int)AttrType.STREN_ATTR:
                itemDetail.CountStrenAttrValue(out m_dicItemDetail);
                break;
            case (int)AttrType.GEM_ATTR:
                itemDetail.CountGemAttrValue(out m_dicItemDetail);
                break;
            case (int)AttrType.ENCHANT_ATTR:
                itemDetail.CountEnchantAttrValue(out m_dicItemDetail);
                break;
            case (int)AttrType.STAR_ATTR:
                itemDetail.CountStarAttrValue(out m_dicItemDetail);
                break;
            default:
                break;

        }
        return m_dicItemDetail;
    }

    //检查元素够不够消耗
    public bool IsRealGold(int value)
    {
        int boundGold = GetMoneyValue((int)MoneyConst.DIAMOND);
        // True when REAL_GOLD plus DIAMOND is less than value, e.g. 30 + 20 < 60 is true; a sum
        // equal to value returns false.
        return ((GetMoneyValue((int)MoneyConst.REAL_GOLD) + GetMoneyValue((int)MoneyConst.DIAMOND)) < value);
    }
    public int GetMoneyValue(int id)
    {
        return m_dicMoney.GetValue(id);
    }




    public Dictionary<int, Proto_detailItemInfo> BagDetail
    {
        // Returns the model's own dictionary, so changes made by callers change the model.
        get { return m_dicBagDetail; }
    }
    //获取某特定包裹物品数据
    public Proto_detailItemInfo GetBagItemByPos(int iPos)
    {
        if (m_dicBagDetail.ContainsKey(iPos))
        {
            return m_dicBagDetail[iPos];
        }
        return null;
    }

    //获取包裹某一类物品
    public List<Proto_detailItemInfo> GetBagItemsById(int iId)
    {
        List<Proto_detailItemInfo> DetailItemInfoList = new List<Proto_detailItemInfo>();
        // Collects every bag entry with the given proto id, in dictionary order; the list is empty
        // when none match.
        foreach (KeyValuePair<int, Proto_detailItemInfo> pair in m_dicBagDetail)
        {
            if (pair.Value.protoId == iId)
            {
                DetailItemInfoList.Add(pair.Value);
            }
        }
        return DetailItemInfoList;
    }

    //获取背包中物品的数量
    public int GetBagItemNumById(int iId)
    {
        int num = 0;

        foreach (KeyValuePair<int, Proto_detailItemInfo> pair in m_dicBagDetail)
        {
            if (pair.Value.protoId == iId)
            {
                // Stacks are summed across positions: two entries with stacks 5 and 3 give 8.
                num += pair.Value.stack;
            }
        }
        return num;
    }

    //Equips
    public Dictionary<int, Proto_detailItemInfo> Equips
    {
        // The live equipment dictionary; OnItemStrength and the red-point checks read and write
        // through it.
        get { return m_dicEquip; }
    }

    //获取某个位置的详细信息
    public Proto_detailItemInfo GetEquip(int iPos)
    {
        if (m_dicEquip.ContainsKey(iPos))
        {
            return m_dicEquip[iPos];
        }
        return null;
    }

    //获取已装备物品的数量
    public int GetEquipItemNumById(int iId)
    {
        int num = 0;

        // Same stack sum as the bag version, over equipped items.
        foreach (KeyValuePair<int, Proto_detailItemInfo> pair in m_dicEquip)
        {
            if (pair.Value.protoId == iId)
            {
                num += pair.Value.stack;
            }
        }
        return num;
    }

    public int GetBagRemaindNum()
    {
        // 80 minus the current number of bag entries; it goes negative if the bag holds more than
        // 80.
        return 80 - m_dicBagDetail.Count;
    }
    //Avatar
    public Proto_p_human_avatar_info Avatar
    {
        get { return m_Avatar; }
        set { m_Avatar = value; }
    }

    public int BodyPrefabId
    {
        get { return m_BodyPrefabId; }
        set { m_BodyPrefabId = value; }
    }

     public int HeadPrefabId
    {
        get { return m_HeadPrefabId; }
        set { m_HeadPrefabId = value; }
    }

     public int GunPrefabId
     {
         get { return m_gunPrefabId; }
         set { m_gunPrefabId = value; }
     }

     public int WingPrefabId
     {
         get { return m_wingPrefabId; }
         set { m_wingPrefabId = value; }
     }

     public int RoleId
     {
         get { return m_iRoleId; }
     }

     public int ProtoId
     {
         get { return m_iProtoId; }
     }
     public int SceneId
     {
         get { return m_iSceneId; }
         set { m_iSceneId = value; }
     }

     public int SceneType
     {
         get { return m_iSceneType; }
         set { m_iSceneType = value; }
     }
    public int Force
    {
        get { return m_force; }
    }
    public float EnterPosX
    {
        get { return m_EnterPosX; }
    }
    public float EnterPosY
    {
        get { return m_EnterPosY; }
    }
    public float EnterPosZ
    {
        get { return m_EnterPosZ; }
    }

    public int Btscore
    {
        get { return m_iBtscore; }
    }
    public string Name
    {
        get { return m_Name; }
    }
    public int Lv
    {
        get { return m_iLv; }
        set { m_iLv = value; }
    }

    public int Vigour
    {
        get { return m_Vigour; }
    }

    public int VigourBuy
    {
        get { return m_VigourBuy; }
    }

    public int VigourCount
    {
        get { return m_VigourCount; }
    }

    public int VipLv
    {
        get { return m_iVipLv; }
    }

    public int Exp
    {
        get { return m_iExp; }
    }

    public int Weapon
    {
        // Resolves the item at position 1009 to its item row's objId; it relies on InitRoleEquip
        // having filled that position.
        get { return DataEntry.itemModel.GetItemVo(m_dicEquip.GetValue(1009).protoId).objId; }
    }

    public int GuildId
    {
        get { return m_GuildId; }
        set { m_GuildId = value; }
    }
    public string GuildName
    {
        get { return m_GuildName; }
        set { m_GuildName = value; }
    }
    public sbyte GuildLv
    {
        get { return m_GuildLv; }
        set { m_GuildLv = value; }
    }
    public sbyte GuildPost
    {
        get { return m_GuildPost; }
        set { m_GuildPost = value; }
    }

    public sbyte Epos
    {
        get { return m_Epos; }
        set { m_Epos = value; }
    }

    public LuaEventParams.LevelUpEventParam LevelUpEventParam
    {
        // The setter swaps in a whole object, while ClearLevelUpEvenParam resets whichever object
        // is current.
        get { return m_levelUpEventParam;}
        set{m_levelUpEventParam = value;}
    }
    public void ClearLevelUpEvenParam()
    {
        // All six fields go to -1, the same value the constructor puts in Lv.
        m_levelUpEventParam.Lv = -1;
        m_levelUpEventParam.curPowerLimit = -1;
        m_levelUpEventParam.curPower = -1;
        m_levelUpEventParam.nextPower = -1;
        m_levelUpEventParam.nextPowerLimit = -1;
        m_levelUpEventParam.oldLv = -1;
    }
    public RoleConst.AUTO_FIGHT_STATE AutoFightState
    {
        get { return m_enumAutoFightState; }
        set { m_enumAutoFightState = value; }
    }
    public void Destruct()
    {
        // Clears item details, equipment, suit and bag dictionaries, zeroes the attribute arrays
        // and resets the battle score. Money, level, experience, guild fields and registered
        // listeners are left as they are.
        for (int i = 1; i <= 29; i++)
        {
            if (m_dicItemDetail != null)
                m_dicItemDetail.Clear();
        }
        if (m_dicEquip != null)
            m_dicEquip.Clear();
        if (m_dicSuitAttr != null)
            m_dicSuitAttr.Clear();
        if (m_dicBagDetail != null)
            m_dicBagDetail.Clear();
        if (m_AttrFixed != null)
        {
            AttrValClear();
        }
        // With the score back at 0, the next OnAttrNotice records a score without showing the
        // power-up popup.
        m_iBtscore = 0;
    }
    private void AttrValClear()
    {
        // Zeroed in place, so the arrays keep their 26 entries.
        Array.Clear(m_AttrFixed, 0, m_AttrFixed.Length);
        Array.Clear(m_AttrPercent, 0, m_AttrPercent.Length);
        Array.Clear(m_AttrFinal, 0, m_AttrFinal.Length);
    }

    public void StrengthRedPoint()
    {
        foreach (KeyValuePair<int, Proto_detailItemInfo> pair in Equips)
        {
            int slv = pair.Value.slv;
            // For each equipped item, the cost of the next strengthen level (slv + 1) is looked
            // up; needStone holds "itemId,count", e.g. "12,5" needs 5 of item 12 in the bag. The
            // first affordable item turns reminder 11047 on and returns; this method never turns
            // it off.
            ItemStrenLvVo vo = DataEntry.itemStrenLvModel.GetItemStrenLvVo(slv + 1);
            string[] list = vo.needStone.Split(',');
            if (GetMoneyValue((int)MoneyConst.GOLD) >= vo.needGold && GetBagItemNumById(int.Parse(list[0])) >= int.Parse(list[1]))
            {
                GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                return;
            }
        }
    }
    public void InlayRedPoint()
    {
        // Called first so the bag model's gemstone list and quality type are set up before the
        // loop reads them; StoneNum is the stacked count of item 3003.
        DataEntry.bagModel.SelectGemstoneFromBag();
        int StoneNum = GetBagItemNumById(3003);
        foreach (KeyValuePair<int, Proto_detailItemInfo> pair in Equips)
        {
            Item item = DataEntry.itemModel.GetItemVo(pair.Value.protoId);
            // Branches on the item's slot count and compares the slot fields against below 0, 0
            // and 1; the first match that meets its condition turns reminder 11047 on and returns,
            // and the reminder is never turned off here.
            if (item.slot == 1)
            {
                if (pair.Value.slot1 < 0)
                {
                    //开孔且有宝石开孔
                    if (StoneNum >= 1)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 0)
                {
                    //有孔可镶嵌 且有宝石镶嵌
                    if (DataEntry.bagModel.m_gemstoneList.Count > 0)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
            }
            else if (item.slot == 2)
            {
                // With two slots, both at 0 or any above 0 needs a quality type of at least 2; the
                // negative-slot stone check is reached only when no slot is positive and they are
                // not both 0, e.g. slot1 = -1 and slot2 = 0.
                if (pair.Value.slot1 == 0 && pair.Value.slot2 == 0)
                {
                    if (DataEntry.bagModel.m_qualityType >= 2)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 > 0 || pair.Value.slot2 > 0)
                {
                    if (DataEntry.bagModel.m_qualityType >= 2)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 < 0 || pair.Value.slot2 < 0)//开孔
                {
                    if (StoneNum >= 1)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
            }
            else if (item.slot == 3)
            {
                // With three slots, any negative slot needs one stone, all at 0 needs quality 1,
                // two slots at 1 need quality 3 and one needs 2; three slots at 1 are caught by
                // the two-slot test.
                if (pair.Value.slot1 < 0 || pair.Value.slot2 < 0 || pair.Value.slot3 < 0)//开孔
                {
                    if (StoneNum >= 1)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 0 && pair.Value.slot2 == 0 && pair.Value.slot3 == 0)
                {
                    if (DataEntry.bagModel.m_qualityType >= 1)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 && pair.Value.slot3 == 1 ||
                    pair.Value.slot2 == 1 && pair.Value.slot3 == 1 ||
                    pair.Value.slot1 == 1 && pair.Value.slot2 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 3)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 || pair.Value.slot2 == 1 || pair.Value.slot3 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 2)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
            }
            else if (item.slot == 4)
            {
                // Four slots follow the same order: any negative, all zero, then three or more
                // slots at 1 need quality 4, two need 3 and one needs 2.
                if (pair.Value.slot1 < 0 || pair.Value.slot2 < 0 || pair.Value.slot3 < 0 || pair.Value.slot4 < 0)//开孔
                {
                    if (StoneNum >= 1)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 0 && pair.Value.slot2 == 0 && pair.Value.slot3 == 0 && pair.Value.slot4 == 0)
                {
                    if (DataEntry.bagModel.m_qualityType >= 1)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot3 == 1 ||
                    pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot4 == 1 ||
                    pair.Value.slot1 == 1 && pair.Value.slot3 == 1 && pair.Value.slot4 == 1 ||
                    pair.Value.slot2 == 1 && pair.Value.slot3 == 1 && pair.Value.slot4 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 4)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 && pair.Value.slot2 == 1 ||
                    pair.Value.slot1 == 1 && pair.Value.slot3 == 1 ||
                    pair.Value.slot1 == 1 && pair.Value.slot4 == 1 ||
                    pair.Value.slot2 == 1 && pair.Value.slot3 == 1 ||
                    pair.Value.slot2 == 1 && pair.Value.slot4 == 1 ||
                    pair.Value.slot3 == 1 && pair.Value.slot4 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 3)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 || pair.Value.slot2 == 1 || pair.Value.slot3 == 1 || pair.Value.slot4 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 2)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
            }
            else if (item.slot == 5)
            {
                // Five slots all at 1 skip the item. Otherwise the needed quality rises with the
                // number of slots at 1: four or more need 5, three need 4, two need 3, one needs
                // 2. Example: slot1 = 1, slot4 = 1, the rest 0, needs at least 3.
                if (pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot3 == 1 && pair.Value.slot4 == 1 && pair.Value.slot5 == 1)
                {
                    continue;
                }
                else if (pair.Value.slot1 < 0 || pair.Value.slot2 < 0 || pair.Value.slot3 < 0 || pair.Value.slot4 < 0 || pair.Value.slot5 < 0)//开孔
                {
                    if (StoneNum >= 1)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 0 && pair.Value.slot2 == 0 && pair.Value.slot3 == 0 && pair.Value.slot4 == 0 && pair.Value.slot5 == 0)
                {
                    if (DataEntry.bagModel.m_qualityType >= 1)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot3 == 1 && pair.Value.slot4 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot3 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot4 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot3 == 1 && pair.Value.slot4 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot2 == 1 && pair.Value.slot3 == 1 && pair.Value.slot4 == 1 && pair.Value.slot5 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 5)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot3 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot4 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot2 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot3 == 1 && pair.Value.slot4 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot3 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot2 == 1 && pair.Value.slot3 == 1 && pair.Value.slot4 == 1 ||
                     pair.Value.slot2 == 1 && pair.Value.slot3 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot4 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot2 == 1 && pair.Value.slot4 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot3 == 1 && pair.Value.slot4 == 1 && pair.Value.slot5 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 4)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 && pair.Value.slot2 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot3 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot4 == 1 ||
                     pair.Value.slot1 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot2 == 1 && pair.Value.slot3 == 1 ||
                     pair.Value.slot2 == 1 && pair.Value.slot4 == 1 ||
                     pair.Value.slot2 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot3 == 1 && pair.Value.slot4 == 1 ||
                     pair.Value.slot3 == 1 && pair.Value.slot5 == 1 ||
                     pair.Value.slot4 == 1 && pair.Value.slot5 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 3)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
                else if (pair.Value.slot1 == 1 || pair.Value.slot2 == 1 || pair.Value.slot3 == 1 || pair.Value.slot4 == 1 || pair.Value.slot5 == 1)
                {
                    if (DataEntry.bagModel.m_qualityType >= 2)
                    {
                        GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, 11047);
                        return;
                    }
                }
            }
        }
    }
}
