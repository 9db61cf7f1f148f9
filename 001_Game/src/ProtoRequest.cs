/*
 * Builds client-to-server protocol messages and sends them over the game socket, covering login,
 * bag and equipment, friends, mail, tasks, scenes and combat, chat, trade, team, arena and other
 * features. Each public static method creates a fresh Proto_C2S_* object, copies its arguments
 * into it (often narrowing to short or sbyte), and sends it through the shared NetSocketManager.
 * Several equipment operations first go through BindCheck. BindCheck may show a confirmation alert
 * and only then run a private callback that rebuilds the message from a boxed _param. The login,
 * role creation, role selection, bag info and role panel requests use SendMessageDirect; the other
 * sending methods use SendMessage. The newhand step method keeps static state across calls.
 */
using Engine;
using System.Collections.Generic;
using GameLoader.Utils;
using LuaInterface;
using com.ralvalor.alert;
using GameLoader.IO;
using GameLoader.Platform;
using GameLoader.Config;
using GameLoader.Utils.CustomType;
using GameLoader.Utils.XmlParser;
using UnityEngine;

public class ProtoRequest
{
    /// <summary>
    /// Read from NetSocketManager.Instance once, when the class is first initialized. Most methods
    /// send through this field, while the skill broadcast methods read NetSocketManager.Instance
    /// again on each call.
    /// </summary>
    static NetSocketManager m_kNSM = NetSocketManager.Instance;
    

    /// <summary>
    /// Carries the arguments of a bind-checked request from its public entry point, through
    /// BindCheck, to the confirm callback. Each entry point fills only the fields its message
    /// needs, and the rest stay zero. Being a struct passed as object, it is boxed, and every
    /// callback must unbox it with an exact cast to _param.
    /// </summary>
    struct _param
    {
        public int roleId;
        public int protoId;
        public short num;
        public short pos;
        public short gemPos;
        public sbyte embedPos;
    }
    /// <summary>
    /// Finds the item an operation touches and decides whether the player must confirm first. The
    /// template comes from the bag slot, else the equip slot, else the first bag item with the id.
    /// An alert is shown when the template's bind value is 2 and the instance's bind value is 0;
    /// otherwise confirmCallback runs at once. The callback can therefore run synchronously inside
    /// this call or later.
    /// </summary>
    static void BindCheck(_param param, AlertManager.ALERT_CALLBACK confirmCallback)
    {
        Proto_detailItemInfo bagItem = null;
        Proto_detailItemInfo equipItem = null;
        List<Proto_detailItemInfo> items = new List<Proto_detailItemInfo>();
        // A pos of zero or less skips both slot lookups, and bagItem and equipItem stay null.
        // Combine requests depend on this, since they set only protoId and num.
        if (param.pos > 0)
        {
            bagItem = DataEntry.roleModel.GetBagItemByPos(param.pos);
            equipItem = DataEntry.roleModel.GetEquip(param.pos);
        }

        // When protoId is zero, items stays the empty list created above, so items[0] is never
        // read on that path.
        if (param.protoId > 0)
        {
            items = DataEntry.roleModel.GetBagItemsById(param.protoId);
        }

        // The template is taken from the first source found, in the order bag, equip, id list. For
        // example, with pos 5 holding a bag item, the equip slot and the id list are not consulted
        // for the template.
        Item item = null;
        if (bagItem != null)
        {
            item = DataEntry.itemModel.GetItemVo(bagItem.protoId);
        }
        else if (equipItem != null)
        {
            item = DataEntry.itemModel.GetItemVo(equipItem.protoId);
        }
        else if (items.Count > 0)
        {
            item = DataEntry.itemModel.GetItemVo(items[0].protoId);
        }

        // The three branches test the bag, equipped and id-list instances in turn against the same
        // template. For example, template bind 2 with bag item bind 0 gives the alert. If the bag
        // item's bind is 1, the check falls through to the equipped item test.
        if (null != item && null != bagItem && 2 == item.bind && 0 == bagItem.bind)
        {
            // Nothing is sent on this path by BindCheck itself. Sending depends on confirmCallback
            // being invoked through the alert, which also receives param.
            AlertManager.GetInstance().ShowAlertWithTwoButton("进行操作装备将绑定，是否继续？", false, confirmCallback,null,param,null, "是", "否"); 
        }
        else if (null != item && null != equipItem && 2 == item.bind && 0 == equipItem.bind)
        {
            AlertManager.GetInstance().ShowAlertWithTwoButton("进行操作装备将绑定，是否继续？", false, confirmCallback,null,param,null, "是", "否");
        }
        else if (null != item && items.Count > 0 && 2 == item.bind && 0 == items[0].bind)
        {
            AlertManager.GetInstance().ShowAlertWithTwoButton("进行操作装备将绑定，是否继续？", false, confirmCallback,null,param,null,"是", "否"); 
        }
        else
        {
            // No confirmation is needed, so the request is built and sent synchronously before
            // BindCheck returns.
            confirmCallback(param);
        }
    }

