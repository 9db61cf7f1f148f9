using Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The city: another player comes into view and leaves it, the main role moves with keys and with a touch on
// the joystick (its moves and its stop going out to the others), another player's moves move its entity, and the
// camera follows the main role. The other player is a Peer (SystemsHelper.cs), a client speaking the wire format.
[Collection("Game")]
public class CityTests
{
    static EntityPlayer Player(int roleId)
    {
        return EntityManager.Instance.GetEntity(roleId) as EntityPlayer;
    }

    // Another player logs in and its client, having loaded the city, asks for the view of it.
    static Peer Arrive(GameHarness game, string account)
    {
        Peer peer = new Peer(game, account);
        peer.Send(new Proto_C2S_Scene_Get_viewin());
        return peer;
    }

    static EntityMainRole MainRole
    {
        get { return SceneController.Instance.CurrentScene.mainRole; }
    }

    // Screen directions on the ground, as the camera looks at it.
    static Vector3 Ground(Vector3 v)
    {
        return new Vector3(v.x, 0f, v.z).normalized;
    }

    [Fact]
    public void AnotherPlayerComesIntoViewAndLeavesIt()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("alice");
            Peer bob = Arrive(game, "bob");

            Assert.True(game.RunUntil(() => Player(bob.RoleId) != null && Player(bob.RoleId).IsLoaded, 10f), "bob did not appear");
            Assert.Contains(bob.Receive<Proto_S2C_Scene_Human_viewin>(game).humanObjView, v => v.roleId == DataEntry.roleModel.RoleId);

