// Part of the game-server stand-in: reads a client (C2S) packet into the game's own C2S class and writes a server (S2C)
// packet from the game's own S2C class. The generated proto classes declare their fields in wire order (a few listed
// below read them in another order), so the codec walks the declared instance fields: sbyte, byte, short, ushort, int, float, string, lists (int16 count, then the
// items) and nested Proto_* records, all through the game's ByteArray.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine;

namespace GameServer
{
    public static class ProtoCodec
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        // The few classes whose read() takes the fields in another order than they are declared.
        static readonly Dictionary<string, string[]> s_wireOrder = new Dictionary<string, string[]>
        {
            { "Proto_S2C_Bag_RetFashionInfo", new[] { "itemId", "showItemId" } },
            { "Proto_S2C_Scene_Item_drop", new[] { "drops", "posX", "posY", "posZ" } },
            { "Proto_S2C_Scene_Single_victory", new[] { "sceneProto", "vicLv", "awards", "drops", "vicLvAwards", "condition" } },
            { "Proto_S2C_Task_Task_list", new[] { "taskInfoList", "doneTaskList", "vitality", "vitality_rewards", "doneDailys" } },
            { "Proto_S2C_Title_NotifyUpdate", new[] { "op", "title", "equiped_title" } },
        };
        // Where two client classes share an id, the one the game sends (Team_Get_list, never sent, reuses 14/2;
        // Scene_Obj_status_change, sent only by a revive handler nothing calls, reuses Obj_die's 2/19; Scene_Player_skill_impact,
        // never sent, reuses the judge's object shot 2/43).
        static readonly string[] s_sent = { "Proto_C2S_Team_Create_team", "Proto_C2S_Scene_Obj_die", "Proto_C2S_Scene_Obj_skill_shoot" };
        static Dictionary<int, Type> s_c2s;

        public static FieldInfo[] Fields(Type t)
        {
            lock (s_fields)
            {
                if (!s_fields.TryGetValue(t, out FieldInfo[] fs))
                {
                    // Base classes first (a record may extend another), each in declaration order.
                    var chain = new List<Type>();
                    for (Type c = t; c != null && c != typeof(ProtoBase) && c != typeof(object); c = c.BaseType) chain.Insert(0, c);
                    fs = chain.SelectMany(c => c.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .OrderBy(f => f.MetadataToken)).ToArray();
                    if (s_wireOrder.TryGetValue(t.Name, out string[] order))
                        fs = order.Select(n => fs.First(f => f.Name == n)).ToArray();
                    s_fields[t] = fs;
                }
                return fs;
            }
        }

        /// <summary>The client packet classes by proto id, found in the game assembly.</summary>
        public static Type C2SType(int protoId)
        {
            if (s_c2s == null)
            {
                var map = new Dictionary<int, Type>();
                foreach (Type t in typeof(ProtoBase).Assembly.GetTypes())
                {
                    if (!t.Name.StartsWith("Proto_C2S_") || !typeof(ProtoBase).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null) continue;
                    var p = (ProtoBase)Activator.CreateInstance(t);
                    int id = p.m_ModId << 8 | p.m_MsgId;
                    if (!map.ContainsKey(id) || !s_sent.Contains(map[id].Name)) map[id] = t;
                }
                s_c2s = map;
            }
            return s_c2s.TryGetValue(protoId, out Type type) ? type : null;
        }

        public static void Read(ByteArray ba, object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                f.SetValue(target, ReadValue(ba, f.FieldType));
        }

        public static void Write(ByteArray ba, object source)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                WriteValue(ba, f.FieldType, f.GetValue(source));
        }

        static object ReadValue(ByteArray ba, Type t)
        {
            if (t == typeof(sbyte)) return ba.ReadByte();
            if (t == typeof(byte)) return ba.ReadUByte();
            if (t == typeof(short)) return ba.ReadShort();
            if (t == typeof(ushort)) return ba.ReadUShort();
            if (t == typeof(int)) return ba.ReadInt();
            if (t == typeof(float)) return ba.ReadFloat();
            if (t == typeof(string)) return ba.ReadString();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                int n = ba.ReadShort();
                for (int i = 0; i < n; i++) list.Add(ReadValue(ba, t.GetGenericArguments()[0]));
                return list;
            }
            object o = Activator.CreateInstance(t);
            Read(ba, o);
            return o;
        }

        static void WriteValue(ByteArray ba, Type t, object v)
        {
            if (t == typeof(sbyte)) ba.WriteByte((sbyte)v);
            else if (t == typeof(byte)) ba.WriteUByte((byte)v);
            else if (t == typeof(short)) ba.WriteShort((short)v);
            else if (t == typeof(ushort)) ba.WriteShort(unchecked((short)(ushort)v));
            else if (t == typeof(int)) ba.WriteInt((int)v);
            else if (t == typeof(float)) ba.WriteFloat((float)v);
            else if (t == typeof(string)) ba.WriteString((string)v ?? "");
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)v ?? new List<object>();
                ba.WriteShort((short)list.Count);
                foreach (object item in list) WriteValue(ba, t.GetGenericArguments()[0], item);
            }
            else Write(ba, v ?? Activator.CreateInstance(t));
        }
    }
}
