/*
 * One shared component of type T. Instance gives the T already in the scene (GameApp adds
 * GlobalTimer and PluginCBTool to the Driver object); only when there is none does it make a
 * GameObject named after T, kept across scene loads, and add T to it.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_kInstance;

    public static T Instance
    {
        get
        {
            if (s_kInstance == null)
            {
                s_kInstance = (T)FindObjectOfType(typeof(T));
                if (s_kInstance == null)
                {
                    GameObject kGO = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(kGO);
                    s_kInstance = kGO.AddComponent<T>();
                }
            }
            return s_kInstance;
        }
    }

    public static T GetInstance()
    {
        return Instance;
    }
}
