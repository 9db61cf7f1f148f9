/*
 * Holds field-only structs for tips, bag, menu and chat data, plus enums for main-view navigation
 * and callback kinds; none of them holds logic.
 */
using LuaInterface;
using System.Collections.Generic;
using System;
using UnityEngine;
using Buff;
using Engine;
using LuaLib;

//------------------------------------------------------------------------
namespace LuaEventParams
{
    struct ShowTipsEventParam
    {
        public string protoId;
        public int tipsType;
        public int quality;
    }

    struct ShowBagEventParam
    {
        public string ModuleId;
        public int TabIndex;
        public bool DropRoleEquip;
        /// <summary>
        /// UnLockIndexList is a reference type, so a copy of this struct shares the same list.
        /// </summary>
        public List<int> UnLockIndexList;
    }

}

//--------------------------------------------------------------
namespace MenuComponent
{
    struct MenuWithButton
    {
        public RectTransform menuPanel;
        public GameObject mask;
        public RectTransform bgTrans;
        public UnityEngine.UI.Image headImage;
        public UnityEngine.UI.Text txtLevel;
        public UnityEngine.UI.Text txtName;
        /// <summary>
        /// The array fields are references too, so a copied MenuWithButton shares the same arrays.
        /// </summary>
        public GameObject[] btnGo;
        public UnityEngine.UI.Button[] menu;
        public UnityEngine.UI.Text[] menuText;
        public System.Object[] menuParam;
        public MenuManager.MENU_CALLBACK[] menuCallback;
    }
}                           /// menuComponent


namespace MainViewComponent
{
    public enum NAV_TYPE
    {
        MAIN = 0,
        SEC,
        THIRD,
        FOURTH,
    }

    public enum CTRL_CALLBACK_TYPE
    {
        HIDE = 0,
        SHOW,
        TASK,
        TEAM,
    }
}


namespace Chatting
{
    struct ShowItemInfo
    {
        public string name;
        public string hyperTextHead;
    }

    /// <summary>
    /// LEFT and RIGHT here are 0 and 1, whereas MSG_TYPE uses 1 and 2 for its private sides, so a
    /// direct cast between the two enums maps to the wrong member.
    /// </summary>
    public enum PRIVATE_MSG_TYPE
    {
        LEFT = 0,
        RIGHT = 1,

    }
}
