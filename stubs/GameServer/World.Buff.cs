// Part of the game-server stand-in: the scene triggers of a synced fight (scene module 2). When a role comes into the
// view of the fight's judge, the judge's client sends the state of its scene's triggers for that role (Trigger_sync,
// TriggerMgr.SyncOut); the server hands it to that role alone, when it is in the judge's scene, as the message its
// client reads (TriggerMgr.SyncIn). The buffs the judge puts on and takes off go to the others of the fight with its
// other doings (World.Pvp.cs).
using System.Linq;

namespace GameServer
{
    public partial class World
    {
        void InitBuff()
        {
            OnRole<Proto_C2S_Scene_Trigger_sync>((s, r, m) =>
            {
                Session to = Others(s).FirstOrDefault(o => o.role.id == m.toroleid);
                if (to != null) to.Send(Relay<Proto_S2C_Scene_Trigger_sync>(m, 0));
            });
        }
    }
}
