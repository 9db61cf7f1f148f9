/*
 * Collects attribute changes pushed during a frame and sends them to the server as one batched
 * message in the global timer's late update. Push only queues an entry, and OnTick builds the
 * message and empties the queue. Each change is therefore sent once, and a frame with no changes
 * sends nothing.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
    /// <summary>
    /// 属性管理器
    /// </summary>
    public class AttributeManager : Singleton<AttributeManager>
    {
        private List<AttributeChangeData> _list;

        public AttributeManager()
        {
            _list = new List<AttributeChangeData>();

            // Subscribed once in the constructor, so the singleton runs OnTick every late update
            // for as long as it lives.
            GlobalTimer.Instance.lateUpdate += OnTick;
        }

        public void Push(int gid, int id, float value, int deltaHp, int type)
        {
            AttributeChangeData data = new AttributeChangeData();
            data.gid = gid;
            data.id = id;
            data.value = value;
            data.deltaHp = deltaHp;
            data.type = type;
            _list.Add(data);
        }

        private void OnTick(float dt)
        {
            if (_list.Count > 0)
            {
                Proto_C2S_Scene_Judge_attr_change msg = new Proto_C2S_Scene_Judge_attr_change();

                // Each change adds one element to each of five parallel lists, so index i across
                // gid, attrId, attrVal, diffHP and itype describes one change.
                foreach (AttributeChangeData attr in _list)
                {
                    msg.gid.Add(attr.gid);
                    msg.attrId.Add((SByte)attr.id);
                    msg.attrVal.Add(attr.value);
                    msg.diffHP.Add(attr.deltaHp);
                    msg.itype.Add((Int16)attr.type);
                }

                NetSocketManager.Instance.SendMessage(msg);

                _list.Clear();
            }
        }
    }
}
