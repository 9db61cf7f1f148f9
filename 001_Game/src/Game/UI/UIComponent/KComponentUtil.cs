/*
 * Static helpers for finding child objects by path, getting or adding components on them, and
 * collecting the direct children that take state strings. Failed lookups log a warning and return
 * null instead of throwing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Game.UI.UIComponent
{
    public class KComponentUtil
    {
        public static GameObject GetChild(GameObject host, string childName)
        {
            // Transform.Find accepts slash-separated paths relative to host, such as
            // "mask/content".
            Transform childTransform = host.transform.Find(childName);
			
            if (childTransform == null)
			{
                Debug.LogWarning(string.Format("未找到GameObject {0} 的名为 {1} 的次级GameObject！", host.name, childName));
                return null;
            }
			
            return childTransform.gameObject;
        }
		
		public static T GetChildComponent<T>(GameObject host, string childName) where T : Component
        {
            GameObject childGo = GetChild(host, childName);
			
            if(childGo == null)
			{
                // GetChild has already warned, so a missing child logs two warnings.
                Debug.LogWarning(string.Format("未找到GameObject {0} 的名为 {1} 的次级GameObject！", host.name, childName));
                return default(T);
            }
			
            T childComponent = childGo.GetComponent<T>();
			
            if(childComponent == null)
			{
                Debug.LogWarning(string.Format("未找到GameObject {0} 上类型为 {1} 的Component", host.name, typeof(T)));
            }
			
            return childComponent;
        }

        public static T AddChildComponent<T>(GameObject host, string childName) where T : Component
        {
            GameObject childGo = GetChild(host, childName);
            if (childGo == null)
            {
                Debug.LogWarning(string.Format("未找到GameObject {0} 的名为 {1} 的次级GameObject！", host.name, childName));
                return default(T);
            }

            T childComponent = childGo.AddComponent<T>();

            if (childComponent == null)
            {
                Debug.LogWarning(string.Format("未找到GameObject {0} 上类型为 {1} 的Component", host.name, typeof(T)));
            }

            return childComponent;
        }

        public static List<IStateChangeable> GetStateChangeableChildren(GameObject host)
        {
            List<IStateChangeable> list = new List<IStateChangeable>();
            // Only direct children are scanned, not deeper descendants.
            for (int i = 0; i < host.transform.childCount; i++)
            {
                Transform component = host.transform.GetChild(i);
                // Only the first UIBehaviour on each child is tested against IStateChangeable, so
                // the interface must be on that component to be found.
                IStateChangeable child = component.gameObject.GetComponent<UIBehaviour>() as IStateChangeable;
                if (child != null)
                {
                    list.Add(child);
                }
            }
            return list;
        }
    }
}
