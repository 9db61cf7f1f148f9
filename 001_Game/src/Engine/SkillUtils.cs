/*
 * Binary reader and writer of skillcfg, the skill table that SkillsModel loads. Every value is
 * little-endian as BinaryWriter writes it: arrays as an int32 count and the items, vectors and
 * colours as their float components, buff lists as an int32 count and the buff records, each phase
 * block as its fixed fields, and each event list as an int32 count followed, per event, by its
 * int32 SKILL_EVENT_TYPE and the event's own record. CreateEvent is the factory that turns a
 * SKILL_EVENT_TYPE into its SkillEvent class.
 *
 * Events are also numbered across one skill: the 前摇 list first, then 释放, then 后摇. That number
 * is the group id that bullets, blinks, summons and hits carry over the network.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Engine
{
    public static class SkillUtils
    {
        // Phases that carry an event list, in the order of the file and of the group ids.
        public static readonly SKILL_STATE_TYPE[] EVENT_PHASES = { SKILL_STATE_TYPE.前摇, SKILL_STATE_TYPE.释放, SKILL_STATE_TYPE.后摇 };

        public static void WriteFloatArray(float[] array, BinaryWriter bw)
        {
            bw.Write(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                bw.Write(array[i]);
            }
        }

        /// <summary>
        /// The array keeps its length when the record is not longer, so a level table stays
        /// SKILL_LEVEL long whatever the file holds.
        /// </summary>
        public static void ReadFloatArray(ref float[] array, BinaryReader br)
        {
            int count = br.ReadInt32();
            if (array == null || array.Length < count)
            {
                array = new float[count];
            }
            for (int i = 0; i < count; i++)
            {
                array[i] = br.ReadSingle();
            }
        }

        public static void WriteVector3(Vector3 v, BinaryWriter bw)
        {
            bw.Write(v.x);
            bw.Write(v.y);
            bw.Write(v.z);
        }

        public static void ReadVector3(ref Vector3 v, BinaryReader br)
        {
            v.x = br.ReadSingle();
            v.y = br.ReadSingle();
            v.z = br.ReadSingle();
        }

        public static void WriteVector2(Vector2 v, BinaryWriter bw)
        {
            bw.Write(v.x);
            bw.Write(v.y);
        }

        public static void ReadVector2(ref Vector2 v, BinaryReader br)
        {
            v.x = br.ReadSingle();
            v.y = br.ReadSingle();
        }

        public static void WriteColor(Color c, BinaryWriter bw)
        {
            bw.Write(c.r);
            bw.Write(c.g);
            bw.Write(c.b);
            bw.Write(c.a);
        }

        public static void ReadColor(ref Color c, BinaryReader br)
        {
            c.r = br.ReadSingle();
            c.g = br.ReadSingle();
            c.b = br.ReadSingle();
            c.a = br.ReadSingle();
        }

        public static void WriteBuffList(List<SkillBuffData> list, BinaryWriter bw)
        {
            bw.Write(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                SkillBuffData buff = list[i];
                bw.Write((int)buff.type);
                bw.Write(buff.id);
                bw.Write(buff.rate);
                bw.Write(buff.time);
                WriteFloatArray(buff.time_group, bw);
            }
        }

        public static void ReadBuffList(ref List<SkillBuffData> list, BinaryReader br)
        {
            if (list == null)
            {
                list = new List<SkillBuffData>();
            }
            list.Clear();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                SkillBuffData buff = new SkillBuffData();
                buff.type = (SKILL_BUFF_ADD_TYPE)br.ReadInt32();
                buff.id = br.ReadInt32();
                buff.rate = br.ReadSingle();
                buff.time = br.ReadSingle();
                ReadFloatArray(ref buff.time_group, br);
                list.Add(buff);
            }
        }

        // The phase type is not written: the position of the block in the file gives it.
        public static void WriteStateData(SkillStateData data, BinaryWriter bw)
        {
            bw.Write(data.beginTime);
            bw.Write(data.duration);
            bw.Write(data.triggerCD);
            bw.Write((int)data.breakState);
            bw.Write((int)data.moveState);
            bw.Write((int)data.rotateState);
            bw.Write((int)data.holdState);
        }

        public static void ReadStateData(SkillInfo info, SKILL_STATE_TYPE type, BinaryReader br)
        {
            SkillStateData data = new SkillStateData();
            data.stateType = type;
            data.beginTime = br.ReadSingle();
            data.duration = br.ReadSingle();
            data.triggerCD = br.ReadBoolean();
            data.breakState = (SKILL_BREAK_STATE)br.ReadInt32();
            data.moveState = (SKILL_MOVE_STATE)br.ReadInt32();
            data.rotateState = (SKILL_ROTATE_STATE)br.ReadInt32();
            data.holdState = (SKILL_GUN_HOLD_STATE)br.ReadInt32();
            info.stateDict[type] = data;
        }

        public static void WriteEventList(List<BaseSkillEvent> list, BinaryWriter bw)
        {
            bw.Write(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                bw.Write((int)list[i].eventType);
                list[i].Serialize(bw);
            }
        }

        public static void ReadEventList(SkillInfo info, SKILL_STATE_TYPE type, BinaryReader br)
        {
            List<BaseSkillEvent> list = info.eventDict[type];
            list.Clear();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                SKILL_EVENT_TYPE eventType = (SKILL_EVENT_TYPE)br.ReadInt32();
                BaseSkillEvent evt = CreateEvent(eventType);
                if (evt == null)
                {
                    // The record length depends on the type, so nothing after it can be read.
                    throw new InvalidDataException(string.Format("skill {0}: unknown event type {1}", info.id, (int)eventType));
                }
                evt.Deserialize(br);
                list.Add(evt);
            }
        }

        public static BaseSkillEvent CreateEvent(SKILL_EVENT_TYPE type)
        {
            BaseSkillEvent evt = null;
            switch (type)
            {
                case SKILL_EVENT_TYPE.动作: evt = new SkillEventAction(); break;
                case SKILL_EVENT_TYPE.子弹: evt = new SkillEventBullet(); break;
                case SKILL_EVENT_TYPE.AOE: evt = new SkillEventAOE(); break;
                case SKILL_EVENT_TYPE.伤害: evt = new SkillEventDamage(); break;
                case SKILL_EVENT_TYPE.BUFF: evt = new SkillEventBuff(); break;
                case SKILL_EVENT_TYPE.召唤: evt = new SkillEventSummon(); break;
                case SKILL_EVENT_TYPE.特效: evt = new SkillEventEffect(); break;
                case SKILL_EVENT_TYPE.音效: evt = new SkillEventAudio(); break;
                case SKILL_EVENT_TYPE.位移: evt = new SkillEventBlink(); break;
                case SKILL_EVENT_TYPE.警示: evt = new SkillEventWarn(); break;
                case SKILL_EVENT_TYPE.摄像机: evt = new SkillEventCamera(); break;
                case SKILL_EVENT_TYPE.角色效果: evt = new SkillEventRoleFx(); break;
                case SKILL_EVENT_TYPE.全局效果: evt = new SkillEventWorldFx(); break;
                case SKILL_EVENT_TYPE.模型转向: evt = new SkillEventTurn(); break;
            }
            if (evt != null)
            {
                evt.eventType = type;
            }
            return evt;
        }

        /// <summary>
        /// Group id of the index-th event of a phase: 前摇 events come first, then 释放, then 后摇.
        /// </summary>
        public static int GetGroupId(SkillInfo info, SKILL_STATE_TYPE type, int index)
        {
            int groupId = index;
            for (int i = 0; i < EVENT_PHASES.Length && EVENT_PHASES[i] != type; i++)
            {
                groupId += info.eventDict[EVENT_PHASES[i]].Count;
            }
            return groupId;
        }

        /// <summary>
        /// The event a group id names, with the list of its phase; null when the id is out of range.
        /// </summary>
        public static BaseSkillEvent GetGroupEvent(SkillInfo info, int groupId, out List<BaseSkillEvent> phaseEvents)
        {
            phaseEvents = null;
            if (info == null || groupId < 0)
            {
                return null;
            }
            for (int i = 0; i < EVENT_PHASES.Length; i++)
            {
                List<BaseSkillEvent> list = info.eventDict[EVENT_PHASES[i]];
                if (groupId < list.Count)
                {
                    phaseEvents = list;
                    return list[groupId];
                }
                groupId -= list.Count;
            }
            return null;
        }
    }
}
