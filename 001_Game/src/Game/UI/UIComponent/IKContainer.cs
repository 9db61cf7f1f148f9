/*
 * Contract for finding child GameObjects by path string, getting or adding their components, and
 * listing children that implement IStateChangeable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.UI.UIComponent{
    public interface IKContainer {
        GameObject GetChild(string childPath);
        T GetChildComponent<T>(string childPath) where T : Component;
        T AddChildComponent<T>(string childPath) where T : Component;
        List<IStateChangeable> GetStateChangeableChildren();
    }
}
