/*
 * Handles the player reaching a door. EnterDoorTrigger looks up the DoorVo and checks the role
 * level against limitLevel. By mtype it then requests a scene change, opens the Lua task dialog,
 * or starts a fly special move to the door's born position. The main role is stopped in every
 * case. Init must run before GetSceneCopyDoorById because it loads the current scene's Hole
 * objects into list.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
using System;

public class DoorManager
{
    private static DoorManager instance = null;

    public static DoorManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DoorManager();
            }
            return instance;
        }
    }

    public static DoorManager GetInstance()
    {
        return Instance;
    }

    private bool isEnter = false;

    /// <summary>
    /// Proto id of the last door entered; -1 before any.
    /// </summary>
    private int m_CurrDoorId = -1;
    public DoorManager() { }

    /// <summary>
    /// 关卡对象列表
    /// </summary>
    private List<SceneObjVo> list;
    private const int DISTANCE = 2;
    public void Init()
    {
        list = DataEntry.sceneObjModel.GetCurrSceneObjList(DataEntry.roleModel.SceneId, (int)SceneObjType.Hole);//获取当前场景关卡对象
    }
    public void EnterDoorTrigger(int doorId)
    {
        DoorVo doorVo = DataEntry.doorModel.GetDoorVo(doorId);
        // Recorded before the level check, so a refused entry still updates it.
        m_CurrDoorId = doorVo.protoid;
        if (DataEntry.roleModel.Lv >= doorVo.limitLevel)
        {
            if (doorVo.mtype.Equals(1))
            {
                ProtoRequest.ReqChangeScene((short)doorVo.sceneId);
            }
            else if (doorVo.mtype.Equals(2))//副本门
            {
                // When a next target scene exists, its protoid is passed to the dialog; otherwise
                // the dialog gets null.
                if (DataEntry.taskModel.TargetSceneId > 0)//如果还有下一个副本
                    Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, (int)Define.WindowID_TaskDialog, DataEntry.sceneModel.GetSceneVo(DataEntry.taskModel.TargetSceneId).protoid, null);
                else
                    Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, (int)Define.WindowID_TaskDialog, null, null);
            }
            else if (doorVo.mtype.Equals(4))
            {
                EntityMainRole.Instance.BroadcastSpecialMove((int)AIMap.SpecialMoveType.FlyBoom, new Vector3(doorVo.bornx, doorVo.borny, doorVo.bornz));
            }
        }
        else
        {
            // Shown when the role level is below limitLevel; no scene change or move happens.
            QuickTips.ShowQuickTips("等级不足!", new Color(0f, 1f, 0f));
        }
        // Runs whatever the outcome, including a refused entry.
        EntityMainRole.Instance.MoveStop(true);//停止移动
    }

    private void CheckEnterDoor(Vector3 targetPos)
    {
    }

    /// <summary>
    /// 获取关卡门
    /// </summary>
    public SceneObjVo GetSceneCopyDoorById(int doorId)
    {
        // Maps each Hole object to its DoorVo through the object's protoid and returns the first
        // whose door protoid matches, or null when none does; list must already be filled by Init.
        for (int i = 0; i < list.Count; ++i)
        {
            SceneObjVo soObj = list[i];
            DoorVo doorVo = DataEntry.doorModel.GetDoorVo(soObj.protoid);
            if (doorVo.protoid.Equals(doorId))
            {
                return soObj;
            }
        }
        return null;
    }

    public void Destruct()
    {
        // Empties the list but keeps the object, so a later Init replaces it.
        if (list != null)
            list.Clear();
    }
}
