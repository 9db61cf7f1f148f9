/*
 * A marker component of interface prefabs that Lua scripts find by the name "UGUITable"
 * (UtilsForLua.GetComponent); no C# code reads it.
 */
using UnityEngine;

public class UGUITable : MonoBehaviour
{
}
