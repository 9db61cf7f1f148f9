/*
 * Runs an offline PK scene that, once loaded, asks the server for the opponent's role info. When
 * the reply arrives, the info is applied to the opponent's robot entity. The reply listener is
 * added in SceneLoaded and removed in destory.
 */
using UnityEngine;
using Engine;
// 离线PK场景
public class SceneOfflinePK : ScenePVE
{
    //进入场景后继续获取对手信息
    public override void SceneLoaded()
    {
        base.SceneLoaded();
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Arena_RetRoleInfo, onTargetInfoReturn);
        ProtoRequest.C2S_Arena_ReqRoleInfo(DataEntry.sceneModel.TargetRoleId);
    }

    void onTargetInfoReturn(ProtoBase protocalData)
    {
        Proto_S2C_Arena_RetRoleInfo packetReturn = protocalData as Proto_S2C_Arena_RetRoleInfo;
        //此处的robot实际上是对手的玩家实体
        EntityRobotPlayer robot = EntityManager.GetInstance().GetEntity(DataEntry.sceneModel.TargetRoleId) as EntityRobotPlayer;
        if (robot != null)
        {
            // The calls run in this order, starting with the pre-update hook and ending with
            // OnDataInitiated once model, attributes and skills are all set.
            robot.BeforeUpdateDataModel();
            robot.UpdateDataModel(packetReturn.human_obj);
            robot.InitPlayerAttrs(packetReturn.attrFixed, packetReturn.attrPercent);
            robot.SetSkillInfoList(packetReturn.skill_info);
            robot.OnDataInitiated();
        }
    }

    public override void destory()
    {
        m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Arena_RetRoleInfo);
        base.destory();
    }
}
