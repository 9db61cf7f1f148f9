/*
 * An object's own table of listeners per event name. EntityBase and NetSocketManager derive
 * from it; BaseController adds and removes its socket listeners here.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
    public class EventDispatcher
    {
        private readonly Dictionary<string, List<Delegate>> m_dicListeners = new Dictionary<string, List<Delegate>>();

        public void AddEventListener<T>(string type, EventCallback<T> listener)
        {
            List<Delegate> list;
            if (!m_dicListeners.TryGetValue(type, out list))
                m_dicListeners[type] = list = new List<Delegate>();
            list.Add(listener);
        }

        public void RemoveEventListener<T>(string type, EventCallback<T> listener)
        {
            List<Delegate> list;
            if (m_dicListeners.TryGetValue(type, out list))
                list.Remove(listener);
        }
    }
}
