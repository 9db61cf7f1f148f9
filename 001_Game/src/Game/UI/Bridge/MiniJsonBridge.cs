/*
 * Holds a serialized JSON string on a component, editable in the Inspector.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace Game.UI.Bridge
{
    /// <summary>
    /// 快速生成静态json
    /// </summary>
    public class MiniJsonBridge : MonoBehaviour
    {
        [SerializeField] public string json;
    }
}
