// 引擎UGUI组件改造类
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using LuaInterface;

namespace UGUIExtend
{
    /// <summary>
    /// Child object names that UGUIStepper looks up in Awake; renaming a child in the prefab
    /// requires changing the matching string here.
    /// </summary>
    public static class UGUIExtendComponentName
    {
        public static string STEPPER_BTNNEXT = "btnNext";
        public static string STEPPER_BTNPREV = "btnPrev";
        public static string STEPPER_TXTCURRENT = "txtCurrentPage";
        public static string STEPPER_TXTMAXIUM = "txtMaxiumPage";
    }
}
