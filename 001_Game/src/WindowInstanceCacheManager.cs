/*
 * Keeps a size-bounded list of created interface windows, with the newest at the front, and reacts
 * to create, open and close events dispatched from Lua. Creating or opening a window stops the
 * main role and pauses touch input. Closing a window resumes touch only when no tracked window is
 * still active. InitCache must run before any of these events, because it builds both collections
 * and registers the handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using Engine;

internal static class WindowInstanceCacheManager
{
    private readonly static int m_iCacheSize = GameSettings.is512Memory ? 8 : 20;
    //新加入的放在前面
    static LinkedList<GameObject> m_listCache;
    static Dictionary<GameObject, int> m_dictModuleIdMap; 

    public static void InitCache()
    {
        m_listCache = new LinkedList<GameObject>();
        //把可能新加入的算上
        m_dictModuleIdMap = new Dictionary<GameObject, int>(m_iCacheSize + 4);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.WINDOW_CACHEMANAGE_CLOSE_WINDOW, OnWindowClose);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.WINDOW_CACHEMANAGE_OPEN_WINDOW, OnWindowOpen);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.WINDOW_CACHEMANAGE_CREATE_WINDOW, OnWindowCreate);
    }
    private static void OnWindowClose(object param)
    {
        LuaEventParams.WindowManageParam wp = param as LuaEventParams.WindowManageParam;
        // 如果还有打开的窗体
        bool bWindow = false;
        // Scans every window still in the map, not only the one being closed, so input stays
        // paused while any cached window is active.
        foreach (var val in m_dictModuleIdMap)
        {
            if (val.Key.activeSelf)
            {
                bWindow = true;
                break;
            }
        }
        if(!bWindow)
            TouchManager.Instance.Resume();
    }
    private static void OnWindowOpen(object param)
    {
        LuaEventParams.WindowManageParam wp = param as LuaEventParams.WindowManageParam;

        GameObject goWindow = wp.Target;
        // Removing and then adding first moves a cached window to the front, so the back of the
        // list always holds the window least recently opened or created.
        m_listCache.Remove(goWindow);
        m_listCache.AddFirst(goWindow);
        EntityMainRole.Instance.MoveStop(true);
        TouchManager.Instance.Pause();
    }
    private static void OnWindowCreate(object param)
    {
        LuaEventParams.WindowManageParam wp = param as LuaEventParams.WindowManageParam;

        m_dictModuleIdMap.Add(wp.Target, wp.ModuleId);
        m_listCache.AddFirst(wp.Target);
        // Example: with a limit of 20, the 21st creation evicts the window at the back, and that
        // is usually a different window from the one just added.
        if (m_listCache.Count > m_iCacheSize)
        {//如果超过限制了，就销毁窗体
            GameObject v = m_listCache.Last.Value;
            Logger.Log(v);
            if (v != null)
            {
                LuaEventParams.WindowManageParam windowManageParam = new LuaEventParams.WindowManageParam();
                // The module id is read before the map entry is removed, so Lua can still be told
                // which module's window was destroyed.
                windowManageParam.ModuleId = m_dictModuleIdMap[v];
                m_dictModuleIdMap.Remove(v);
                string strRes = URLConst.GetUI(v.name);
                m_listCache.RemoveLast();
                v.Destroy();
                ResourceManager.Instance.DestoryResource(strRes, true);
               
                GameDispatcher.DispatchToLua(CSharpGameEvent.WINDOW_CACHEMANAGE_DESTROY_WINDOW, windowManageParam);
            }
        }
        EntityMainRole.Instance.MoveStop(true);
        TouchManager.Instance.Pause();
    }
}
