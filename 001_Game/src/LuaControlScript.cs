/*
 * Runs Lua per-frame callbacks from a MonoBehaviour. Update and LateUpdate call their stored Lua
 * functions every frame. The fixed callback is driven by GlobalTimer's fixedUpdate event, which
 * Start subscribes to, rather than by Unity's FixedUpdate, and it gets no delta time.
 */
using UnityEngine;
using LuaInterface;

public class LuaControlScript : MonoBehaviour
{
    private string m_LuaFileName;

    private LuaFunction m_fnUpdate = null;
    private LuaFunction m_fnLateUpdate = null;
    private LuaFunction m_fnFixedUpdate = null;

    void Start()
    {
        GlobalTimer.Instance.fixedUpdate += FixedUpdateFn;
    }

    void OnDestroy()
    {
        GlobalTimer.Instance.fixedUpdate -= FixedUpdateFn;
    }

    void Update()
    {
        if (m_fnUpdate != null)
        {
            m_fnUpdate.Call();
        }
    }

    private void FixedUpdateFn(float dt)
    {
        if (m_fnFixedUpdate != null)
        {
            m_fnFixedUpdate.Call();
        }
    }

    void LateUpdate()
    {
        if (m_fnLateUpdate != null)
        {
            m_fnLateUpdate.Call();
        }
    }

    public string LuaFileName
    {
        get { return m_LuaFileName; }
        set { m_LuaFileName = value; }
    }

    /// <summary>
    /// Any argument may be null to leave that phase without a callback. Calling this again replaces
    /// all three callbacks.
    /// </summary>
    public void RegisterMethod(LuaFunction fnUpdate, LuaFunction fnLateUpdate, LuaFunction fnFixedUpdate)
    {
        m_fnUpdate = fnUpdate;
        m_fnLateUpdate = fnLateUpdate;
        m_fnFixedUpdate = fnFixedUpdate;
    }
}
