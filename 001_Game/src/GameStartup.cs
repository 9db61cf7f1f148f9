/*
 * Drives the step from login to entering the map. StartListener hooks the login reply, and OnLogin
 * stores the role info, registers counted listeners for the bag and role-panel replies, then sends
 * four requests. Each of those two reply handlers lowers the counter through RemoveDataListener
 * and calls TryEnterGame, so EnterGame runs once both replies are in the model, whichever arrives
 * first.
 */
using UnityEngine;
using LitJson;
using Engine;

public class GameStartup
{
    private float m_timeCount;
    private bool m_flag;

    public GameStartup()
    {
        m_timeCount = 0;
        m_flag = true;
    }

    public void StartListener()
    {
        Engine.ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Login_RoleBaseInfo, OnLogin);
        TimeManager.Instance.Initialize();  // listening before the connection's first heartbeat brings the server's time
        // The alert layer is up before the login window, so an alert at login (a failed connection) shows too.
        ResourceManager.Instance.LoadUI("UIAlertCanvas", GameObject.Find("UICanvas").transform.parent, AlertManager.GetInstance().SetAlertLayer);
    }

    private void OnLogin(ProtoBase protoBase)
    {
        Proto_S2C_Login_RoleBaseInfo protoMessage = protoBase as Proto_S2C_Login_RoleBaseInfo;
        DataEntry.roleModel.InitRoleInfo(protoMessage);
        AddDataListener(ProtoMap.ID_S2C_Bag_RetBagInfo, OnBagData);
        AddDataListener(ProtoMap.ID_S2C_Role_RetRolePanel, OnEquipData);
        ProtoRequest.ReqRolePanel(DataEntry.roleModel.RoleId);
        ProtoRequest.BagInfo();
        ProtoRequest.RequestRoleSkillList();
        ProtoRequest.ReqStageList();
    }

    /// <summary>
    /// Number of registered replies still awaited; only AddDataListener and RemoveDataListener
    /// change it, one step each. The skill and stage requests are not counted, so entry never waits
    /// for them.
    /// </summary>
    private int m_DataCounter = 0;

    void AddDataListener(int protoId, ProtocolMediator.CALL_BACK_FUNC callback)
    {
        ++m_DataCounter;
        ProtocolMediator.GetInstance().AddCmdListener(protoId, callback);
    }

    void RemoveDataListener(int protoId)
    {
        --m_DataCounter;
        ProtocolMediator.GetInstance().RemoveCmdListener(protoId);
    }

    private void OnEquipData(ProtoBase protoBase)
    {
        DataEntry.SecondLoad();
        // Removing the listener lowers the count before TryEnterGame checks it.
        RemoveDataListener(protoBase.m_ProtoId);
        DataEntry.roleModel.InitRoleEquip(protoBase as Proto_S2C_Role_RetRolePanel);
        TryEnterGame();
    }

    private void OnBagData(ProtoBase protoBase)
    {
        DataEntry.SecondLoad();
        RemoveDataListener(protoBase.m_ProtoId);
        DataEntry.roleModel.InitRoleBag(protoBase as Proto_S2C_Bag_RetBagInfo);
        TryEnterGame();
    }

    private void TryEnterGame()
    {
        // Example: OnLogin sets the count to 2; the bag reply lowers it to 1 and entry waits, then
        // the panel reply lowers it to 0 and entry runs. Resetting to 0 keeps a negative count
        // from carrying over.
        if (m_DataCounter <= 0)
        {
            m_DataCounter = 0;
            EnterGame();
        }
    }

    private void EnterGame()
    {
        //计算角色属性表
        DataEntry.roleModel.InitRoleAttr();
        // Role attributes are computed just above, only after bag and equipment are both stored,
        // and before the map is entered.
        SceneController.Instance.EnterMap(DataEntry.roleModel.SceneId, -1, false);
        GameTools.UICanvas = GameObject.Find("UICanvas");
        // The layers over the windows: the player menu and the combat-power notice.
        Transform root = GameTools.UICanvas.transform.parent;
        ResourceManager.Instance.LoadUI("UIMenuCanvas", root, menu => MenuManager.GetInstance().InitPanel(menu.transform.FindChild("MenuPanel").gameObject));
        ResourceManager.Instance.LoadUI("UIPowerUpLayer", root, PowerUpImage.InitPowerUpLayer);
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GAME_STARTUP, null, null, null);
        TimeManager.Instance.Initialize();
        PluginTool.Instance.LogEnterGame(
            DataEntry.roleModel.RoleId.ToString(),
            DataEntry.roleModel.Name,
            DataEntry.roleModel.Lv.ToString(),
            DataEntry.loginModel.serverId,
            DataEntry.loginModel.serverName);
        GameTools.isOpenSignInPanel = 1;
    }

    public void Destruct()
    {
        DataEntry.roleModel.Destruct();
    }
}
