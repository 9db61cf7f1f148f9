// What the player reads off the PvP windows that the game's Lua scripts drew (not shipped): the sign-up's answer, the
// 1v1 opponent, each fight's result as the game receives it (the 1v1 and offline PK result, the 3v3 result with the
// kills of both sides), the fighters' HP at that moment, and the arena's report of a challenge.
using System.Collections.Generic;
using System.Linq;
using Engine;

public static partial class Program
{
    static void WatchPvp()
    {
        ProtocolMediator mediator = ProtocolMediator.Instance;
        mediator.AddCmdListener(new Proto_S2C_Pvp_Pvp_sign().m_ProtoId, p =>
            Say("pvp: signed up for battle " + ((Proto_S2C_Pvp_Pvp_sign)p).pvpType + (((Proto_S2C_Pvp_Pvp_sign)p).isSucc == 1 ? "" : ": refused")));
        mediator.AddCmdListener(new Proto_S2C_Pvp_RetRoleInfo().m_ProtoId, p =>
        {
            Proto_p_role_brief_info rival = ((Proto_S2C_Pvp_RetRoleInfo)p).roleBriefInfo;
            Say("pvp: opponent " + rival.roleId + " " + rival.roleName + " lv " + rival.lv + (((Proto_S2C_Pvp_RetRoleInfo)p).isRobot == 1 ? " (its copy, played by the AI)" : ""));
        });
        mediator.AddCmdListener(new Proto_S2C_Pvp_Victory_1v1().m_ProtoId, p =>
            PvpResult(((Proto_S2C_Pvp_Victory_1v1)p).isWin == 1, "", ((Proto_S2C_Pvp_Victory_1v1)p).awards));
        mediator.AddCmdListener(new Proto_S2C_Pvp_Victory_3v3().m_ProtoId, p =>
        {
            var result = (Proto_S2C_Pvp_Victory_3v3)p;
            PvpResult(result.isWin == 1, ", kills " + result.weKill + " : " + result.theyKill, result.awards);
        });
        mediator.AddCmdListener(new Proto_S2C_Arena_SingleReport().m_ProtoId, p =>
        {
            Proto_arenareport report = ((Proto_S2C_Arena_SingleReport)p).report;
            Say("pvp: arena report: " + report.roleName1 + " (rank " + report.rank1 + ") challenged " + report.roleName2 + " (rank " + report.rank2 + ") and "
                + (report.res == 1 ? "won" : "lost") + "; my rank now " + ((Proto_S2C_Arena_SingleReport)p).myRank);
        });
    }

    static void PvpResult(bool won, string kills, List<Proto_p_award_info> awards)
    {
        SceneBase scene = SceneController.Instance.CurrentScene;
        Say("pvp: result in scene " + SceneController.Instance.CurrSceneId + " (" + (scene == null ? "" : scene.GetType().Name) + "): "
            + (won ? "victory" : "defeat") + kills + ", awards " + string.Join(", ", awards.Select(a => "item " + a.itemProto + " x" + a.itemCnt)));
        // The entity manager hands out one list for every kind: each is read before the next is asked for.
        List<EntityBase> fighters = new List<EntityBase> { EntityMainRole.Instance };
        fighters.AddRange(EntityManager.Instance.GetEntityListByType(EntityType.EntityType_Player).Where(e => e != EntityMainRole.Instance));
        fighters.AddRange(EntityManager.Instance.GetEntityListByType(EntityType.RobotPlayer));
        foreach (EntityBase e in fighters)
            Say("pvp: " + (e == EntityMainRole.Instance ? "main role" : e.GetType().Name) + " " + e.gid + " camp " + e.camp + " hp "
                + e.GetAttribute(RoleConst.ATTR_HP) + "/" + e.GetAttribute(RoleConst.ATTR_MAXHP) + (e.isHpZero ? " (fallen)" : ""));
    }
}
