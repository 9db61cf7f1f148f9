/*
 * One shared instance of T, made on first use. Where T declares its own static Instance, the
 * object that property gives is the one handed out here too, so both ways reach the same object.
 */
using System;
using System.Reflection;

public class Singleton<T> where T : class
{
    private static T s_kInstance;
    private static readonly object s_kLock = new object();

    public static T Instance
    {
        get
        {
            if (s_kInstance == null)
            {
                lock (s_kLock)
                {
                    if (s_kInstance == null)
                        s_kInstance = Create();
                }
            }
            return s_kInstance;
        }
    }

    public static T instance
    {
        get { return Instance; }
    }

    public static T GetInstance()
    {
        return Instance;
    }

    private static T Create()
    {
        PropertyInfo own = typeof(T).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
        if (own != null && own.PropertyType == typeof(T))
            return (T)own.GetValue(null, null);
        return (T)Activator.CreateInstance(typeof(T), true);
    }
}