            bob.Dispose();
            Assert.True(game.RunUntil(() => Player(bob.RoleId) == null, 10f), "bob stayed in view after leaving");
        }
    }

    [Fact]
    public void MainRoleInADungeonLeavesTheCitysView()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("alice");
            int alice = DataEntry.roleModel.RoleId;
            Peer bob = Arrive(game, "bob");
            Assert.True(game.RunUntil(() => Player(bob.RoleId) != null, 10f), "bob did not appear");

            // Once the dungeon is loaded, the city's others no longer see the main role, nor it them.
            ProtoRequest.ReqEnterDungeon(2001);
            Assert.True(game.RunUntil(() => SceneController.Instance.CurrentScene is SceneFight && MainRole.IsLoaded, 10f), "no dungeon");
            Assert.Equal(alice, bob.Receive<Proto_S2C_Scene_View_out>(game).roleId);
            Assert.Null(Player(bob.RoleId));
        }
    }

    [Fact]
    public void MainRoleWalksWithKeysAndTheOthersSeeWhereItStops()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("alice");
            int alice = DataEntry.roleModel.RoleId;
            Peer bob = Arrive(game, "bob");
            Assert.True(game.RunUntil(() => Player(bob.RoleId) != null, 10f), "bob did not appear");
            Vector3 from = MainRole.position;
            Vector3 up = Ground(GameTools.mainCamera.transform.forward);

            Input.SetKey(KeyCode.W, true);
            game.RunFrames(30);
            Input.SetKey(KeyCode.W, false);
            game.RunFrames(3);

            // W walks up the screen, some metres in a second.
            Vector3 to = MainRole.position;
            Assert.InRange(Vector3.Distance(from, to), 3f, 10f);
            Assert.True(Vector3.Dot(Ground(to - from), up) > 0.99f, "W walked " + (to - from));
            // On the way the others are told where it is; on release, where it stops, and the server keeps that place.
            Assert.Equal(alice, bob.Receive<Proto_S2C_Scene_Player_move>(game).roleId);
            Proto_S2C_Scene_Player_move_stop stop = bob.Receive<Proto_S2C_Scene_Player_move_stop>(game);
            Assert.Equal(alice, stop.roleId);
            Assert.Equal(to, new Vector3(stop.posX, stop.posY, stop.posZ));
            Assert.Equal(to.x, game.Server.world.roles[alice].x);
        }
    }

    /// <summary>A finger lands on the joystick's centre and holds it pushed 60 to the right for 30 frames.</summary>
    static void PushRight(GameHarness game, int fingerId, Vector2 centre)
    {
        Input.SetTouches(new Touch(fingerId, centre, TouchPhase.Began));
        game.RunFrames(1);
        for (int i = 0; i < 30; i++)
        {
            Input.SetTouches(new Touch(fingerId, centre + new Vector2(60f, 0f), TouchPhase.Moved));
            game.RunFrames(1);
        }
    }

    [Fact]
    public void MainRoleWalksWhereTheJoystickIsPushed()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("alice");
            GameObject finger = GameObject.Find("UGUIRootCanvas/UGUIFinger");
            Vector2 centre = finger.GetComponent<RectTransform>().anchoredPosition;
            Vector3 from = MainRole.position;
            Vector3 right = Ground(GameTools.mainCamera.transform.right);

            // A finger lands on the joystick (the event system selects it) and pushes it to the right.
            EventSystem.current.SetSelectedGameObject(finger);
            PushRight(game, 0, centre);
            Input.SetTouches(new Touch(0, centre + new Vector2(60f, 0f), TouchPhase.Ended));
            game.RunFrames(3);

            Vector3 to = MainRole.position;
            Assert.InRange(Vector3.Distance(from, to), 3f, 10f);
            Assert.True(Vector3.Dot(Ground(to - from), right) > 0.99f, "the push to the right walked " + (to - from));
            Assert.False(MainRole.IsMoving(), "the role walks on after the finger is lifted");
        }
    }

    [Fact]
    public void JoystickTakesANewFingerAfterTheSystemCancelsATouch()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("alice");
            GameObject finger = GameObject.Find("UGUIRootCanvas/UGUIFinger");
            Vector2 centre = finger.GetComponent<RectTransform>().anchoredPosition;
            Vector3 right = Ground(GameTools.mainCamera.transform.right);

            // A finger lands on the joystick and the system cancels its touch (a call comes in, say).
            EventSystem.current.SetSelectedGameObject(finger);
            Input.SetTouches(new Touch(0, centre, TouchPhase.Began));
            game.RunFrames(1);
            Input.SetTouches(new Touch(0, centre, TouchPhase.Canceled));
            game.RunFrames(3);

            // The next finger on the joystick pushes it to the right, and the role walks there.
            Vector3 from = MainRole.position;
            PushRight(game, 1, centre);
            Vector3 to = MainRole.position;
            Assert.True(Vector3.Distance(from, to) > 3f && Vector3.Dot(Ground(to - from), right) > 0.99f,
                "the push after a cancelled touch walked " + (to - from));
        }
    }

    [Fact]
    public void AnotherPlayersMovesMoveItsEntity()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("alice");
            using (Peer bob = Arrive(game, "bob"))
            {
                Assert.True(game.RunUntil(() => Player(bob.RoleId) != null && Player(bob.RoleId).IsLoaded, 10f), "bob did not appear");
                short city = game.Server.world.citySceneId;

                // A city client reports its place as it walks, then where it stops; bob's entity walks after it.
                bob.Send(new Proto_C2S_Scene_Player_move { mapId = city, posX = 3f, posZ = 0f, tick = TimeManager.Instance.ServerTick });
                Assert.True(game.RunUntil(() => Vector3.Distance(Player(bob.RoleId).position, new Vector3(3f, 0f, 0f)) < 0.2f, 10f),
                    "bob's entity stayed at " + Player(bob.RoleId).position);
                bob.Send(new Proto_C2S_Scene_Player_move_stop { mapId = city, posX = 3f, posZ = 2f, tick = TimeManager.Instance.ServerTick });
                Assert.True(game.RunUntil(() => Vector3.Distance(Player(bob.RoleId).position, new Vector3(3f, 0f, 2f)) < 0.2f, 10f),
                    "bob's entity did not walk to where he stopped: " + Player(bob.RoleId).position);
            }
        }
    }

    [Fact]
    public void CameraFollowsTheMainRole()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("alice");
            game.RunFrames(30);
            Transform camera = GameTools.mainCamera.transform;
            FbCamera follow = camera.GetComponent<FbCamera>();
            Vector3 from = MainRole.position;
            // The camera looks at a point a little ahead of the role.
            System.Func<Vector3> focus = () => MainRole.position + MainRole.transform.forward * follow.ForwardMagnitude;
            Vector3 offset = camera.position - focus();

            Input.SetKey(KeyCode.D, true);
            game.RunFrames(30);
            Input.SetKey(KeyCode.D, false);
            game.RunFrames(30);

            // The role has walked away; the camera has come after it and looks at it from where it looked before.
            Assert.True(Vector3.Distance(from, MainRole.position) > 3f);
            Assert.True(Vector3.Distance(camera.position - focus(), offset) < 0.05f,
                "the camera is at " + (camera.position - focus()) + " from the role, was " + offset);
        }
    }
}
