/*
 * Runs the client side of the flag-tower fight scene. On entering, it asks the server for the
 * scene view and for flag-tower info, then shows PvpTowerPanel. AddListener registers nine server
 * messages and one local event, and RemoveListener removes the same set. Most handlers cast the
 * message and pass it to DataEntry.towerModel; some then refresh the panel. The three read
 * handlers find the tower entity by gid and forward the message to it, and the local event sends
 * result data from towerModel to a Lua window.
 */
using UnityEngine;
using Engine;

/// <summary>
/// 旗塔场景
/// </summary>
public class SceneFlagTower : SceneFight
{
    protected override void InitGameObjectInScene()
    {
        base.InitGameObjectInScene();

        //通知服务器　已进入场景
        Proto_C2S_Scene_Get_viewin req = new Proto_C2S_Scene_Get_viewin();
        NetSocketManager.Instance.SendMessage(req);

        // Asks for flag-tower info. The Flagtower handlers registered in AddListener store
        // incoming data in DataEntry.towerModel and refresh the panel that is shown next.
        Proto_C2S_Flagtower_Get_info req1 = new Proto_C2S_Flagtower_Get_info();
        NetSocketManager.Instance.SendMessage(req1);

        PvpTowerPanel.Instance.Show();
    }

    protected override void AddListener()
    {
        base.AddListener();

        // Every ID registered here has a matching RemoveCmdListener call in RemoveListener. That
        // removal takes only the ID, so each ID maps to one handler here.
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Read_begin, On_S2C_Flagtower_Read_begin);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Read_break, On_S2C_Flagtower_Read_break);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Read_done, On_ID_S2C_Flagtower_Read_done);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Dungeon_info, On_ID_S2C_Flagtower_Dungeon_info);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Kill_change, On_ID_S2C_Flagtower_Kill_change);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Score_change, On_ID_S2C_Flagtower_Score_change);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Tower_info, On_S2C_Flagtower_Tower_info);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Tower_victory, On_ID_S2C_Flagtower_Tower_victory);
        m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Flagtower_Leave_award, On_S2C_Flagtower_Leave_award);

        // Unlike the entries above, this is a local game event with no payload, not a server
        // message.
        GameDispatcher.AddEventListener(CSharpGameEvent.L2C_OPEN_TOWER_CALU, On_L2C_OPEN_TOWER_CALU);
    }

    protected override void RemoveListener()
    {
        base.RemoveListener();

        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Read_begin);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Read_break);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Read_done);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Dungeon_info);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Kill_change);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Score_change);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Tower_info);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Tower_victory);
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Flagtower_Leave_award);

        GameDispatcher.RemoveEventListener(CSharpGameEvent.L2C_OPEN_TOWER_CALU, On_L2C_OPEN_TOWER_CALU);
    }

    //--------------
    void On_ID_S2C_Flagtower_Tower_victory(ProtoBase param)
    {
        // The as-cast gives null when the message is of another type. The cast message is handed
        // to the model as it is.
        Proto_S2C_Flagtower_Tower_victory e = param as Proto_S2C_Flagtower_Tower_victory;
        DataEntry.towerModel.ResultCopyAward(e);
    }

    void On_S2C_Flagtower_Leave_award(ProtoBase param)
    {
        Proto_S2C_Flagtower_Leave_award e = param as Proto_S2C_Flagtower_Leave_award;
        DataEntry.towerModel.ResultLevelCopyAward(e);
    }

    /// <summary>
    /// Builds the result window's payload from whatever award list and win flag towerModel holds
    /// when the event fires. It then asks Lua to show that window.
    /// </summary>
    void On_L2C_OPEN_TOWER_CALU()
    {
        TowerEventParam parm = new TowerEventParam();
        parm.TowerAwardList = DataEntry.towerModel.TowerAwardList;
        parm.IsWin = DataEntry.towerModel.IsWin;
        GameDispatcher.DispatchToLua<TowerEventParam>(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, CSharpWindowType._10059_Window_PvpTower_Jiesuan, parm, null);
    }

    void On_ID_S2C_Flagtower_Dungeon_info(ProtoBase param)
    {
        Proto_S2C_Flagtower_Dungeon_info e = param as Proto_S2C_Flagtower_Dungeon_info;
        DataEntry.towerModel.FlagTowerDungeonInfo(e);

        PvpTowerPanel.Instance.Refresh();
    }

    void On_S2C_Flagtower_Tower_info(ProtoBase param)
    {
        Proto_S2C_Flagtower_Tower_info e = param as Proto_S2C_Flagtower_Tower_info;
        DataEntry.towerModel.UpdateTowerListInfo(e);

        PvpTowerPanel.Instance.Refresh();
    }

    /// <summary>
    /// Both model updates read the same kill-change message. Unlike the score, tower-info and
    /// dungeon-info handlers, this one does not refresh the panel.
    /// </summary>
    void On_ID_S2C_Flagtower_Kill_change(ProtoBase param)
    {
        Proto_S2C_Flagtower_Kill_change e = param as Proto_S2C_Flagtower_Kill_change;
        DataEntry.towerModel.FlagTowerKillChange(e); 
        DataEntry.towerModel.FlagTowerDeathChange(e); 
    }

    void On_ID_S2C_Flagtower_Score_change(ProtoBase param)
    {
        Proto_S2C_Flagtower_Score_change e = param as Proto_S2C_Flagtower_Score_change;
        DataEntry.towerModel.FlagTowerScoreChange(e); 
        PvpTowerPanel.Instance.Refresh();
    }

    /// <summary>
    /// Both IDs are looked up as entity IDs. The role may come back null, but only a missing tower
    /// skips the call.
    /// </summary>
    void On_S2C_Flagtower_Read_begin(ProtoBase pkg)
    {
        Proto_S2C_Flagtower_Read_begin pk = pkg as Proto_S2C_Flagtower_Read_begin;

        int towerGid = pk.tower_gid;
        int roleId = pk.role_id;
        int servertick = pk.begin_servertick;

        EntityFlagTower tower = EntityManager.Instance.GetEntity(towerGid) as EntityFlagTower;
        EntityBase role = EntityManager.Instance.GetEntity(roleId);
        if (tower != null)
        {
            // All three read handlers pass true. Only the begin handler also passes the server
            // tick at which reading began.
            tower.Try_Read_Begin(role, true, servertick);
        }
    }

    void On_S2C_Flagtower_Read_break(ProtoBase pkg)
    {
        Proto_S2C_Flagtower_Read_break pk = pkg as Proto_S2C_Flagtower_Read_break;

        int towerGid = pk.tower_gid;

        // A gid that is unknown or not an EntityFlagTower gives null, and the message is then
        // ignored.
        EntityFlagTower tower = EntityManager.Instance.GetEntity(towerGid) as EntityFlagTower;

        if (tower != null)
        {
            tower.Try_Read_Break(true);
        }
    }

    void On_ID_S2C_Flagtower_Read_done(ProtoBase pkg)
    {
        Proto_S2C_Flagtower_Read_done pk = pkg as Proto_S2C_Flagtower_Read_done;

        int towerGid = pk.tower_gid;

        EntityFlagTower tower = EntityManager.Instance.GetEntity(towerGid) as EntityFlagTower;

        if (tower != null)
        {
            tower.Try_Read_Done(true);
        }
    }
}
