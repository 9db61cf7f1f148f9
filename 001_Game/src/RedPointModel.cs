/*
 * Turns the server's red-point notice into main-view reminder events. Each entry whose value is at
 * least 1 dispatches GLOBAL_MAINVIEW_REMINDER_ON with the entry's key as the group id.
 */
using UnityEngine;
using Engine;

public class RedPointModel : BaseModel
{
    public RedPointModel() {
        ProtocolMediator.Instance.AddCmdListener(ProtoMap.ID_S2C_Role_RetNoticeRedInfo, OnNoticeRedPoint);
    }

    void OnNoticeRedPoint(ProtoBase protocol)
    {
        Proto_S2C_Role_RetNoticeRedInfo proto = protocol as Proto_S2C_Role_RetNoticeRedInfo;

        for (int i = 0; i < proto.infos.Count; i++)
        {
            int groupId = proto.infos[i].key;
            // Entries with a value of 0 or below send nothing, so this handler only switches
            // reminders on.
            if (proto.infos[i].value >= 1)
            {
                GameDispatcher.Dispatch<object>(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON, groupId);
            }
        }
    }

}
