using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Engine;
using Xunit;

/// <summary>
/// Another player beside the game under test: a plain TCP client on the server stand-in that speaks the wire format
/// through the game's own packet classes (C2S write(), S2C read()). It logs in, makes a role when the account has
/// none, selects it and asks for the view of its scene, as a client entering the city does; then a test moves it and
/// reads what the server sends it.
/// </summary>
public sealed class ScriptedPlayer : IDisposable
{
    static Dictionary<int, Type> s_s2c;
    readonly TcpClient m_client;
    readonly NetworkStream m_stream;
    readonly List<ProtoBase> m_received = new List<ProtoBase>();
    readonly ByteArray m_out = new ByteArray();
    short m_index;

    public readonly int RoleId;

    public ScriptedPlayer(int port, string account)
    {
        m_client = new TcpClient("127.0.0.1", port) { NoDelay = true };
        m_stream = m_client.GetStream();
        new Thread(ReadLoop) { IsBackground = true, Name = "ScriptedPlayer " + account }.Start();

        Send(new Proto_C2S_Login_Login { platform = "", acc = account, uid = "", ext = "", did = "" });
        Proto_S2C_Login_Login login = Wait<Proto_S2C_Login_Login>();
        if (login.login_info.Count == 0)
        {
            Send(new Proto_C2S_Login_CreateRole { platform = "", acc = account, roleProto = 1, roleName = account });
            Wait<Proto_S2C_Login_RetCreateRole>();
            Send(new Proto_C2S_Login_Login { platform = "", acc = account, uid = "", ext = "", did = "" });
            login = Wait<Proto_S2C_Login_Login>(m => m.login_info.Count > 0);
        }
        Send(new Proto_C2S_Login_Select_role { roleId = login.login_info[0].roleId });
        RoleId = Wait<Proto_S2C_Login_RoleBaseInfo>().roleId;
        Send(new Proto_C2S_Scene_Get_viewin());
    }

    public void Send(ProtoBase msg)
    {
        lock (m_out)
        {
            m_out.Reset();
            msg.write(m_out);
            m_out.WriteIndex(++m_index);
            m_stream.Write(m_out.Buff, 0, m_out.Length);
        }
    }

    /// <summary>The packets of class T received so far.</summary>
    public List<T> Received<T>() where T : ProtoBase
    {
        lock (m_received) return m_received.OfType<T>().ToList();
    }

    /// <summary>The first packet of class T (that matches) received so far or within a few seconds.</summary>
    public T Wait<T>(Func<T, bool> match = null) where T : ProtoBase
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 10)
        {
            T found = Received<T>().FirstOrDefault(m => match == null || match(m));
            if (found != null)
                return found;
            Thread.Sleep(5);
        }
        throw new Xunit.Sdk.XunitException("the scripted player got no " + typeof(T).Name);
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
                Type type;
                if (!S2C().TryGetValue(id, out type))
                    continue;
                var msg = (ProtoBase)Activator.CreateInstance(type);
                msg.read(ba);
                lock (m_received) m_received.Add(msg);
            }
        }
        catch (Exception) { }   // the link closed
    }

    byte[] ReadExactly(int n)
    {
        byte[] buf = new byte[n];
        for (int got = 0; got < n;)
        {
            int r = m_stream.Read(buf, got, n - got);
            if (r <= 0) throw new System.IO.EndOfStreamException();
            got += r;
        }
        return buf;
    }

    static Dictionary<int, Type> S2C()
    {
        lock (typeof(ScriptedPlayer))
        {
            if (s_s2c == null)
            {
                s_s2c = new Dictionary<int, Type>();
                foreach (Type t in typeof(ProtoBase).Assembly.GetTypes().Where(t => t.Name.StartsWith("Proto_S2C_") && t.IsSubclassOf(typeof(ProtoBase)) && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    var p = (ProtoBase)Activator.CreateInstance(t);
                    s_s2c[p.m_ModId << 8 | p.m_MsgId] = t;
                }
            }
            return s_s2c;
        }
    }

    public void Dispose()
    {
        m_client.Close();
    }
}
