using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The link to the server: a dropped link is found, reconnected with the session's guid, and play goes on
// in sight of the others; a second login of the account tells the first link it was logged in elsewhere.
[Collection("Game")]
public class NetworkTests
{
    [Fact]
    public void DroppedLinkReconnectsToTheSameSession()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("roamer");
            int roleId = DataEntry.roleModel.RoleId;
            string link = null;
            ProtocolMediator.Instance.AddCmdListener(Proto_C2C_Msg.ID_Proto_C2C_Connected, p => link = ((Proto_C2C_Msg)p).text);
            Peer bob = new Peer(game, "bob");
            bob.Send(new Proto_C2S_Scene_Get_viewin());
            Assert.Contains(bob.Receive<Proto_S2C_Scene_Human_viewin>(game).humanObjView, v => v.roleId == roleId);

            game.Server.world.DropLink(roleId);
            // The heartbeat finds the link gone, the retry timer reconnects and the guid resumes the role; the other
            // player, who saw it go with its link, sees it again.
            Assert.True(game.RunUntil(() => !NetSocketManager.Instance.IsConnected(), 60f), "the drop was not noticed");
            Assert.Equal(roleId, bob.Receive<Proto_S2C_Scene_View_out>(game).roleId);
            Assert.True(game.RunUntil(() => link == "RECONNECTED", 60f), "no reconnect");
            Assert.Contains(bob.Receive<Proto_S2C_Scene_Human_viewin>(game).humanObjView, v => v.roleId == roleId);

            // The resumed session answers as the same role.
            int infos = 0;
            ProtocolMediator.Instance.AddCmdListener(ProtoMap.ID_S2C_Role_RetRoleInfo, p => infos++);
            ProtoRequest.ReqOthersInfo(roleId);
            Assert.True(game.RunUntil(() => infos > 0, 10f));
            Assert.Single(game.Server.world.roles.Values, r => r.account == "roamer");
        }
    }

    [Fact]
    public void ASecondLoginOfTheAccountTellsTheFirstLinkItLoggedInElsewhere()
    {
        using (var g = new SystemsGame("twice"))
        {
            Transform alerts = g.Alerts();
            using (Peer second = new Peer(g.Game, "twice"))
            {
                Assert.True(g.Game.RunUntil(() => alerts.gameObject.activeSelf, 10f), "no alert");
                Assert.Equal("您的账号已在其它地方登录!", alerts.Find("AlertWithOneButton/txtMessage").GetComponent<Text>().text);
                Assert.Equal("重新登录", alerts.Find("AlertWithOneButton/btnConfirm/Text").GetComponent<Text>().text);
                Assert.Equal(DataEntry.roleModel.RoleId, second.RoleId);
            }
            // The alert's button logs in again; the main view's avatar then opens its two windows once each.
            SystemsGame.Press(alerts, "AlertWithOneButton/btnConfirm");
            Assert.True(g.Game.RunUntil(() => GameHarness.InCity && GameObject.Find("UGUIRootCanvas/UGUIMainView/RoleInfo/Img_Avatar") != null, 20f), "not logged in again");
            g.LuaEvents();
            SystemsGame.Press(g.Game.Ui("UGUIMainView"), "RoleInfo/Img_Avatar");
            Assert.Equal(2, g.LuaEvents().Count(e => e == CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW));
        }
    }

    [Fact]
    public void AFailedConnectionAtLoginShowsTheReloginAlert()
    {
        using (GameHarness game = new GameHarness())
        {
            game.Server.Stop();
            game.Login("lonely");
            Transform alerts = game.Ui("UIAlertCanvas");
            Assert.True(game.RunUntil(() => alerts.gameObject.activeSelf, 20f), "no alert");
            Assert.Equal("网络已断开，请重新登录", alerts.Find("AlertWithOneButton/txtMessage").GetComponent<Text>().text);
            UnityEngine.EventSystems.EventSystem.Click(alerts.Find("AlertWithOneButton/btnConfirm").gameObject);
            Assert.True(game.RunUntil(() => !alerts.gameObject.activeSelf, 5f), "the alert stays up");
            Assert.NotNull(Object.FindObjectOfType<LoginForPlatform>());
        }
    }

    [Fact]
    public void PacketSplitAcrossReadsWaitsForItsLastBytes()
    {
        GameHarness.Reset();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        NetSocket socket = new NetSocket();
        Assert.True(socket.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        using (TcpClient server = listener.AcceptTcpClient())
        {
            // A heartbeat reply: length 6, module 1, message 101, serverTime 0x01020304.
            byte[] packet = { 0, 6, 1, 101, 1, 2, 3, 4 };
            server.GetStream().Write(packet, 0, 7);
            Thread.Sleep(200);
            Assert.Equal(0, socket.MessageCount);

            server.GetStream().Write(packet, 7, 1);
            for (int i = 0; i < 50 && socket.MessageCount == 0; i++)
                Thread.Sleep(20);
            ByteArray received = socket.RecvMessage();
            received.Postion = 4;
            Assert.Equal(0x01020304, received.ReadInt());
        }
        socket.DisConnect();
        listener.Stop();
    }
}
