/*
 * Generic singleton base for network controllers, where T is the derived type itself. Create
 * builds the single T through Activator. The base constructor then takes the socket manager and
 * calls InitListeners, and derived classes use the protected helpers to subscribe to and send
 * protocol messages.
 */
using UnityEngine;
using System;
using Engine;

public class BaseController<T>
    where T : BaseController<T>
{
    protected NetSocketManager socketMgr;
        
    static T uniqueInstance;

    /// <summary>
    /// InitListeners is virtual and called here, so an override runs before the derived constructor
    /// body, and fields set in that body are not yet assigned. A second construction is only
    /// logged, not prevented.
    /// </summary>
    public BaseController()
    {
        if (uniqueInstance != null)
        {
            Logger.LogError("This is Singleton:" + this.GetType().Name);
        }
        
        socketMgr = NetSocketManager.Instance;

        InitListeners();
    }

    /// <summary>
    /// Returns null, with a log line, until Create has been called.
    /// </summary>
    public static T Instance {
        get {
            if (null == uniqueInstance) {
                Logger.Log(typeof(T).Name + " 需要没有被Create");
            }
            return uniqueInstance;
        }
    }

    public static T GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// 创建
    /// </summary>
    public static void Create()
    {
        if (uniqueInstance == null)
        {
            Type t = typeof(T);
            // Activator.CreateInstance(Type) needs a public parameterless constructor on T.
            uniqueInstance = (T)Activator.CreateInstance(t);
        }
    }

    protected virtual void InitListeners()
    {
        
    }

    #region Socket
    protected void AddSocketListener(string type, EventCallback<ProtoBase> callBack)
    {
        socketMgr.AddEventListener<ProtoBase>(type, callBack);
    }

    protected void RemoveSocketListener(string type, EventCallback<ProtoBase> callBack)
    {
        socketMgr.RemoveEventListener<ProtoBase>(type, callBack);
    }

    protected void SendSocketMessage(ProtoBase msg)
    {
        socketMgr.SendMessage(msg);
    }
    #endregion

    /// <summary>
    /// Leaves uniqueInstance set, so Create will not build a new controller afterwards. Once
    /// socketMgr is null, the socket helpers throw NullReferenceException.
    /// </summary>
    public virtual void Dispose()
    {
        socketMgr = null;        
    }
}