    /// <summary>
    /// 平台
    /// </summary>
    public static void LoginPlatform()
    {
        // The device branch runs on every platform other than the Windows editor, the Windows
        // player and the macOS player. The macOS editor and mobile builds therefore take it.
        if (UnityEngine.Application.platform != RuntimePlatform.WindowsEditor
            && UnityEngine.Application.platform != RuntimePlatform.WindowsPlayer
            && UnityEngine.Application.platform != RuntimePlatform.OSXPlayer
            )
        {
            Proto_C2S_Login_Login proto = new Proto_C2S_Login_Login();
            proto.platform = DataEntry.loginModel.platformName;
            proto.acc = DataEntry.loginModel.platformUserName;
            proto.uid = DataEntry.loginModel.platformUid;
            proto.ext = DataEntry.loginModel.platformExt;
            proto.did = DataEntry.loginModel.deviceId;
            // The version reported on device builds comes from GameConfig.programVersion, not from
            // loginModel.
            proto.game_version = GameConfig.programVersion;
            proto.os = DataEntry.loginModel.osName;
            proto.os_version = DataEntry.loginModel.osVersion;
            proto.device = DataEntry.loginModel.deviceName;
            proto.device_type = DataEntry.loginModel.deviceType;
            proto.screen = DataEntry.loginModel.screen;
            proto.mno = DataEntry.loginModel.mno;
            proto.nm = DataEntry.loginModel.nm;
            // Login is sent with SendMessageDirect, like the other pre-game requests in this
            // class.
            m_kNSM.SendMessageDirect(proto);
        }
        else
        {

            // Desktop branch: only the account comes from loginModel. The platform is a fixed
            // string, and every device and version field is the literal "PC".
            Proto_C2S_Login_Login proto = new Proto_C2S_Login_Login();
            proto.platform = "4399";
            proto.acc = DataEntry.loginModel.platformUserName;
            proto.uid = "PC";
            proto.ext = "PC";
            proto.did = "PC";
            proto.game_version = "PC";
            proto.os ="PC";
            proto.os_version = "PC";
            proto.device = "PC";
            proto.device_type = "PC";
            proto.screen = "PC";
            proto.mno = "PC";
            proto.nm = "PC";
            m_kNSM.SendMessageDirect(proto);
        }
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <param name="platformAccount"></param>
    /// <param name="roleName"></param>
    public static void CreateRole(string platformAccount, sbyte roleProto, string roleName)
    {
        // The account is always taken from loginModel.platformUserName.
        Proto_C2S_Login_CreateRole proto = new Proto_C2S_Login_CreateRole();
        proto.acc = DataEntry.loginModel.platformUserName;
        // Uses the same platform test as LoginPlatform, so role creation reports the same platform
        // value the login did.
        if (UnityEngine.Application.platform != RuntimePlatform.WindowsEditor
            && UnityEngine.Application.platform != RuntimePlatform.WindowsPlayer
            && UnityEngine.Application.platform != RuntimePlatform.OSXPlayer)
        {
            proto.platform = DataEntry.loginModel.platformName;
        }
        else
        {
            proto.platform = "4399";
        }
        proto.roleProto = roleProto;
        proto.roleName = roleName;
        m_kNSM.SendMessageDirect(proto);
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    /// <param name="roleId"></param>
    public static void SelectRole(int roleId)
    {
        // Chooses which existing role enters the game; sent directly like the login messages.
        Proto_C2S_Login_Select_role proto = new Proto_C2S_Login_Select_role();
        proto.roleId = roleId;
        m_kNSM.SendMessageDirect(proto);
    }

    // 请求背包信息
    public static void BagInfo()
    {
        // Asks for the full bag contents; carries no fields.
        Proto_C2S_Bag_ReqBagInfo proto = new Proto_C2S_Bag_ReqBagInfo();
        m_kNSM.SendMessageDirect(proto);
    }

    // 玩家自己的详细信息
    public static void ReqRolePanel(int roleId)
    {
        // Requests the panel for the given role id and sends it with SendMessageDirect.
        Proto_C2S_Role_ReqRolePanel proto = new Proto_C2S_Role_ReqRolePanel();
        proto.roleId = roleId;
        m_kNSM.SendMessageDirect(proto);
    }

    public static void ReqOthersInfo(int roleId)
    {
        // Zero or negative ids are rejected with a red quick tip, and the method returns before
        // any message is built.
        if (roleId <= 0)
        {
            QuickTips.ShowRedQuickTips("角色ID不能为空!");
            return;
        }
        Proto_C2S_Role_ReqRoleInfo proto = new Proto_C2S_Role_ReqRoleInfo();
        proto.roleId = roleId;
        // Single-role lookups use SendMessage, unlike the panel request above.
        m_kNSM.SendMessage(proto);
    }

    // 获取玩家详细信息列表
    public static void ReqOthersInfoList(List<int> roleIdList)
    {
        Proto_C2S_Role_ReqRoleInfoList proto = new Proto_C2S_Role_ReqRoleInfoList();
        // The message holds the caller's list object itself, not a copy.
        proto.roleIdList = roleIdList;
        m_kNSM.SendMessage(proto);
    }

    // 请求切换场景
    public static void ReqChangeScene(short sceneId)
    {
        // The scene id is stored in the message's cityId field.
        Proto_C2S_Scene_City_skip proto = new Proto_C2S_Scene_City_skip();
        proto.cityId = sceneId;
        m_kNSM.SendMessage(proto);
    }

    // 请求出售物品
    public static void BagSellItem(short pos)
    {
        // Sells whatever occupies bag slot pos; no bind or confirmation check is made here.
        Proto_C2S_Bag_SellItem proto = new Proto_C2S_Bag_SellItem();
        proto.pos = pos;
        m_kNSM.SendMessage(proto);
    }


    // 请求整理背包
    public static void BagTidyBag()
    {
        // Asks the server to reorder the bag; carries no fields.
        Proto_C2S_Bag_Tidybag proto = new Proto_C2S_Bag_Tidybag();
        m_kNSM.SendMessage(proto);
    }

    // 请求物品使用
    public static void BagUseItem(short pos, short num)
    {
        // Uses num items from the stack at bag slot pos.
        Proto_C2S_Bag_UseItem proto = new Proto_C2S_Bag_UseItem();
        proto.pos = pos;
        proto.num = num;
        m_kNSM.SendMessage(proto);
    }

    // 请求物品Tip
    public static void BagReqItem(short pos, int roleId)
    {
        // Asks for item details at slot pos of the given role.
        Proto_C2S_Bag_ReqItemInfo proto = new Proto_C2S_Bag_ReqItemInfo();
        proto.pos = pos;
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    // 增加物品
    public static void BagAddItem(int protoId, short num)
    {
        // Sends one TestAddItem message per id over four fixed ranges: 101–120 (20 ids), 1101–1109
        // (9), 2001–2005 (5) and 4001–4042 inclusive (42). That makes 76 messages per call, each
        // with the same num.
        for (int i = 101; i < 121; i++)
        {
            Proto_C2S_Bag_TestAddItem proto1 = new Proto_C2S_Bag_TestAddItem();
            proto1.protoId = i;
            proto1.num = num;
            m_kNSM.SendMessage(proto1);
        }
        for (int i = 1101; i < 1110; i++)
        {
            Proto_C2S_Bag_TestAddItem proto1 = new Proto_C2S_Bag_TestAddItem();
            proto1.protoId = i;
            proto1.num = num;
            m_kNSM.SendMessage(proto1);
        }

        for (int i = 2001; i < 2006; i++)
        {
            Proto_C2S_Bag_TestAddItem proto1 = new Proto_C2S_Bag_TestAddItem();
            proto1.protoId = i;
            proto1.num = num;
            m_kNSM.SendMessage(proto1);
        }
        for (int i = 4001; i <= 4042; i++)
        {
            Proto_C2S_Bag_TestAddItem proto1 = new Proto_C2S_Bag_TestAddItem();
            proto1.protoId = i;
            proto1.num = num;
            m_kNSM.SendMessage(proto1);
        }
    }

    // 请求拾取掉落物
    public static void ReqSceneItemPick(int tag)
    {
        Proto_C2S_Scene_Item_pick proto = new Proto_C2S_Scene_Item_pick();
        // The int tag is narrowed to short, so values outside −32768..32767 wrap. For example,
        // 40000 becomes −25536.
        proto.objTag = (short)tag;
        m_kNSM.SendMessage(proto);
    }

    // 临时报怪物死亡
    public static void TestReqMonsterDeath(float tag)
    {
        // Every field is set from constants, so each call sends the same message whatever tag is
        // passed.
        Proto_C2S_Scene_Kill_obj proto = new Proto_C2S_Scene_Kill_obj();
        proto.objIdx = 35;
        proto.posX = 28f;
        proto.posX = 0f;
        proto.posX = 48f;
        m_kNSM.SendMessage(proto);
    }

    //请求进入副本
    public static void ReqEnterDungeon(short sceneId)
    {
        // The short scene id goes into sceneProto.
        Proto_C2S_Scene_Enter_dungeon proto = new Proto_C2S_Scene_Enter_dungeon();
        proto.sceneProto = sceneId;
        m_kNSM.SendMessage(proto);
    }

    //请求对象死亡
    public static void ReqObjDie(int gid, int idx, Vector3 vec3Pos, int killerGId)
    {
        Proto_C2S_Scene_Obj_die proto = new Proto_C2S_Scene_Obj_die();
        proto.gid = gid;
        // idx is narrowed to short; the position is sent as three separate floats along with the
        // killer's gid.
        proto.index = (short)idx;
        proto.posX = vec3Pos.x;
        proto.posY = vec3Pos.y;
        proto.posZ = vec3Pos.z;
        proto.killer = killerGId;
        m_kNSM.SendMessage(proto);
    }

    //请求好友列表
    public static void ReqFrdList()
    {
        // Friend list request with no fields.
        Proto_C2S_Friend_Get_friend_list proto = new Proto_C2S_Friend_Get_friend_list();
        m_kNSM.SendMessage(proto);
    }

    // 请求联系人
    public static void ReqContact()
    {
        // Contact list request with no fields.
        Proto_C2S_Chat_Get_contrct proto = new Proto_C2S_Chat_Get_contrct();
        m_kNSM.SendMessage(proto);
    }

    //请求穿上装备
    public static void ReqEquipUp(short pos, int roleId)
    {
        // Equips the item in bag slot pos on roleId; unlike strengthening, no BindCheck runs
        // first.
        Proto_C2S_Bag_EquipUp proto = new Proto_C2S_Bag_EquipUp();
        proto.pos = pos;
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //请求卸下装备
    public static void ReqEquipDown(short pos, int roleId)
    {
        // Removes the equipment at pos from roleId.
        Proto_C2S_Bag_EquipDown proto = new Proto_C2S_Bag_EquipDown();
        proto.pos = pos;
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //请求体力信息
    public static void ReqVigourInfo()
    {
        // Vigour info request with no fields.
        Proto_C2S_Friend_Get_vigour_info proto = new Proto_C2S_Friend_Get_vigour_info();
        m_kNSM.SendMessage(proto);
    }

    //请求添加好友申请列表
    public static void ReqFrdApplyList()
    {
        // Pending friend applications request with no fields.
        Proto_C2S_Friend_Get_friend_apply_list proto = new Proto_C2S_Friend_Get_friend_apply_list();
        m_kNSM.SendMessage(proto);
    }

    //请求推荐好友列表
    public static void ReqCommondFriendList()
    {
        // Suggested friends request with no fields.
        Proto_C2S_Friend_Suggest_friend proto = new Proto_C2S_Friend_Suggest_friend();
        m_kNSM.SendMessage(proto);
    }

    //请求添加对方为好友
    public static void ReqAddFriend(int roleId)
    {
        // Sends a friend request to roleId.
        Proto_C2S_Friend_Requst_add_friend proto = new Proto_C2S_Friend_Requst_add_friend();
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //请求搜索好友
    public static void ReqSearchFriend(string roleName)
    {
        // Searches by name; the string is passed as given.
        Proto_C2S_Friend_Search_friend proto = new Proto_C2S_Friend_Search_friend();
        proto.roleName = roleName;
        m_kNSM.SendMessage(proto);
    }

    //发送体力给对方好友
    public static void SendVigour(int roleId)
    {
        // Gives vigour to one friend; the all-friends form is SendAllVigour.
        Proto_C2S_Friend_Give_vigour proto = new Proto_C2S_Friend_Give_vigour();
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //领取好友体力
    public static void GetVigour(int roleId)
    {
        // Claims vigour from one friend; GetAllVigour claims from all.
        Proto_C2S_Friend_Get_vigour proto = new Proto_C2S_Friend_Get_vigour();
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //一键领取体力
    public static void GetAllVigour()
    {
        Proto_C2S_Friend_Onekey_get proto = new Proto_C2S_Friend_Onekey_get();
        m_kNSM.SendMessage(proto);
    }

    //一键赠送体力
    public static void SendAllVigour()
    {
        Proto_C2S_Friend_Onekey_give proto = new Proto_C2S_Friend_Onekey_give();
        m_kNSM.SendMessage(proto);
    }

    //回应添加好友
    public static void ResponseAddFriend(int roleId, sbyte op)
    {
        // op is sent unchanged as an sbyte to accept or refuse the application from roleId.
        Proto_C2S_Friend_Response_add_friend proto = new Proto_C2S_Friend_Response_add_friend();
        proto.roleId = roleId;
        proto.op = op;
        m_kNSM.SendMessage(proto);
    }

    //请求删除好友
    public static void DeleteFriend(int roleId)
    {
        // Removes roleId from the friend list.
        Proto_C2S_Friend_Request_del_friend proto = new Proto_C2S_Friend_Request_del_friend();
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //请求邮件列表
    public static void ReqMailList()
    {
        // Mail list request with no fields.
        Proto_C2S_Mail_Get_list proto = new Proto_C2S_Mail_Get_list();
        m_kNSM.SendMessage(proto);
    }

    //请求关卡
    public static void ReqStageList()
    {
        // Stage progress request with no fields.
        Proto_C2S_Progress_Progress_req proto = new Proto_C2S_Progress_Progress_req();
        m_kNSM.SendMessage(proto);
    }

    //请求一键删除邮件
    public static void DeleteAllMail()
    {
        // One-key mail deletion with no fields.
        Proto_C2S_Mail_Onekey_delete proto = new Proto_C2S_Mail_Onekey_delete();
        m_kNSM.SendMessage(proto);
    }

    //请求一键领取邮件
    public static void GetAllMail()
    {
        // One-key attachment claim with no fields.
        Proto_C2S_Mail_Onekey_get proto = new Proto_C2S_Mail_Onekey_get();
        m_kNSM.SendMessage(proto);
    }

    //请求领取邮件
    public static void GetMail(int mailId)
    {
        Proto_C2S_Mail_Get_attachments proto = new Proto_C2S_Mail_Get_attachments();
        // Claims the attachments of one mail by id.
        proto.mailId = mailId;
        m_kNSM.SendMessage(proto);
    }

    //请求删除邮件
    public static void DeleteMail(int mailId)
    {
        // Deletes one mail by id.
        Proto_C2S_Mail_Delete proto = new Proto_C2S_Mail_Delete();
        proto.mailId = mailId;
        m_kNSM.SendMessage(proto);
    }


    public static void ReadMail(int mailId)
    {
        // Marks one mail as read by id.
        Proto_C2S_Mail_Read proto = new Proto_C2S_Mail_Read();
        proto.mailId = mailId;
        m_kNSM.SendMessage(proto);
    }

    //请求完成主线任务
    public static void ReqFinishTask(int taskId)
    {
        // taskId is narrowed to short. ReqSummitTask and ReqGetDailyTaskAward build the same
        // Sumbit_task message, so all three send identical data for the same id.
        Proto_C2S_Task_Sumbit_task proto = new Proto_C2S_Task_Sumbit_task();
        proto.taskId = (short)taskId;
        m_kNSM.SendMessage(proto);
    }

    public static void ReqRefreshTaskNode(int taskId)
    {
        // Asks the server to refresh the node state of the task; the id is narrowed to short.
        Proto_C2S_Task_Update_node proto = new Proto_C2S_Task_Update_node();
        proto.taskId = (short)taskId;
        m_kNSM.SendMessage(proto);
    }


    //请求接取任务
    public static void ReqAcceptTask(int taskId)
    {
        // Accepts the task; the id is narrowed to short.
        Proto_C2S_Task_Accept_task proto = new Proto_C2S_Task_Accept_task();
        proto.taskId = (short)taskId;
        m_kNSM.SendMessage(proto);
    }

    //请求完成任务
    public static void ReqSummitTask(int taskId)
    {
        // Same message as ReqFinishTask.
        Proto_C2S_Task_Sumbit_task proto = new Proto_C2S_Task_Sumbit_task();
        proto.taskId = (short)taskId;
        m_kNSM.SendMessage(proto);
    }

    //请求新的日常任务
    public static void ReqNewRingTask()
    {
        // Sends the guild new-loop message with no fields.
        Proto_C2S_Guild_Request_new_loop proto = new Proto_C2S_Guild_Request_new_loop();
        m_kNSM.SendMessage(proto);
    }

    //请求放弃任务
    public static void ReqGiveUpTask(int taskId)
    {
        // Abandons the task; the id is narrowed to short.
        Proto_C2S_Task_Forgo_task proto = new Proto_C2S_Task_Forgo_task();
        proto.taskId = (short)taskId;
        m_kNSM.SendMessage(proto);
    }

    public static void ReqGetDailyTaskAward(int taskId)
    {
        // Same message as ReqFinishTask.
        Proto_C2S_Task_Sumbit_task proto = new Proto_C2S_Task_Sumbit_task();
        proto.taskId = (short)taskId;
        m_kNSM.SendMessage(proto);
    }

    // 请求副本胜利
    public static void ReqSceneSingleVictory(int sceneProto, int curHp)
    {
        Proto_C2S_Scene_Single_victory proto = new Proto_C2S_Scene_Single_victory();
        // The scene id is narrowed to short, while current HP is sent as a full int.
        proto.sceneProto = (short)sceneProto;
        proto.curhp = curHp;
        m_kNSM.SendMessage(proto);
    }

    // 请求条件失败
    public static void ReqSceneMissionFail(int sceneProto)
    {
        Proto_C2S_Scene_Mission_fail proto = new Proto_C2S_Scene_Mission_fail();
        // Reports failure of the scene's condition; the scene id is narrowed to short.
        proto.sceneProto = (short)sceneProto;
        m_kNSM.SendMessage(proto);
    }

    // 请求离开副本
    public static void ReqLeaveDungeon()
    {
        // While a scene is loading the call does nothing and nothing is queued, so the caller must
        // request again after loading.
        if(SceneLoaderMgr.isLoading == true) return;
        Proto_C2S_Scene_Leave_dungeon proto = new Proto_C2S_Scene_Leave_dungeon();
        m_kNSM.SendMessage(proto);
    }

    // 请求发送广播聊天
    public static void ReqNonprivateChat(int channelType, string msgContent, List<sbyte> voiceContent = null)
    {
        Logger.Log("SendNonPrivateChat");
        // A null voice argument is replaced with an empty list, so the message never carries a
        // null voice_msg. The channel type is narrowed to sbyte.
        if (voiceContent == null)
        {
            voiceContent = new List<sbyte>();
        }
        Proto_C2S_Chat_Send_channel_chat proto = new Proto_C2S_Chat_Send_channel_chat();
        proto.channel_type = (sbyte)channelType;
        proto.msg_content = msgContent;
        proto.voice_msg = voiceContent;
        m_kNSM.SendMessage(proto);
    }

    // 请求发送悄悄话
    public static void ReqPrivateChat(int targetId, string msgContent, List<sbyte> voiceContent = null)
    {
        // Before sending, every call marks a private message as pending. It activates MainView's
        // MessageTip and records the private chat type and target in the shared chat parameters.
        DataEntry.messageTipModel.PrivateMessageState = true;
        MainView.GetInstance().MessageTip.SetActive(true);
        DataEntry.messageTipModel.chatParam.ChatType = CHAT_TYPE.PRIVATE;
        DataEntry.messageTipModel.chatParam.TargetPlayerId = targetId;
        Logger.Log("SendPrivateChat");
        if (voiceContent == null)
        {
            // Same null-to-empty rule as the public channel chat.
            voiceContent = new List<sbyte>();
        }
        Proto_C2S_Chat_Send_private_chat proto = new Proto_C2S_Chat_Send_private_chat();
        proto.recvId = targetId;
        proto.msg_content = msgContent;
        proto.voice_msg = voiceContent;
        m_kNSM.SendMessage(proto);
    }

    //请求语音数据
    public static void ReqVoiceData(uint voiceId)
    {
        Proto_C2S_Chat_Get_voice_msg proto = new Proto_C2S_Chat_Get_voice_msg();
        // The uint id is reinterpreted as int, so ids above int.MaxValue turn negative. For
        // example, 3000000000 is sent as −1294967296.
        proto.voice_id = (int)voiceId;
        m_kNSM.SendMessage(proto);
    }

    //请求角色复活
    public static void ReqRelivePlayer(int state)
    {
        Proto_C2S_Scene_Player_relive proto = new Proto_C2S_Scene_Player_relive();
        // The revive state is narrowed to sbyte.
        proto.relive = (sbyte)state;
        m_kNSM.SendMessage(proto);
    }

    // Reports a scene object's new state and position
    public static void ReqObjStateChange(SCENE_OBJECT_TYPE objType, int objId, int state, float x, float y, float z)
    {
        Proto_C2S_Scene_Obj_status_change proto = new Proto_C2S_Scene_Obj_status_change();
        // The enum and state are both narrowed to sbyte; the position is sent as three floats.
        proto.objtype = (sbyte)objType;
        proto.objId = objId;
        proto.status = (sbyte)state;
        proto.posX = x;
        proto.posY = y;
        proto.posZ = z;
        m_kNSM.SendMessage(proto);
    }

    //请求镶嵌撤下 0主属性，1，2，3附属性
    public static void ReqGemEmbedDown(int roleId, short pos, sbyte embedPos)
    {
        // embedPos selects the socket as the existing comment describes; no BindCheck runs here.
        Proto_C2S_Bag_ReqGemEmbedDown proto = new Proto_C2S_Bag_ReqGemEmbedDown();
        proto.roleId = roleId;
        proto.pos = pos;
        proto.embedPos = embedPos;
        m_kNSM.SendMessage(proto);
    }

    //请求翻牌
    public static void ReqTurnCard(int type, int index)
    {
        Proto_C2S_Scene_Notice_turn_card proto = new Proto_C2S_Scene_Notice_turn_card();
        // Both values are narrowed to sbyte, so an index of 200 would be sent as −56.
        proto.type = (sbyte)type;
        proto.index = (sbyte)index;
        m_kNSM.SendMessage(proto);
    }

    // 请求装备强化
    public static void ReqItemStrength(int roleId, short pos)
    {
        // Only roleId and pos are set, so BindCheck inspects the bag and equip slots at pos and
        // skips the id lookup.
        BindCheck(new _param(){roleId = roleId,pos = pos}, OnStrengthMakeSureFunc) ;
    }

    static void OnStrengthMakeSureFunc(object param1)
    {
        // The unboxing cast throws InvalidCastException if param1 is not a boxed _param, and
        // NullReferenceException if it is null.
        Proto_C2S_Bag_ReqItemStren proto11 = new Proto_C2S_Bag_ReqItemStren();
        var param = ((_param)param1);
        proto11.pos = param.pos;
        proto11.roleId = param.roleId;
        m_kNSM.SendMessage(proto11);
    }

    /// <summary>
    /// 镶嵌宝石
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="pos"></param>
    /// <param name="embedPos"></param> 镶嵌位置
    /// <param name="gemPos"></param> 镶嵌物品位置
    public static void ReqGemEmbedUp(int roleId, short pos, sbyte embedPos, short gemPos)
    {
        // All four values ride in _param so the callback can rebuild the full embed request after
        // any confirmation.
        BindCheck(new _param(){roleId = roleId,pos = pos,embedPos = embedPos,gemPos = gemPos}, OnGemEmbedUpMakeSureFunc);
    }

    static void OnGemEmbedUpMakeSureFunc(object param1)
    {
        // Copies the four fields set by ReqGemEmbedUp back out of the unboxed _param.
        Proto_C2S_Bag_ReqGemEmbedUp proto = new Proto_C2S_Bag_ReqGemEmbedUp();
        var param = ((_param)param1);
        proto.roleId = param.roleId;
        proto.pos = param.pos;
        proto.embedPos = param.embedPos;
        proto.gemPos = param.gemPos;
        m_kNSM.SendMessage(proto);
    }

    // 打孔
    public static void On_C2S_Bag_ReqSlot(int roleId, short pos, sbyte embedPos)
    {
        // Slot opening is sent directly with no BindCheck.
        Proto_C2S_Bag_ReqSlot proto = new Proto_C2S_Bag_ReqSlot();
        proto.roleId = roleId;
        proto.pos = pos;
        proto.embedPos = embedPos;
        m_kNSM.SendMessage(proto);
    }

    // 合并
    public static void ReqCombine(int protoId, short num)
    {
        // pos stays 0 here, so BindCheck checks the first bag item whose id is protoId. For
        // example, protoId 3 with bag items of id 3 bound 0 under a template bound 2 prompts
        // first.
        BindCheck(new _param(){protoId=protoId,num=num}, OnCombineMakeSureFunc);
    }

    static void OnCombineMakeSureFunc(object param1)
    {
        Proto_C2S_Bag_ReqCombine combine = new Proto_C2S_Bag_ReqCombine();
        // Only protoId and num are meaningful here; the other _param fields are zero.
        _param param = ((_param)param1);
        combine.protoId = param.protoId;
        combine.num = param.num;
        m_kNSM.SendMessage(combine);
    }

    // 装备合成
    public static void ReqEquipCombine(int protoId)
    {
        // Equipment combining is sent directly with no BindCheck, unlike ReqCombine.
        Proto_C2S_Bag_ReqEquipCombine proto = new Proto_C2S_Bag_ReqEquipCombine();
        proto.protoId = protoId;
        m_kNSM.SendMessage(proto);
    }

    // 装备进阶
    public static void ReqItemStarUp(short pos, int roleId)
    {
        // Star-up is bind-checked the same way as strengthening, using the slot at pos.
        BindCheck(new _param(){roleId=roleId,pos = pos}, OnStarMakeSureFunc);
    }

    static void OnStarMakeSureFunc(object param1)
    {
        // Rebuilds the star-up message from the pos and roleId stored in _param.
        Proto_C2S_Bag_ItemStar proto = new Proto_C2S_Bag_ItemStar();
        var param = ((_param)param1);
        proto.pos = param.pos;
        proto.roleId = param.roleId;
        m_kNSM.SendMessage(proto);
    }

    // 装备分解
    public static void ReqItemMelt(short pos, int roleId)
    {
        // Melting is sent directly without a bind confirmation.
        Proto_C2S_Bag_ItemMelt proto = new Proto_C2S_Bag_ItemMelt();
        proto.pos = pos;
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    // 请求洗炼
    public static void ReqBaptise(int roleId, short pos)
    {
        // Baptise is bind-checked using the slot at pos before the request is sent.
        BindCheck(new _param(){roleId=roleId,pos=pos}, OnBaptiseMakeSureFunc);
    }

    static void OnBaptiseMakeSureFunc(object param1)
    {
        // Rebuilds the baptise message from the pos and roleId stored in _param.
        Proto_C2S_Bag_ReqBaptise proto = new Proto_C2S_Bag_ReqBaptise();
        _param param = ((_param)param1);
        proto.pos = param.pos;
        proto.roleId = param.roleId;
        m_kNSM.SendMessage(proto);
    }

    // 请求洗炼锁定
    public static void ReqBaptiseLock(int roleId, short pos, sbyte location, sbyte lock_stat)
    {
        // location and lock_stat are passed through unchanged as sbyte.
        Proto_C2S_Bag_ReqBaptiseLock proto = new Proto_C2S_Bag_ReqBaptiseLock();
        proto.roleId = roleId;
        proto.pos = pos;
        proto.location = location;
        proto.lock_stat = lock_stat;
        m_kNSM.SendMessage(proto);
    }

    // 请求角色使用技能
    public static void BroadcastPlayerSkill(int skillId, int skillLv, int camp, EntityBase target, Vector3 forward, Vector3? preBeginPos, Vector3? preBeginDir, Vector3? preEndPos, int comboId)
    {
        // Only the x and z of forward are sent. The level and camp are narrowed to sbyte.
        var proto = new Proto_C2S_Scene_Player_skill_use();
        proto.skillId = skillId;
        proto.skillLv = (sbyte)skillLv;
        proto.camp = (sbyte)camp;
        proto.forwardX = forward.x;
        proto.forwardZ = forward.z;

        // Each optional vector that is null is written as 100000 on all three axes. For example, a
        // null preBeginPos gives posX = posY = posZ = 100000.
        if (preBeginPos != null)
        {
            proto.posX = preBeginPos.Value.x;
            proto.posY = preBeginPos.Value.y;
            proto.posZ = preBeginPos.Value.z;
        }
        else { proto.posX = proto.posY = proto.posZ = 100000.0f; }
        if (preBeginDir != null)
        {
            proto.dircX = preBeginDir.Value.x;
            proto.dircY = preBeginDir.Value.y;
            proto.dircZ = preBeginDir.Value.z;
        }
        else { proto.dircX = proto.dircY = proto.dircZ = 100000.0f; }
        if (preEndPos != null)
        {
            proto.endX = preEndPos.Value.x;
            proto.endY = preEndPos.Value.y;
            proto.endZ = preEndPos.Value.z;
        }
        else { proto.endX = proto.endY = proto.endZ = 100000.0f; }

        // A null target is sent as target id 0.
        proto.targetId = target != null ? target.gid : 0;
        proto.comboId = comboId;
        // The server tick is stamped at build time so the message carries the client's current
        // server-time reading.
        proto.tick = TimeManager.Instance.ServerTick;
        // Reads NetSocketManager.Instance afresh instead of using m_kNSM.
        NetSocketManager.Instance.SendMessage(proto);
    }

    // 请求玩家召唤物使用技能
    public static void BroadcastOBJSkill(int gid, int skillId, int skillLv, int camp, EntityBase target, Vector3 forward, Vector3? preBeginPos, Vector3? preBeginDir, Vector3? preEndPos, int comboId)
    {
        // Same layout as BroadcastPlayerSkill, plus the gid of the summoned object that casts.
        var proto = new Proto_C2S_Scene_Obj_skill_use();
        proto.gid = gid;
        proto.skillId = skillId;
        proto.skillLv = (sbyte)skillLv;
        proto.camp = (sbyte)camp;
        proto.forwardX = forward.x;
        proto.forwardZ = forward.z;

        // The same null-to-100000 rule applies to each optional vector here.
        if (preBeginPos != null)
        {
            proto.posX = preBeginPos.Value.x;
            proto.posY = preBeginPos.Value.y;
            proto.posZ = preBeginPos.Value.z;
        }
        else { proto.posX = proto.posY = proto.posZ = 100000.0f; }
        if (preBeginDir != null)
        {
            proto.dircX = preBeginDir.Value.x;
            proto.dircY = preBeginDir.Value.y;
            proto.dircZ = preBeginDir.Value.z;
        }
        else { proto.dircX = proto.dircY = proto.dircZ = 100000.0f; }
        if (preEndPos != null)
        {
            proto.endX = preEndPos.Value.x;
            proto.endY = preEndPos.Value.y;
            proto.endZ = preEndPos.Value.z;
        }
        else { proto.endX = proto.endY = proto.endZ = 100000.0f; }

        proto.targetId = target != null ? target.gid : 0;
        proto.comboId = comboId;
        proto.tick = TimeManager.Instance.ServerTick;
        NetSocketManager.Instance.SendMessage(proto);
    }

    // 广播玩家技能产生子弹
    public static void BroadcastPlayerSkillBullet(int skillId, int skillLv, int spid, int camp, EntityBase target, Vector3 vec3BeginPos, Vector3 vec3BeginDir, float range)
    {
        // spid goes into groupId. The start position and all three direction axes are always sent,
        // with no null handling, and the range is passed through.
        var proto = new Proto_C2S_Scene_Player_skill_shoot();
        proto.skillId = skillId;
        proto.skillLv = (sbyte)skillLv;
        proto.groupId = spid;
        proto.camp = (sbyte)camp;
        proto.posX = vec3BeginPos.x;
        proto.posY = vec3BeginPos.y;
        proto.posZ = vec3BeginPos.z;
        proto.dircX = vec3BeginDir.x;
        proto.dircY = vec3BeginDir.y;
        proto.dircZ = vec3BeginDir.z;
        proto.range = range;
        proto.targetId = target != null ? target.gid : 0;
        proto.tick = TimeManager.Instance.ServerTick;
        NetSocketManager.Instance.SendMessage(proto);
    }

    //广播角色召唤物子弹
    public static void BroadcastOBJSkillBullet(int gid, int skillId, int skillLv, int spid, int camp, EntityBase target, Vector3 vec3BeginPos, Vector3 vec3BeginDir, float range)
    {
        var proto = new Proto_C2S_Scene_Obj_skill_shoot();
        // Object form of the bullet message, adding the owning object's gid.
        proto.gid = gid;
        proto.skillId = skillId;
        proto.skillLv = (sbyte)skillLv;
        proto.groupId = spid;
        proto.camp = (sbyte)camp;
        proto.posX = vec3BeginPos.x;
        proto.posY = vec3BeginPos.y;
        proto.posZ = vec3BeginPos.z;
        proto.dircX = vec3BeginDir.x;
        proto.dircY = vec3BeginDir.y;
        proto.dircZ = vec3BeginDir.z;
        proto.range = range;
        proto.targetId = target != null ? target.gid : 0;
        proto.tick = TimeManager.Instance.ServerTick;
        NetSocketManager.Instance.SendMessage(proto);
    }

    //广播角色技能主动位移
    public static void BroadcastPlayerSkillBlink(int mapId, int skillId, int skillLv, int spid, int camp, Vector3 vec3BeginDir, Vector3 vec3EndPos)
    {
        // Sends direction and end position on all three axes, with no target or start position.
        var proto = new Proto_C2S_Scene_Player_skill_move();
        proto.skillId = skillId;
        proto.skillLv = (sbyte)skillLv;
        proto.groupId = spid;
        proto.camp = (sbyte)camp;
        proto.dircX = vec3BeginDir.x;
        proto.dircY = vec3BeginDir.y;
        proto.dircZ = vec3BeginDir.z;
        proto.endX = vec3EndPos.x;
        proto.endY = vec3EndPos.y;
        proto.endZ = vec3EndPos.z;
        proto.tick = TimeManager.Instance.ServerTick;
        NetSocketManager.Instance.SendMessage(proto);
    }

    //广播角色召唤物技能主动位移
    public static void BroadcastObjSkillBlink(int gid, int skillId, int skillLv, int spid, int camp, Vector3 vec3BeginDir, Vector3 vec3EndPos)
    {
        var proto = new Proto_C2S_Scene_Obj_skill_move();
        // Object form of the blink message, adding the object's gid.
        proto.gid = gid;
        proto.skillId = skillId;
        proto.skillLv = (sbyte)skillLv;
        proto.groupId = spid;
        proto.camp = (sbyte)camp;
        proto.dircX = vec3BeginDir.x;
        proto.dircY = vec3BeginDir.y;
        proto.dircZ = vec3BeginDir.z;
        proto.endX = vec3EndPos.x;
        proto.endY = vec3EndPos.y;
        proto.endZ = vec3EndPos.z;
        proto.tick = TimeManager.Instance.ServerTick;
        NetSocketManager.Instance.SendMessage(proto);
    }

    //请求进入匹配
    public static void ReqPvpBattle(int battltId)
    {
        // The battle id is sent as the PVP type to enter matching.
        Proto_C2S_Pvp_Pvp_sign proto = new Proto_C2S_Pvp_Pvp_sign();
        proto.pvpType = battltId;
        m_kNSM.SendMessage(proto);
    }

    //请求退出匹配
    public static void ReqPvpExit(int battltId)
    {
        Proto_C2S_Pvp_Pvp_exit proto = new Proto_C2S_Pvp_Pvp_exit();
        // The same PVP type is used to leave matching.
        proto.pvpType = battltId;
        m_kNSM.SendMessage(proto);

    }

    //请求离开副本
    public static void ReqSceneOverLeave()
    {
        // Unlike ReqLeaveDungeon, this sends even while a scene is loading.
        Proto_C2S_Scene_Over_leave proto = new Proto_C2S_Scene_Over_leave();
        m_kNSM.SendMessage(proto);
    }

    //请求发起投诉建议
    public static void ReqSuggest(int type, string title, string content)
    {
        Proto_C2S_Common_Complaint proto = new Proto_C2S_Common_Complaint();
        // The complaint type is narrowed to sbyte, and the title and content are sent as given.
        proto.type = (sbyte)type;
        proto.title = title;
        proto.content = content;
        m_kNSM.SendMessage(proto);
    }

    //请求技能召唤
    public static void On_C2S_Scene_Player_skill_summon(int skillId, int skillLv, int groupId, Vector3 vec3Pos, Vector3 vec3Dir)
    {
        // The position goes into the end fields and only x and z of the direction are sent. Unlike
        // the other skill messages, no tick or target is set.
        var proto = new Proto_C2S_Scene_Player_skill_summon();
        proto.skillId = skillId;
        proto.skillLv = (sbyte)skillLv;
        proto.groupId = groupId;
        proto.dircX = vec3Dir.x;
        proto.dircZ = vec3Dir.z;
        proto.endX = vec3Pos.x;
        proto.endY = vec3Pos.y;
        proto.endZ = vec3Pos.z;
        m_kNSM.SendMessage(proto);
    }

    // 修改公告
    public static void ReqChangeNotice(string noticeStr)
    {

    }
    
    // 创建工会
    public static void ReqCreateSociety(string name)
    {

    }

    // 工会捐献
    public static void ReqSocietyDonate(int gold, int real_gold)
    {

    }

    // 解散工会
    public static void ReqDismiss()
    {
    }

    // 获取入会申请列表
    public static void ReqGetApplyList(sbyte curPage)
    {

    }

    // 申请加入公会
    public static void ReqJoinSociety(int guild_id)
    {
        // Applies to the guild with the given id.
        Proto_C2S_Guild_Join proto = new Proto_C2S_Guild_Join();
        proto.guild_id = guild_id;
        m_kNSM.SendMessage(proto);
        
    }

    //请求邀请加入公会
    public static void InviteGuild(int roleId)
    {
        // Invites roleId to the player's guild.
        Proto_C2S_Guild_ReqInvite proto = new Proto_C2S_Guild_ReqInvite();
        proto.role_id = roleId;
        m_kNSM.SendMessage(proto);
    }

    //回应邀请
    public static void Guild_response(int id)
    {
        // The id is sent as role_id in the agree-invite message.
        Proto_C2S_Guild_ReqAgreeInvite proto = new Proto_C2S_Guild_ReqAgreeInvite();
        proto.role_id = id;
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_Trade_Req_onsale_price(short pos)
    {
        // Asks the on-sale price for the item at bag slot pos.
        Proto_C2S_Trade_Req_onsale_price proto = new Proto_C2S_Trade_Req_onsale_price();
        proto.pos = pos;
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_Trade_Push_onsale(short pos, int bindGold, int gold, short saleNum)
    {
        // Puts saleNum items from slot pos on sale, with separate bindGold and gold prices.
        Proto_C2S_Trade_Push_onsale proto = new Proto_C2S_Trade_Push_onsale();
        proto.pos = pos;
        proto.bindGold = bindGold;
        proto.gold = gold;
        proto.saleNum = saleNum;
        m_kNSM.SendMessage(proto);
    }
    public static void On_C2S_Trade_Req_player_trade()
    {
        // Requests the player's own trade listings with no fields.
        Proto_C2S_Trade_Req_player_trade proto = new Proto_C2S_Trade_Req_player_trade();
        m_kNSM.SendMessage(proto);
    }
    public static void On_C2S_Trade_Pull_offsale(short tradeType, int uid)
    {
        // Withdraws listing uid of the given trade type.
        Proto_C2S_Trade_Pull_offsale proto = new Proto_C2S_Trade_Pull_offsale();
        proto.tradeType = tradeType;
        proto.uid = uid;
        m_kNSM.SendMessage(proto);
    }
    public static void On_C2S_Trade_Req_onsale(short tradeType, sbyte useLv, sbyte quality, sbyte sortType, short page)
    {
        // Queries listings filtered by level and quality, sorted by sortType, for one page.
        Proto_C2S_Trade_Req_onsale proto = new Proto_C2S_Trade_Req_onsale();
        proto.tradeType = tradeType;
        proto.useLv = useLv;
        proto.quality = quality;
        proto.sortType = sortType;
        proto.page = page;
        m_kNSM.SendMessage(proto);

    }
    public static void On_C2S_Trade_Req_trade_buy(short tradeType, int uid)
    {
        // Buys listing uid of the given trade type.
        Proto_C2S_Trade_Req_trade_buy proto = new Proto_C2S_Trade_Req_trade_buy();
        proto.tradeType = tradeType;
        proto.uid = uid;
        m_kNSM.SendMessage(proto);
    }
    // 请求角色技能列表
	public static void RequestRoleSkillList()
	{
		// Requests the role's skill list with no fields.
		Proto_C2S_Role_ReqRoleSkill proto = new Proto_C2S_Role_ReqRoleSkill();
		m_kNSM.SendMessage(proto);
	}
	
	// 请求角色技能升级
	public static void RequestRoleSkillUp(int skillId)
	{
		// Upgrades the skill with the given id.
		Proto_C2S_Role_ReqRoleSkillUp proto = new Proto_C2S_Role_ReqRoleSkillUp();
		proto.skillId = skillId;
		m_kNSM.SendMessage(proto);
	}



    /************************************************************************/
    /* 组队系统                                                             */
    /************************************************************************/

    public static void On_C2S_Team_Get_friend_list(sbyte type)
    {
        // type is passed unchanged to select which friend list is returned for team invites.
        var proto = new Proto_C2S_Team_Get_friend_list();
        proto.type = type;
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_Team_Create_team()
    {
        // Creates a team with no parameters.
        var proto = new Proto_C2S_Team_Create_team();
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_Team_Match()
    {
        // Same message as OnC2S_Team_Match below; both send an empty match request.
        var proto = new Proto_C2S_Team_Match();
        m_kNSM.SendMessage(proto);
    }
    public static void On_C2S_Team_Join(int team_id)
    {

        // The join is sent only when the role level reaches the activeParam of func module 10048.
        // For example, Lv 20 against activeParam 25 shows a tip naming Lv25 and sends nothing.
        if (DataEntry.roleModel.Lv >= DataEntry.funcModel.GetFuncVoByModule(10048).activeParam)
        {
            var proto = new Proto_C2S_Team_Join();
            proto.team_id = team_id;
            m_kNSM.SendMessage(proto);
            // The return keeps the level tip from showing after a successful send.
            return;
        }
        QuickTips.ShowRedQuickTips("当前等级不够，需要等级Lv" + DataEntry.funcModel.GetFuncVoByModule(10048).activeParam);
    }

    public static void On_C2S_Team_Continue_Enter_game()
    {
        // Sends the continue-start-game message with no fields.
        var proto = new Proto_C2S_Team_Continue_start_game();
        m_kNSM.SendMessage(proto);
    }


    public static void On_C2S_Team_Kick_role(int role_id)
    {
        // Kicks role_id from the team.
        var proto = new Proto_C2S_Team_Kick_role();
        proto.role_id = role_id;
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_Team_Invite_role(int role_id)
    {
        // Invites role_id to the team.
        var proto = new Proto_C2S_Team_Invite_role();
        proto.role_id = role_id;
        m_kNSM.SendMessage(proto);
    }

    public static void OnC2S_Team_Match()
    {
        // Identical to On_C2S_Team_Match.
        var proto = new Proto_C2S_Team_Match();
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_Team_Quit_team()
    {
        // Leaves the current team.
        var proto = new Proto_C2S_Team_Quit_team();
        m_kNSM.SendMessage(proto);
    }
    public static void On_C2S_Team_Invite_response(int team_id, sbyte result)
    {
        // result is passed unchanged as the answer to team team_id's invitation.
        var proto = new Proto_C2S_Team_Invite_response();
        proto.team_id = team_id;
        proto.result = result;
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_Team_Swap_captain(int target_role_id)
    {
        // Passes captaincy to target_role_id.
        var proto = new Proto_C2S_Team_Swap_captain();
        proto.target_role_id = target_role_id;
        m_kNSM.SendMessage(proto);
    }



    public static void On_C2S_Flagtower_Leave_award()
    {
        // Flagtower leave award with no fields.
        var proto = new Proto_C2S_Flagtower_Leave_award();
        m_kNSM.SendMessage(proto);
    }

    /// <summary>
    /// 1为自动　0为取消自动战斗
    /// </summary>
    /// <param name="isAuto"></param>
    public static void SendAutoFight(int isAuto)
    {
        var proto = new Proto_C2S_Scene_Player_autofight();
        // Narrowed to sbyte; the values are as the summary describes.
        proto.isAuto = (sbyte)isAuto;
        m_kNSM.SendMessage(proto);
    }

    /// <summary>
    /// 自动施放技能
    /// </summary>
    /// <param name="isAuto"></param>
    /// <param name="skillId"></param>
    /// <param name="skillLv"></param>
    public static void SendAutoShoot(int isAuto, int skillId, int skillLv)
    {
        // isAuto is narrowed to sbyte, but the skill id and level are sent as full ints, unlike
        // the sbyte level in skill broadcasts.
        var proto = new Proto_C2S_Scene_Auto_shoot();
        proto.isAuto = (sbyte)isAuto;
        proto.autoID = skillId;
        proto.autoLv = skillLv;
        m_kNSM.SendMessage(proto);
    }

    // 系统提示广播
    public static void ReqSysmsgBrocast(short msgPos, short msgId,List<string> strParam)
    {
        // The message holds the caller's list object itself, not a copy.
        Proto_C2S_Common_Sysmsg_brocast proto = new Proto_C2S_Common_Sysmsg_brocast();
        proto.msgPos = msgPos;
        proto.msgId = msgId;
        proto.strParam = strParam;
        m_kNSM.SendMessage(proto);
    }

    // 系统提示广播
    public static void ReqSysmsgBrocastForLua(short msgPos, short msgId, LuaTable strParam)
    {
        // Lua variant of the broadcast. Each table value is turned to text with ToString and
        // appended to strParam, in the order Values enumerates them.
        Proto_C2S_Common_Sysmsg_brocast proto = new Proto_C2S_Common_Sysmsg_brocast();
        proto.msgPos = msgPos;
        proto.msgId = msgId;
        foreach(object var in strParam.Values)
        {
            proto.strParam.Add(var.ToString());
        }
        m_kNSM.SendMessage(proto);
    }


    
    // 新手教程消息
    private static short step = 0;
    /// <summary>
    /// One message object is created once and reused. Each send overwrites its step and passes the
    /// same instance to SendMessage.
    /// </summary>
    private static Proto_C2S_Login_Newhand_step proto = new Proto_C2S_Login_Newhand_step();
    /// <summary>
    /// Sends only when eventId is greater than the last step sent, so steps reported in a session
    /// only increase. For example, after 3, a call with 2 or 3 is ignored and 5 is sent. Ids of 0
    /// or below are never sent, since step starts at 0.
    /// </summary>
    public static void On_C2S_Login_Newhand_step(short eventId)
    {
        if (eventId > step)
        {
            proto.step = eventId;
            m_kNSM.SendMessage(proto);
            // step is updated after the send, so a later equal id is filtered out.
            step = eventId;
        }
    }



    // 请求增加体力
    public static void ReqAddVigour()
    {
        // Sends the buy-vigour message with no fields.
        Proto_C2S_Role_ReqBuyVigour proto = new Proto_C2S_Role_ReqBuyVigour();
        m_kNSM.SendMessage(proto);
    }

    // 请求批量分解
    public static void ReqBatchMelt(LuaTable param)
    {
        // Each table value is parsed with short.Parse of its text. A non-numeric value or one
        // outside short's range, such as "40000", throws before the message is sent, because
        // sending follows the loop.
        Proto_C2S_Bag_ItemBetchMelt proto = new Proto_C2S_Bag_ItemBetchMelt();
        foreach(object var in param.Values)
        {
            proto.pos.Add(short.Parse(var.ToString()));
        }
        m_kNSM.SendMessage(proto);
    }

    // 请求竞技场信息
    public static void C2S_Arena_ReqArenaInfo()
    {
        // Arena info request with no fields.
        Proto_C2S_Arena_ReqArenaInfo proto = new Proto_C2S_Arena_ReqArenaInfo();
        m_kNSM.SendMessage(proto);
    }

    // 领取排名奖励
    public static void C2S_Arena_ReqGetAward()
    {
        // Claims the ranking award; no fields.
        Proto_C2S_Arena_ReqGetAward proto = new Proto_C2S_Arena_ReqGetAward();
        m_kNSM.SendMessage(proto);
    }

    // 清除CD
    public static void C2S_Arena_ReqClearCd()
    {
        // Clears the arena cooldown; no fields.
        Proto_C2S_Arena_ReqClearCd proto = new Proto_C2S_Arena_ReqClearCd();
        m_kNSM.SendMessage(proto);
    }

    // 增加挑战次数
    public static void C2S_Arena_ReqAddFightNum()
    {
        // Buys an extra arena challenge; no fields.
        Proto_C2S_Arena_ReqAddFightNum proto = new Proto_C2S_Arena_ReqAddFightNum();
        m_kNSM.SendMessage(proto);
    }

    // 主动挑战
    public static void C2S_Arena_ReqPk(int roleId)
    {
        // Challenges roleId in the arena.
        Proto_C2S_Arena_ReqPk proto = new Proto_C2S_Arena_ReqPk();
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    // 对手详细信息
    public static void C2S_Arena_ReqRoleInfo(int roleId)
    {
        // Requests the arena opponent's details.
        Proto_C2S_Arena_ReqRoleInfo proto = new Proto_C2S_Arena_ReqRoleInfo();
        proto.roleId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //请求消息记录聊天信息
    public static void On_Chat_Get_chat_logger(int roleId)
    {
        // Records the target in the shared chat parameters before requesting the log, as
        // ReqPrivateChat does. Clearing the log below does not touch them.
        DataEntry.messageTipModel.chatParam.TargetPlayerId = roleId;
        Proto_C2S_Chat_Get_chat_logger proto = new Proto_C2S_Chat_Get_chat_logger();
        proto.recvId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //清除消息记录
    public static void On_Chat_Clear_chat_logger(int roleId)
    {
        // Clears the chat log with roleId only on the request side; local chat state is not
        // changed here.
        Proto_C2S_Chat_Clear_chat_logger proto = new Proto_C2S_Chat_Clear_chat_logger();
        proto.recvId = roleId;
        m_kNSM.SendMessage(proto);
    }

    //请求爬塔信息
    public static void On_C2S_Pata_Get_info()
    {
        // Tower info request with no fields.
        var proto = new Proto_C2S_Pata_Get_info();
        m_kNSM.SendMessage(proto);
    }

    public static void On_Proto_C2S_Pata_Pk()
    {
        // Starts a tower fight; no fields.
        var proto = new Proto_C2S_Pata_Pk();
        m_kNSM.SendMessage(proto);
    }

    public static void On_Proto_C2S_Pata_Reset()
    {
        // Resets tower progress; no fields.
        var proto = new Proto_C2S_Pata_Reset();
        m_kNSM.SendMessage(proto);
    }

    public static void GetBaoxiang(int chapterId, int chapterType)
    {
        // Requests the reward of one chapter, identified by id and type.
        var proto = new Proto_C2S_Progress_ReqChapterReward();
        proto.chapter_id = chapterId;
        proto.chapter_type = chapterType;
        m_kNSM.SendMessage(proto);
    }

    public static void ReqActStatus()
    {
        // Activity status request with no fields.
        var proto = new Proto_C2S_Progress_ReqActStatus();
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_Pata_Sync_boss_hp(int hp, int maxHp)
    {
        // Reports the boss's current and maximum HP as full ints.
        var proto = new Proto_C2S_Pata_Sync_boss_hp();
        proto.hp = hp;
        proto.max_hp = maxHp;
        m_kNSM.SendMessage(proto);
    }

    public static void getNickList()
    {
        // Sends the title info request with no fields.
        var proto = new Proto_C2S_Title_ReqInfo();
        m_kNSM.SendMessage(proto);
    }
    public static void putNick(int id)
    {
        // Switches to the title with the given id.
        var proto = new Proto_C2S_Title_ReqChange();
        proto.title_id = id;
        m_kNSM.SendMessage(proto);
    }

    public static void reqActiveInfo()
    {
        // Activity info request with no fields.
        var proto = new Proto_C2S_Act_ReqInfo();
        m_kNSM.SendMessage(proto);
    }

    public static void On_C2S_ReqFashionInfo()
    {
        // Fashion info request with no fields.
        var proto = new Proto_C2S_Bag_ReqFashionInfo();
        m_kNSM.SendMessage(proto);
    }
    public static void On_C2S_ReqShiftFashion(int itemId)
    {
        // Switches fashion to the given item id.
        var proto = new Proto_C2S_Bag_ReqShiftFashion();
        proto.itemId = itemId;
        m_kNSM.SendMessage(proto);
    }

	// PVE PK
	public static void ReqPvEPKResult(sbyte result)
	{
		// The result is passed unchanged as isWin.
		Proto_C2S_Pvp_Pk_result proto = new Proto_C2S_Pvp_Pk_result();
		proto.isWin = result;
		m_kNSM.SendMessage(proto);
	}

	public static void On_C2S_Common_Exchange_cdkey(string cdkey)
	{
		// Sends the code string as given for redemption.
		Proto_C2S_Common_Exchange_cdkey proto = new Proto_C2S_Common_Exchange_cdkey();
		proto.cdkey = cdkey;
		m_kNSM.SendMessage(proto);
	}

	public static void On_C2S_Role_ReqNoticeRedInfo()
	{
		// Requests red-dot notice info with no fields.
		Proto_C2S_Role_ReqNoticeRedInfo proto = new Proto_C2S_Role_ReqNoticeRedInfo();
		m_kNSM.SendMessage(proto);
	}

}
