// Part of the game-server stand-in: the TCP listener on 127.0.0.1, one thread per client, packet framing
// ([int16 length][module][message][fields][int16 packet index] from the client; the same without the index back),
// and dispatch of each client packet to the World's handler for its class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Engine;

namespace GameServer
{
    public class Session
    {
        readonly TcpClient m_client;
        readonly NetworkStream m_stream;
        readonly object m_sendLock = new object();
        static readonly BigEndianBitConverter s_conv = new BigEndianBitConverter();

        public string account;
        public Role role;

        public Session(TcpClient client)
        {
            m_client = client;
            m_stream = client.GetStream();
        }

        public bool Connected => m_client.Connected;

        public void Send(ProtoBase msg)
        {
            var ba = new ByteArray();
            ba.Reset();
            ba.WriteUByte(msg.m_ModId);
            ba.WriteUByte(msg.m_MsgId);
            ProtoCodec.Write(ba, msg);
            s_conv.CopyBytes((short)(ba.Length - ByteArray.HEAD_SIZE), ba.Buff, 0);
            try
            {
                lock (m_sendLock) m_stream.Write(ba.Buff, 0, ba.Length);
            }
            catch (Exception) { Close(); }
        }

        /// <summary>The next whole client packet, read from its length field on; null when the link closes.</summary>
        public ByteArray Receive()
        {
            byte[] head = ReadExactly(2);
            if (head == null) return null;
            short size = s_conv.ToInt16(head, 0);
            byte[] buf = new byte[size + 2];
            head.CopyTo(buf, 0);
            byte[] body = ReadExactly(size);
            if (body == null) return null;
            body.CopyTo(buf, 2);
            var ba = new ByteArray();
            ba.CreateFromSocketBuff(buf, size);
            return ba;
        }

        byte[] ReadExactly(int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            try
            {
                while (got < n)
                {
                    int r = m_stream.Read(buf, got, n - got);
                    if (r <= 0) return null;
                    got += r;
                }
            }
            catch (IOException) { return null; }
            catch (ObjectDisposedException) { return null; }
            return buf;
        }

        public void Close()
        {
            try { m_client.Close(); } catch (Exception) { }
        }
    }

    public class Server
    {
        readonly TcpListener m_listener;
        public readonly World world = new World();
        Thread m_thread;
        volatile bool m_running;

        public Server(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        public void Start()
        {
            m_listener.Start();
            m_running = true;
            m_thread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" };
            m_thread.Start();
        }

        public void Stop()
        {
            m_running = false;
            m_listener.Stop();
            world.CloseAll();
        }

        void AcceptLoop()
        {
            while (m_running)
            {
                TcpClient client;
                try { client = m_listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                client.NoDelay = true;
                var session = new Session(client);
                new Thread(() => Serve(session)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }

        void Serve(Session session)
        {
            world.Join(session);
            try
            {
                ByteArray ba;
                while ((ba = session.Receive()) != null)
                {
                    ba.Postion = ByteArray.HEAD_SIZE;
                    int id = ba.ReadUByte() << 8 | ba.ReadUByte();
                    Type type = ProtoCodec.C2SType(id);
                    if (type == null)
                    {
                        Console.WriteLine("server: unknown packet " + (id >> 8) + "/" + (id & 0xff));
                        continue;
                    }
                    var msg = (ProtoBase)Activator.CreateInstance(type);
                    ProtoCodec.Read(ba, msg);
                    world.Handle(session, msg);
                }
            }
            finally
            {
                world.Leave(session);
                session.Close();
            }
        }
    }
}
