// Part of the game-server stand-in: the server's in-memory state (accounts, roles, the sessions in each scene) and the
// handler table. Each handler answers one client packet from the packet's own fields and this state; the handlers of
// each module live in World.<Module>.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Role
    {
        public int id;
        public string account;
        public string name;
        public sbyte proto;
        public sbyte lv = 1;
        public int exp;
        public short sceneId;
        public string guid;
        public int packetsReceived;
        public float x, y, z;
        public int realGold, bindGold, gold, honorGold, vigour = 100, guildGold;
        public readonly List<Proto_detailItemInfo> bag = new List<Proto_detailItemInfo>();
        public readonly List<Proto_detailItemInfo> equips = new List<Proto_detailItemInfo>();
        public readonly Dictionary<int, int> skills = new Dictionary<int, int>();
    }

    public partial class World
    {
        readonly Dictionary<Type, Action<Session, ProtoBase>> m_handlers = new Dictionary<Type, Action<Session, ProtoBase>>();
        readonly List<Session> m_sessions = new List<Session>();
        public readonly Dictionary<int, Role> roles = new Dictionary<int, Role>();
        public readonly object sync = new object();
        int m_nextRoleId = 10000;

        /// <summary>The scene a new role starts in (the city of the shipped scene table).</summary>
        public short citySceneId = 1001;

        public World()
        {
            InitLogin();
            InitRole();
            InitBag();
            InitSocial();
            InitTask();
            InitCity();
            InitDungeon();
            InitSkill();
            InitBuff();
            InitPvp();
        }

        // Debug commands a tester types into the world chat ("$$name arg ..."), as the game's console sends them.
        readonly Dictionary<string, Action<Session, string[]>> m_gm = new Dictionary<string, Action<Session, string[]>>();

        void OnGm(string name, Action<Session, string[]> command)
        {
            m_gm[name] = command;
        }

        bool Gm(Session s, string text)
        {
            if (text == null || !text.StartsWith("$$"))
                return false;
            string[] args = text.Substring(2).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Action<Session, string[]> command;
            if (args.Length > 0 && m_gm.TryGetValue(args[0], out command))
                command(s, args);
            else
                Console.WriteLine("server: unknown command " + text);
            return true;
        }

        void On<T>(Action<Session, T> handler) where T : ProtoBase
        {
            m_handlers[typeof(T)] = (s, m) => handler(s, (T)m);
        }

        public void Handle(Session session, ProtoBase msg)
        {
            Action<Session, ProtoBase> handler;
            lock (sync)
            {
                // The client numbers its packets outside the login module; a reconnect asks how many arrived.
                if (msg.m_ModId != 1 && session.role != null)
                    session.role.packetsReceived++;
                if (!m_handlers.TryGetValue(msg.GetType(), out handler))
                {
                    Console.WriteLine("server: no answer for " + msg.GetType().Name);
                    return;
                }
                handler(session, msg);
            }
        }

        public void Join(Session s) { lock (sync) m_sessions.Add(s); }

        /// <summary>Cuts a role's link, as a network failure would.</summary>
        public void DropLink(int roleId)
        {
            lock (sync) foreach (var s in m_sessions.Where(o => o.role != null && o.role.id == roleId).ToArray()) s.Close();
        }

        public void Leave(Session s)
        {
            lock (sync)
            {
                m_sessions.Remove(s);
                OnLeave(s);
            }
        }

        partial void OnLeave(Session s);

        public void CloseAll()
        {
            lock (sync) foreach (var s in m_sessions.ToArray()) s.Close();
            StopPvp();
        }

        /// <summary>The other sessions whose role is in the same scene as this one's (and the same PvP fight).</summary>
        IEnumerable<Session> Others(Session s)
        {
            return m_sessions.Where(o => o != s && o.role != null && s.role != null && o.role.sceneId == s.role.sceneId && o.role.pvp == s.role.pvp);
        }

        Role NewRole(string account, string name, sbyte proto)
        {
            var r = new Role { id = ++m_nextRoleId, account = account, name = name, proto = proto, sceneId = citySceneId };
            roles[r.id] = r;
            OnNewRole(r);
            return r;
        }

        partial void OnNewRole(Role r);
    }
}
