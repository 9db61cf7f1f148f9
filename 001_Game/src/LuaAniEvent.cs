/*
 * Forwards the animation events OnHit and OnEnd, with their string argument, to the Lua functions
 * stored by RegisterMethod. An event whose callback is null does nothing.
 */
using UnityEngine;
using LuaInterface;

public class LuaAniEvent : MonoBehaviour
{
    private LuaFunction m_fnOnHit;
    private LuaFunction m_fnOnEnd;

    public void RegisterMethod(LuaFunction fnOnHit, LuaFunction fnOnEnd)
    {
        m_fnOnHit = fnOnHit;
        m_fnOnEnd = fnOnEnd;
    }

    public void OnHit(string strArg)
    {
        if (m_fnOnHit != null)
        {
            m_fnOnHit.Call(strArg);
        }
    }

    public void OnEnd(string strArg)
    {
        if (m_fnOnEnd != null)
        {
            m_fnOnEnd.Call(strArg);
        }
    }
}
