using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Engine;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// What the role, bag and social tests share: a game started to the city with the scene object the server's error
/// answer hides (UGUIRootCanvas/LoadingMask, which the host scene holds), the server packets and game events caught
/// as they arrive, and the game's own console.
/// </summary>
public sealed class SystemsGame : IDisposable
{
    public readonly GameHarness Game = new GameHarness();
    readonly Dictionary<Type, List<ProtoBase>> m_replies = new Dictionary<Type, List<ProtoBase>>();
    readonly Dictionary<string, List<object>> m_events = new Dictionary<string, List<object>>();

    public SystemsGame(string account)
    {
        new GameObject("LoadingMask").transform.SetParent(GameObject.Find("UGUIRootCanvas").transform, false);
        Game.StartToCity(account);
        LuaEvents();
    }

    public GameServer.World World => Game.Server.world;
    public GameServer.Role Role => World.roles[DataEntry.roleModel.RoleId];

    /// <summary>Keeps every server packet of this id from now on.</summary>
    public List<ProtoBase> Catch(int protoId)
    {
        Type type = Singleton<ProtoMap>.Instance.GetProto(protoId).GetType();
        if (!m_replies.ContainsKey(type))
        {
            m_replies[type] = new List<ProtoBase>();
            ProtocolMediator.Instance.AddCmdListener(protoId, p => m_replies[type].Add(p));
        }
        return m_replies[type];
    }

    /// <summary>Signs up for a PvP battle as its window's button does and waits for the server's answer, so whoever signs
    /// up after stands behind the main role in the queue (the first of a fight is its judge).</summary>
    public void SignUp(int battleId)
    {
        List<ProtoBase> signs = Catch(ProtoMap.ID_S2C_Pvp_Pvp_sign);
        int answered = signs.Count;
        ProtoRequest.ReqPvpBattle(battleId);
        Assert.True(Game.RunUntil(() => signs.Count > answered, 5f), "no sign-up answer");
    }

    /// <summary>Keeps the argument of every C# game event of this name from now on.</summary>
    public List<object> Events(string evt)
    {
        if (!m_events.ContainsKey(evt))
        {
            m_events[evt] = new List<object>();
            GameDispatcher.AddEventListener<object>(evt, o => m_events[evt].Add(o));
        }
        return m_events[evt];
    }

    /// <summary>The game's Lua state (the uLua manager LuaManager runs the scripts in).</summary>
    public static LuaScriptMgr Lua => (LuaScriptMgr)typeof(LuaManager).GetField("m_LuaScriptMgr", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(Singleton<LuaManager>.Instance);

    /// <summary>A Lua array of these values, as the Lua windows hand to ProtoRequest.</summary>
    public static LuaTable LuaArray(params int[] values)
    {
        return (LuaTable)Lua.DoString("return {" + string.Join(",", values) + "}")[0];
    }

    /// <summary>The names of the events C# has dispatched to Lua since the last call (OnCSharpGameEvent is wrapped once).</summary>
    public List<string> LuaEvents()
    {
        Lua.DoString("if not SeenEvents then SeenEvents = {} local handle = OnCSharpGameEvent " +
            "OnCSharpGameEvent = function(evt, ...) SeenEvents[#SeenEvents + 1] = evt handle(evt, ...) end end");
        string seen = (string)Lua.DoString("local s = table.concat(SeenEvents, ',') SeenEvents = {} return s")[0];
        return new List<string>(seen.Split(','));
    }

    /// <summary>The alert layer the start sets up.</summary>
    public Transform Alerts() => Game.Ui("UIAlertCanvas");

    /// <summary>Presses a button of an open window (or asserts it is not up).</summary>
    public static void Press(Transform window, string path)
    {
        Transform button = window.Find(path);
        Assert.True(button != null && button.gameObject.activeInHierarchy, path + " is not up");
        Assert.True(EventSystem.Click(button.gameObject), "nothing took the click on " + path);
    }

    /// <summary>Sends a request and runs frames until a packet of the reply's id has come.</summary>
    public T Request<T>(int replyId, Action send) where T : ProtoBase
    {
        List<ProtoBase> got = Catch(replyId);
        int before = got.Count;
        send();
        Assert.True(Game.RunUntil(() => got.Count > before, 10f), "no " + typeof(T).Name);
        return (T)got[got.Count - 1];
    }

    /// <summary>The server's error answer to a request.</summary>
    public int ErrorOf(Action send)
    {
        return Request<Proto_S2C_Login_ServError>(ProtoMap.ID_S2C_Login_ServError, send).code;
    }

    /// <summary>Types a line into the game's console (TestClientExeCmd), as a tester does; "$$..." goes to the server.</summary>
    public void Console(string line, Func<bool> done)
    {
        GameObject driver = GameObject.Find("Driver");
        TestClientExeCmd console = driver.GetComponent<TestClientExeCmd>();
        if (console == null)
        {
            console = driver.AddComponent<TestClientExeCmd>();
            Game.RunFrames(1);  // its Start clears RunNow
        }
        console.Cmd = line;
        console.RunNow = true;
        Assert.True(Game.RunUntil(done, 10f), "no effect of " + line);
    }

    /// <summary>Gives the main role items through the server's $$add_item; the bag position of the first one.</summary>
    public short Give(int protoId, int num = 1)
    {
        int before = DataEntry.roleModel.GetBagItemNumById(protoId);
        Console("$$add_item " + protoId + " " + num, () => DataEntry.roleModel.GetBagItemNumById(protoId) >= before + num);
        return DataEntry.roleModel.GetBagItemsById(protoId)[0].pos;
    }

    public void Money(int id, int num)
    {
        int before = DataEntry.roleModel.GetMoneyValue(id);
        Console("$$add_money " + id + " " + num, () => DataEntry.roleModel.GetMoneyValue(id) == before + num);
    }

    public void Dispose()
    {
        Game.Dispose();
    }
}

/// <summary>
/// Another player: a plain TCP client speaking the wire format through the game's own C2S write() and S2C read(),
/// logged in with its own role in the same city.
/// </summary>
public sealed class Peer : IDisposable
{
    readonly TcpClient m_client;
    readonly NetworkStream m_stream;
    readonly BlockingCollection<ProtoBase> m_inbox = new BlockingCollection<ProtoBase>();
    readonly List<ProtoBase> m_seen = new List<ProtoBase>();
    public readonly int RoleId;

