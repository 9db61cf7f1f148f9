/*
 * Direction of a combat-power change shown by a UI tween.
 */
using UnityEngine.UI;
using UnityEngine;
using LuaLib;


namespace CommonUI
{
    public enum COMBO_TYPE
    {
        TWEEN_UP = 0,				// 战斗力变化提升
        TWEEN_DOWN					// 战斗力变化降低
    }
}
