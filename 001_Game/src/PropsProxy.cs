/*
 * Named parts of a prefab (model, scene root, UI panel): propNames[i] names propValues[i], a child
 * GameObject or one of its components, baked into the prefab. GetGameObject/Get<T> look a name up
 * there; a name the table lacks is looked up among the descendants by GameObject name (so a proxy
 * added at run time, with an empty table, still finds "Body", "Weapon_R", ...), and found once it
 * is remembered. nameHeight is the height of the name/HUD above the model's root.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropsProxy : MonoBehaviour
{
    public string[] propNames;
    public Object[] propValues;
    public float nameHeight;

    private Dictionary<string, Object> m_dicProps;

    public int propsCount
    {
        get { return propValues == null ? 0 : propValues.Length; }
    }

    public GameObject GetGameObject(string strName)
    {
        Object kProp = Find(strName);
        if (kProp is GameObject)
            return kProp as GameObject;
        if (kProp is Component)
            return (kProp as Component).gameObject;
        return null;
    }

    public T Get<T>(string strName) where T : class
    {
        Object kProp = Find(strName);
        if (kProp is T)
            return kProp as T;

        GameObject kGO = GetGameObject(strName);
        if (kGO == null)
            return null;
        if (typeof(T) == typeof(GameObject))
            return kGO as T;
        return kGO.GetComponent(typeof(T)) as T;
    }

    private Object Find(string strName)
    {
        if (m_dicProps == null)
        {
            m_dicProps = new Dictionary<string, Object>();
            for (int i = 0; propNames != null && i < propNames.Length && i < propsCount; i++)
            {
                if (!string.IsNullOrEmpty(propNames[i]) && propValues[i] != null)
                    m_dicProps[propNames[i]] = propValues[i];
            }
        }

        Object kProp;
        if (m_dicProps.TryGetValue(strName, out kProp) && kProp != null)
            return kProp;

        Transform kChild = FindDescendant(transform, strName);
        if (kChild == null)
            return null;
        m_dicProps[strName] = kChild.gameObject;
        return kChild.gameObject;
    }

    private static Transform FindDescendant(Transform kParent, string strName)
    {
        for (int i = 0; i < kParent.childCount; i++)
        {
            Transform kChild = kParent.GetChild(i);
            if (kChild.name == strName)
                return kChild;
            Transform kFound = FindDescendant(kChild, strName);
            if (kFound != null)
                return kFound;
        }
        return null;
    }
}
