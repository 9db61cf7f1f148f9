/*
 * Gives a UI node path-based access to its descendants through KComponentUtil: fetching a child,
 * reading or adding a component on it, and collecting state-changeable children. GetChildComponent
 * and AddChildComponent expect the path to resolve.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent {
    [ExecuteInEditMode]
    public class KContainer : UIBehaviour, IKContainer {
		public GameObject GetChild(string childPath) {
			return KComponentUtil.GetChild(gameObject, childPath);
		}
		
		public T GetChildComponent<T>(string childPath) where T : Component {
			return GetChild(childPath).GetComponent<T>();
		}

		public T AddChildComponent<T>(string childPath) where T : Component {
			return GetChild(childPath).AddComponent<T>();
		}

        public List<IStateChangeable> GetStateChangeableChildren() {
            return KComponentUtil.GetStateChangeableChildren(gameObject);
        }
    }
}