    public Peer(GameHarness game, string account, sbyte proto = 1)
    {
        m_client = new TcpClient("127.0.0.1", game.Server.Port);
        m_stream = m_client.GetStream();
        new Thread(ReadLoop) { IsBackground = true }.Start();
        Send(new Proto_C2S_Login_Login { acc = account });
        Receive<Proto_S2C_Login_Login>();
        Send(new Proto_C2S_Login_CreateRole { acc = account, roleProto = proto, roleName = account });
        Receive<Proto_S2C_Login_RetCreateRole>();
        Send(new Proto_C2S_Login_Login { acc = account });
        RoleId = Receive<Proto_S2C_Login_Login>().login_info[0].roleId;
        Send(new Proto_C2S_Login_Select_role { roleId = RoleId });
        Receive<Proto_S2C_Login_RoleBaseInfo>();
    }

    public void Send(ProtoBase msg)
    {
        var ba = new ByteArray();
        ba.Reset();
        msg.write(ba);
        ba.WriteIndex(0);
        m_stream.Write(ba.Buff, 0, ba.Length);
    }

    /// <summary>The next packet of this class (others are kept for later), waiting while the game runs frames.</summary>
    public T Receive<T>(GameHarness game = null) where T : ProtoBase
    {
        T found = null;
        Func<bool> arrived = () =>
        {
            while (m_inbox.TryTake(out ProtoBase p)) m_seen.Add(p);
            found = (T)m_seen.Find(p => p is T);
            return found != null;
        };
        if (game != null)
            Assert.True(game.RunUntil(arrived, 10f), "peer got no " + typeof(T).Name);
        else
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!arrived() && DateTime.Now < end) Thread.Sleep(5);
            Assert.True(found != null, "peer got no " + typeof(T).Name);
        }
        m_seen.Remove(found);
        return found;
    }

    void ReadLoop()
    {
        var conv = new BigEndianBitConverter();
        try
        {
            while (true)
            {
                byte[] head = ReadExactly(2);
                short size = conv.ToInt16(head, 0);
                byte[] buf = new byte[size + 2];
                head.CopyTo(buf, 0);
                ReadExactly(size).CopyTo(buf, 2);
                var ba = new ByteArray();
                ba.CreateFromSocketBuff(buf, size);
                ba.Postion = ByteArray.HEAD_SIZE;
                int id = ba.ReadUByte() << 8 | ba.ReadUByte();
                Type type = Singleton<ProtoMap>.Instance.GetProto(id)?.GetType();
                if (type == null) continue;
                var proto = (ProtoBase)Activator.CreateInstance(type);
                proto.read(ba);
                m_inbox.Add(proto);
            }
        }
        catch (Exception) { }
    }

    byte[] ReadExactly(int n)
    {
        byte[] buf = new byte[n];
        for (int got = 0; got < n;)
        {
            int r = m_stream.Read(buf, got, n - got);
            if (r <= 0) throw new IOException("closed");
            got += r;
        }
        return buf;
    }

    public void Dispose()
    {
        m_client.Close();
    }
}
