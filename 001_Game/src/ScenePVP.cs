/*
 * Runs a PVP fight scene that, after base initialization, tells the server it has entered the
 * scene.
 */
using UnityEngine;
using Engine;

public class ScenePVP : SceneFight
{
    public override void destory()
    {
        base.destory();
    }

    protected override void InitGameObjectInScene()
    {
        base.InitGameObjectInScene();

        //通知服务器　已进入场景
        Proto_C2S_Scene_Get_viewin req = new Proto_C2S_Scene_Get_viewin();
        NetSocketManager.Instance.SendMessage(req);
    }
}
