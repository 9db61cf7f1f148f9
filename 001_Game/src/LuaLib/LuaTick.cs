/*
 * Adapts a Lua function to the engine's ITick so that TickManager drives it: register the
 * function, then call AddLuaTick. Each OnTick passes dt to Lua as a double. RemoveLuaTick clears
 * the function before removing the tick, so any later OnTick does nothing.
 */
using UnityEngine;
using Engine;
using LuaInterface;    

namespace LuaLib
{
    public class LuaTick : ITick
    {
        private LuaFunction m_fnUpdate;
        private string m_Name;

        public void RegisterUpdateCallback(LuaFunction fnUpdate, string name)
        {
            m_Name = name;
            m_fnUpdate = fnUpdate;
        }

        public void DeRegisterUpdateCallback()
        {
            m_fnUpdate = null;
        }

        public static void RemoveLuaTick(LuaTick tick)
        {
            tick.DeRegisterUpdateCallback();
            TickManager.Instance.RemoveTick(tick);
        }

        public static void AddLuaTick(LuaTick tick)
        {
            TickManager.Instance.AddTick(tick);
        }

        #region ITick Interface

        public void OnTick(float dt)
        {
            if (m_fnUpdate == null)
            {
                return;
            }

            m_fnUpdate.Call((double)dt);
        }
        #endregion
    }
}
