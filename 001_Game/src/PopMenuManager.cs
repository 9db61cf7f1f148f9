/*
 * Drives one shared pop-up menu of up to twelve toggle rows. InitPanel binds the manager to a
 * panel hierarchy once. A Show call then fills each row's label, callback and parameter slots, and
 * OpenView sizes the panel and animates it open at a local position. Selecting a row runs that
 * row's stored callback once with its stored parameter and then animates the panel shut;
 * OnTweenOutComplete then hides every row, turns every toggle off and clears the open flag. The
 * Lua-facing Show variants only pack their separate arguments into arrays before calling
 * ShowMenuWithButton, and all state lives in the PopMenuWithButton record plus the m_bIsOpen flag,
 * so InitPanel must run before any Show or close call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using PopMenuComponent;
using System;

public class PopMenuManager
{
    /// <summary>
    /// Signature of every stored row action; when a row is selected its handler invokes the slot's
    /// delegate with the parameter stored in the same slot.
    /// </summary>
    public delegate void MENU_CALLBACK(object param = null);
    /// <summary>
    /// Row capacity. Every per-row array is allocated with this length and InitPanel expects grid
    /// children named "0" through "11", so a Show call with more than NUM labels throws
    /// IndexOutOfRangeException while writing the labels.
    /// </summary>
    private const int NUM = 12;
    /// <summary>
    /// Shared instance, set only by the first constructor call; later objects built with new do not
    /// replace it.
    /// </summary>
    private static PopMenuManager m_kInstance;
    private Camera m_camCamera;
    /// <summary>
    /// Holds every looked-up UI reference plus the per-row label, callback and parameter arrays. It
    /// stays null until InitPanel runs, so any Show or close call before then throws
    /// NullReferenceException.
    /// </summary>
    private PopMenuWithButton m_kMenuWithButton;
    private GameObject m_kPopMenuPanel;
    /// <summary>
    /// OpenView derives every panel height from these three values. They come from
    /// RectTransform.rect, which ignores localScale, so they hold the authored sizes even though
    /// InitPanel has already collapsed the Y scale to zero when it reads them.
    /// </summary>
    private float m_fTabMenuBaseHeight;
    private float m_fListBaseHeight;
    private float m_fBgHeight;
    /// <summary>
    /// True from the moment the open animation starts until the close animation finishes or
    /// ClosePanel runs; OpenView treats a call made while this is true as a request to close.
    /// </summary>
    private bool m_bIsOpen;
    /// <summary>
    /// Registers itself as the shared instance only when none exists yet.
    /// </summary>
    public PopMenuManager()
    {
        if (m_kInstance == null)
            m_kInstance = this;
    }

    /// <summary>
    /// Lazily creates the instance; the constructor stores itself, which is why the result of new
    /// is discarded.
    /// </summary>
    public static PopMenuManager GetInstance()
    {
        if (m_kInstance == null)
            new PopMenuManager();
        return m_kInstance;
    }

    /// <summary>
    /// Must run once with the panel object before any other call. Every FindChild path below must
    /// exist in the hierarchy, otherwise the chained gameObject or GetComponent call on the null
    /// result throws NullReferenceException.
    /// </summary>
    public void InitPanel(GameObject menuPanel)
    {
        // The camera is looked up as a sibling of the panel, under the panel's parent, not inside
        // the panel itself.
        m_camCamera = menuPanel.transform.parent.FindChild("UICanvasCamera").gameObject.GetComponent<Camera>();
        m_kMenuWithButton = new PopMenuComponent.PopMenuWithButton();
        m_kPopMenuPanel = menuPanel;
        // All four per-row arrays share the NUM length, so a row index is valid in each of them.
        m_kMenuWithButton.toggleMenu = new Toggle[NUM];
        m_kMenuWithButton.txtMenu = new Text[NUM];
        m_kMenuWithButton.menuCallback = new MENU_CALLBACK[NUM];
        m_kMenuWithButton.menuParam = new object[NUM];

        UnityEngine.Object.DontDestroyOnLoad(m_kPopMenuPanel);
        m_kMenuWithButton.menuPanel = menuPanel.GetComponent<RectTransform>();
        m_kMenuWithButton.grid = menuPanel.transform.FindChild("ToggleGroup_tabMenu/ItemList/Grid").gameObject;
        m_kMenuWithButton.itemList = menuPanel.transform.FindChild("ToggleGroup_tabMenu/ItemList").GetComponent<RectTransform>();
        m_kMenuWithButton.tabMenu = menuPanel.transform.FindChild("ToggleGroup_tabMenu").GetComponent<RectTransform>();
        m_kMenuWithButton.bgTrans = menuPanel.transform.FindChild("ScaleImage_yuanjiao/normal").GetComponent<RectTransform>();
        m_kMenuWithButton.scrollView = menuPanel.transform.FindChild("ToggleGroup_tabMenu/ItemList").GetComponent<ScrollRect>();
        // Rows are matched by child name: toggle i is the grid child named i, and its label sits
        // at i/checkmark/label/normal below it. The loop runs NUM times regardless of how many
        // children the grid has.
        for (int i = 0; i < NUM; i++)
        {
            m_kMenuWithButton.toggleMenu[i] = m_kMenuWithButton.grid.transform.FindChild(i.ToString()).GetComponent<Toggle>();
            m_kMenuWithButton.txtMenu[i] = m_kMenuWithButton.grid.transform.FindChild(i.ToString() + "/checkmark/label/normal").GetComponent<Text>();
        }

        // Each toggle gets its own handler with its slot index fixed inside it; a handler acts
        // only when its toggle turns on.
        m_kMenuWithButton.toggleMenu[0].onValueChanged.AddListener(OnMenu1CallBack);
        m_kMenuWithButton.toggleMenu[1].onValueChanged.AddListener(OnMenu2CallBack);
        m_kMenuWithButton.toggleMenu[2].onValueChanged.AddListener(OnMenu3CallBack);
        m_kMenuWithButton.toggleMenu[3].onValueChanged.AddListener(OnMenu4CallBack);
        m_kMenuWithButton.toggleMenu[4].onValueChanged.AddListener(OnMenu5CallBack);
        m_kMenuWithButton.toggleMenu[5].onValueChanged.AddListener(OnMenu6CallBack);
        m_kMenuWithButton.toggleMenu[6].onValueChanged.AddListener(OnMenu7CallBack);
        m_kMenuWithButton.toggleMenu[7].onValueChanged.AddListener(OnMenu8CallBack);
        m_kMenuWithButton.toggleMenu[8].onValueChanged.AddListener(OnMenu9CallBack);
        m_kMenuWithButton.toggleMenu[9].onValueChanged.AddListener(OnMenu10CallBack);
        m_kMenuWithButton.toggleMenu[10].onValueChanged.AddListener(OnMenu11CallBack);
        m_kMenuWithButton.toggleMenu[11].onValueChanged.AddListener(OnMenu12CallBack);

        // Starts hidden and collapsed on Y, so the first PopMenuAnimate grows the panel from zero
        // height to full height.
        m_kMenuWithButton.menuPanel.gameObject.SetActiveExt(false);
        m_kMenuWithButton.menuPanel.localScale = new Vector3(1, 0, 1);
        m_fTabMenuBaseHeight = m_kMenuWithButton.tabMenu.rect.height;
        m_fListBaseHeight = m_kMenuWithButton.itemList.rect.height;
        m_fBgHeight = m_kMenuWithButton.bgTrans.rect.height;
        // Switches off every grid child, including any beyond the first NUM; OpenView later
        // switches on only as many rows as the current menu has labels.
        for (int i = 0; i < m_kMenuWithButton.grid.transform.childCount; i++)
        {
            m_kMenuWithButton.grid.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        m_bIsOpen = false;
    }

    /// <summary>
    /// Shared entry for all Show variants. It writes one slot per label. When the callback or
    /// parameter array is null or shorter than the labels, the remaining slots get null; for
    /// example, 3 labels with 1 callback leave slots 1 and 2 without a callback, so selecting those
    /// rows only closes the menu. Slots past the label count keep whatever an earlier menu stored,
    /// but their rows stay hidden.
    /// </summary>
    public void ShowMenuWithButton(Vector3 menuPos, string[] menuText, MENU_CALLBACK[] menuCallBack = null, object[] menuParam = null)
    {
        // menuText must not be null and must have at most NUM entries.
        for (int i = 0; i < menuText.Length; i++)
        {
            m_kMenuWithButton.txtMenu[i].text = menuText[i];
            m_kMenuWithButton.menuCallback[i] = (menuCallBack != null && i < menuCallBack.Length) ? menuCallBack[i] : null;
            m_kMenuWithButton.menuParam[i] = (menuParam != null && i < menuParam.Length) ? menuParam[i] : null;
        }
        // The slots are written before OpenView checks the open flag. Calling this while a menu is
        // open therefore replaces that menu's labels and callbacks, then animates it shut instead
        // of showing the new menu.
        OpenView(menuText.Length, menuPos);
    }

    /// <summary>
    /// One-row Lua form: packs the arguments into one-element arrays and forwards them to
    /// ShowMenuWithButton.
    /// </summary>
    public void ShowMenuWithOneButtonForLua(Vector3 menuPos, string menuText1, LuaInterface.LuaFunction menuCallBack1 = null, object menuParam1 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[1];
        object[] objParam = new object[1];
        string[] strTextArr = new string[1];
        // objParam holds the same value the closure captures, so the argument the row handler
        // passes from the parameter slot equals menuParam1 in any case.
        objParam[0] = menuParam1;
        strTextArr[0] = menuText1;
        // The closure ignores its argument and calls the Lua function with the captured
        // menuParam1. A null Lua function still yields a non-null closure, so that row closes the
        // menu without calling into Lua.
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Two-row Lua form; labels, functions and parameters are paired by position, so the first text
    /// goes with the first function and the first parameter.
    /// </summary>
    public void ShowMenuWithTwoButtonForLua(Vector3 menuPos, string menuText1, string menuText2, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, object menuParam1 = null, object menuParam2 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[2];
        object[] objParam = new object[2];
        string[] strTextArr = new string[2];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        // Each closure captures its own Lua function and parameter, so the second row always
        // reaches menuCallBack2 with menuParam2, whatever argument the row handler passes.
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Three-row Lua form, packed by position in the same way as the two-row form.
    /// </summary>
    public void ShowMenuWithThreeButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[3];
        object[] objParam = new object[3];
        string[] strTextArr = new string[3];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Four-row Lua form, packed by position in the same way as the two-row form.
    /// </summary>
    public void ShowMenuWithFourButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, string menuText4, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, LuaInterface.LuaFunction menuCallBack4 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null, object menuParam4 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[4];
        object[] objParam = new object[4];
        string[] strTextArr = new string[4];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        objParam[3] = menuParam4;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        strTextArr[3] = menuText4;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        kCallBack[3] = (param) =>
            {
                if (menuCallBack4 != null)
                    menuCallBack4.Call(menuParam4);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Five-row Lua form; five is also the most rows OpenView makes visible without scrolling.
    /// </summary>
    public void ShowMenuWithFiveButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, string menuText4, string menuText5, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, LuaInterface.LuaFunction menuCallBack4 = null, LuaInterface.LuaFunction menuCallBack5 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null, object menuParam4 = null, object menuParam5 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[5];
        object[] objParam = new object[5];
        string[] strTextArr = new string[5];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        objParam[3] = menuParam4;
        objParam[4] = menuParam5;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        strTextArr[3] = menuText4;
        strTextArr[4] = menuText5;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        kCallBack[3] = (param) =>
            {
                if (menuCallBack4 != null)
                    menuCallBack4.Call(menuParam4);
            };
        kCallBack[4] = (param) =>
            {
                if (menuCallBack5 != null)
                    menuCallBack5.Call(menuParam5);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Six-row Lua form. OpenView caps the visible height at five rows, so the sixth row is reached
    /// by scrolling.
    /// </summary>
    public void ShowMenuWithSixButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, string menuText4, string menuText5, string menuText6, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, LuaInterface.LuaFunction menuCallBack4 = null, LuaInterface.LuaFunction menuCallBack5 = null, LuaInterface.LuaFunction menuCallBack6 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null, object menuParam4 = null, object menuParam5 = null, object menuParam6 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[6];
        object[] objParam = new object[6];
        string[] strTextArr = new string[6];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        objParam[3] = menuParam4;
        objParam[4] = menuParam5;
        objParam[5] = menuParam6;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        strTextArr[3] = menuText4;
        strTextArr[4] = menuText5;
        strTextArr[5] = menuText6;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        kCallBack[3] = (param) =>
            {
                if (menuCallBack4 != null)
                    menuCallBack4.Call(menuParam4);
            };
        kCallBack[4] = (param) =>
            {
                if (menuCallBack5 != null)
                    menuCallBack5.Call(menuParam5);
            };
        kCallBack[5] = (param) =>
            {
                if (menuCallBack6 != null)
                    menuCallBack6.Call(menuParam6);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Seven-row Lua form, packed by position; rows beyond the fifth are reached by scrolling.
    /// </summary>
    public void ShowMenuWithSevenButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, string menuText4, string menuText5, string menuText6, string menuText7, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, LuaInterface.LuaFunction menuCallBack4 = null, LuaInterface.LuaFunction menuCallBack5 = null, LuaInterface.LuaFunction menuCallBack6 = null, LuaInterface.LuaFunction menuCallBack7 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null, object menuParam4 = null, object menuParam5 = null, object menuParam6 = null, object menuParam7 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[7];
        object[] objParam = new object[7];
        string[] strTextArr = new string[7];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        objParam[3] = menuParam4;
        objParam[4] = menuParam5;
        objParam[5] = menuParam6;
        objParam[6] = menuParam7;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        strTextArr[3] = menuText4;
        strTextArr[4] = menuText5;
        strTextArr[5] = menuText6;
        strTextArr[6] = menuText7;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        kCallBack[3] = (param) =>
            {
                if (menuCallBack4 != null)
                    menuCallBack4.Call(menuParam4);
            };
        kCallBack[4] = (param) =>
            {
                if (menuCallBack5 != null)
                    menuCallBack5.Call(menuParam5);
            };
        kCallBack[5] = (param) =>
            {
                if (menuCallBack6 != null)
                    menuCallBack6.Call(menuParam6);
            };
        kCallBack[6] = (param) =>
            {
                if (menuCallBack7 != null)
                    menuCallBack7.Call(menuParam7);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Eight-row Lua form, packed by position; rows beyond the fifth are reached by scrolling.
    /// </summary>
    public void ShowMenuWithEightButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, string menuText4, string menuText5, string menuText6, string menuText7, string menuText8, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, LuaInterface.LuaFunction menuCallBack4 = null, LuaInterface.LuaFunction menuCallBack5 = null, LuaInterface.LuaFunction menuCallBack6 = null, LuaInterface.LuaFunction menuCallBack7 = null, LuaInterface.LuaFunction menuCallBack8 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null, object menuParam4 = null, object menuParam5 = null, object menuParam6 = null, object menuParam7 = null, object menuParam8 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[8];
        object[] objParam = new object[8];
        string[] strTextArr = new string[8];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        objParam[3] = menuParam4;
        objParam[4] = menuParam5;
        objParam[5] = menuParam6;
        objParam[6] = menuParam7;
        objParam[7] = menuParam8;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        strTextArr[3] = menuText4;
        strTextArr[4] = menuText5;
        strTextArr[5] = menuText6;
        strTextArr[6] = menuText7;
        strTextArr[7] = menuText8;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        kCallBack[3] = (param) =>
            {
                if (menuCallBack4 != null)
                    menuCallBack4.Call(menuParam4);
            };
        kCallBack[4] = (param) =>
            {
                if (menuCallBack5 != null)
                    menuCallBack5.Call(menuParam5);
            };
        kCallBack[5] = (param) =>
            {
                if (menuCallBack6 != null)
                    menuCallBack6.Call(menuParam6);
            };
        kCallBack[6] = (param) =>
            {
                if (menuCallBack7 != null)
                    menuCallBack7.Call(menuParam7);
            };
        kCallBack[7] = (param) =>
            {
                if (menuCallBack8 != null)
                    menuCallBack8.Call(menuParam8);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Nine-row Lua form, packed by position; rows beyond the fifth are reached by scrolling.
    /// </summary>
    public void ShowMenuWithNineButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, string menuText4, string menuText5, string menuText6, string menuText7, string menuText8, string menuText9, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, LuaInterface.LuaFunction menuCallBack4 = null, LuaInterface.LuaFunction menuCallBack5 = null, LuaInterface.LuaFunction menuCallBack6 = null, LuaInterface.LuaFunction menuCallBack7 = null, LuaInterface.LuaFunction menuCallBack8 = null, LuaInterface.LuaFunction menuCallBack9 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null, object menuParam4 = null, object menuParam5 = null, object menuParam6 = null, object menuParam7 = null, object menuParam8 = null, object menuParam9 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[9];
        object[] objParam = new object[9];
        string[] strTextArr = new string[9];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        objParam[3] = menuParam4;
        objParam[4] = menuParam5;
        objParam[5] = menuParam6;
        objParam[6] = menuParam7;
        objParam[7] = menuParam8;
        objParam[8] = menuParam9;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        strTextArr[3] = menuText4;
        strTextArr[4] = menuText5;
        strTextArr[5] = menuText6;
        strTextArr[6] = menuText7;
        strTextArr[7] = menuText8;
        strTextArr[8] = menuText9;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        kCallBack[3] = (param) =>
            {
                if (menuCallBack4 != null)
                    menuCallBack4.Call(menuParam4);
            };
        kCallBack[4] = (param) =>
            {
                if (menuCallBack5 != null)
                    menuCallBack5.Call(menuParam5);
            };
        kCallBack[5] = (param) =>
            {
                if (menuCallBack6 != null)
                    menuCallBack6.Call(menuParam6);
            };
        kCallBack[6] = (param) =>
            {
                if (menuCallBack7 != null)
                    menuCallBack7.Call(menuParam7);
            };
        kCallBack[7] = (param) =>
            {
                if (menuCallBack8 != null)
                    menuCallBack8.Call(menuParam8);
            };
        kCallBack[8] = (param) =>
            {
                if (menuCallBack9 != null)
                    menuCallBack9.Call(menuParam9);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Ten-row Lua form, packed by position; rows beyond the fifth are reached by scrolling.
    /// </summary>
    public void ShowMenuWithTenButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, string menuText4, string menuText5, string menuText6, string menuText7, string menuText8, string menuText9, string menuText10, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, LuaInterface.LuaFunction menuCallBack4 = null, LuaInterface.LuaFunction menuCallBack5 = null, LuaInterface.LuaFunction menuCallBack6 = null, LuaInterface.LuaFunction menuCallBack7 = null, LuaInterface.LuaFunction menuCallBack8 = null, LuaInterface.LuaFunction menuCallBack9 = null, LuaInterface.LuaFunction menuCallBack10 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null, object menuParam4 = null, object menuParam5 = null, object menuParam6 = null, object menuParam7 = null, object menuParam8 = null, object menuParam9 = null, object menuParam10 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[10];
        object[] objParam = new object[10];
        string[] strTextArr = new string[10];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        objParam[3] = menuParam4;
        objParam[4] = menuParam5;
        objParam[5] = menuParam6;
        objParam[6] = menuParam7;
        objParam[7] = menuParam8;
        objParam[8] = menuParam9;
        objParam[9] = menuParam10;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        strTextArr[3] = menuText4;
        strTextArr[4] = menuText5;
        strTextArr[5] = menuText6;
        strTextArr[6] = menuText7;
        strTextArr[7] = menuText8;
        strTextArr[8] = menuText9;
        strTextArr[9] = menuText10;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        kCallBack[3] = (param) =>
            {
                if (menuCallBack4 != null)
                    menuCallBack4.Call(menuParam4);
            };
        kCallBack[4] = (param) =>
            {
                if (menuCallBack5 != null)
                    menuCallBack5.Call(menuParam5);
            };
        kCallBack[5] = (param) =>
            {
                if (menuCallBack6 != null)
                    menuCallBack6.Call(menuParam6);
            };
        kCallBack[6] = (param) =>
            {
                if (menuCallBack7 != null)
                    menuCallBack7.Call(menuParam7);
            };
        kCallBack[7] = (param) =>
            {
                if (menuCallBack8 != null)
                    menuCallBack8.Call(menuParam8);
            };
        kCallBack[8] = (param) =>
            {
                if (menuCallBack9 != null)
                    menuCallBack9.Call(menuParam9);
            };
        kCallBack[9] = (param) =>
            {
                if (menuCallBack10 != null)
                    menuCallBack10.Call(menuParam10);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Twelve-row Lua form. Its arrays are sized with NUM, the most rows the panel holds, and
    /// filled by position exactly as in the smaller forms.
    /// </summary>
    public void ShowMenuWithTwelveButtonForLua(Vector3 menuPos, string menuText1, string menuText2, string menuText3, string menuText4, string menuText5, string menuText6, string menuText7, string menuText8, string menuText9, string menuText10, string menuText11, string menuText12, LuaInterface.LuaFunction menuCallBack1 = null, LuaInterface.LuaFunction menuCallBack2 = null, LuaInterface.LuaFunction menuCallBack3 = null, LuaInterface.LuaFunction menuCallBack4 = null, LuaInterface.LuaFunction menuCallBack5 = null, LuaInterface.LuaFunction menuCallBack6 = null, LuaInterface.LuaFunction menuCallBack7 = null, LuaInterface.LuaFunction menuCallBack8 = null, LuaInterface.LuaFunction menuCallBack9 = null, LuaInterface.LuaFunction menuCallBack10 = null, LuaInterface.LuaFunction menuCallBack11 = null, LuaInterface.LuaFunction menuCallBack12 = null, object menuParam1 = null, object menuParam2 = null, object menuParam3 = null, object menuParam4 = null, object menuParam5 = null, object menuParam6 = null, object menuParam7 = null, object menuParam8 = null, object menuParam9 = null, object menuParam10 = null, object menuParam11 = null, object menuParam12 = null)
    {
        MENU_CALLBACK[] kCallBack = new MENU_CALLBACK[NUM];
        object[] objParam = new object[NUM];
        string[] strTextArr = new string[NUM];
        objParam[0] = menuParam1;
        objParam[1] = menuParam2;
        objParam[2] = menuParam3;
        objParam[3] = menuParam4;
        objParam[4] = menuParam5;
        objParam[5] = menuParam6;
        objParam[6] = menuParam7;
        objParam[7] = menuParam8;
        objParam[8] = menuParam9;
        objParam[9] = menuParam10;
        objParam[10] = menuParam11;
        objParam[11] = menuParam12;
        strTextArr[0] = menuText1;
        strTextArr[1] = menuText2;
        strTextArr[2] = menuText3;
        strTextArr[3] = menuText4;
        strTextArr[4] = menuText5;
        strTextArr[5] = menuText6;
        strTextArr[6] = menuText7;
        strTextArr[7] = menuText8;
        strTextArr[8] = menuText9;
        strTextArr[9] = menuText10;
        strTextArr[10] = menuText11;
        strTextArr[11] = menuText12;
        kCallBack[0] = (param) =>
            {
                if (menuCallBack1 != null)
                    menuCallBack1.Call(menuParam1);
            };
        kCallBack[1] = (param) =>
            {
                if (menuCallBack2 != null)
                    menuCallBack2.Call(menuParam2);
            };
        kCallBack[2] = (param) =>
            {
                if (menuCallBack3 != null)
                    menuCallBack3.Call(menuParam3);
            };
        kCallBack[3] = (param) =>
            {
                if (menuCallBack4 != null)
                    menuCallBack4.Call(menuParam4);
            };
        kCallBack[4] = (param) =>
            {
                if (menuCallBack5 != null)
                    menuCallBack5.Call(menuParam5);
            };
        kCallBack[5] = (param) =>
            {
                if (menuCallBack6 != null)
                    menuCallBack6.Call(menuParam6);
            };
        kCallBack[6] = (param) =>
            {
                if (menuCallBack7 != null)
                    menuCallBack7.Call(menuParam7);
            };
        kCallBack[7] = (param) =>
            {
                if (menuCallBack8 != null)
                    menuCallBack8.Call(menuParam8);
            };
        kCallBack[8] = (param) =>
            {
                if (menuCallBack9 != null)
                    menuCallBack9.Call(menuParam9);
            };
        kCallBack[9] = (param) =>
            {
                if (menuCallBack10 != null)
                    menuCallBack10.Call(menuParam10);
            };
        kCallBack[10] = (param) =>
            {
                if (menuCallBack11 != null)
                    menuCallBack11.Call(menuParam11);
            };
        kCallBack[11] = (param) =>
            {
                if (menuCallBack12 != null)
                    menuCallBack12.Call(menuParam12);
            };
        ShowMenuWithButton(menuPos, strTextArr, kCallBack, objParam);
    }

    /// <summary>
    /// Opens the panel at menuPos, sized for num rows. If the panel is open, or still playing its
    /// close animation, the call starts the close animation instead, so repeated calls toggle the
    /// menu.
    /// </summary>
    private void OpenView(int num, Vector3 menuPos)
    {
        if (!m_bIsOpen)
        {
            
            // Rows are activated by sibling index, while labels were bound by child name. The grid
            // children must therefore be ordered "0", "1", and so on for the shown rows to carry
            // the written labels.
            for (int i = 0; i < num; i++)
            {
                m_kMenuWithButton.grid.transform.GetChild(i).gameObject.SetActiveExt(true);
            }
            m_kMenuWithButton.menuPanel.localPosition = menuPos;
            // More than three rows turns scrolling on and caps the sized height at five rows.
            // Worked example: num 8 becomes 5, so with a base tab height of 40 the tab area is (40
            // + 1) * 5 = 205. The cap applies after the activation loop, so all eight rows are
            // still active and rows 6 to 8 are reached by scrolling.
            if (num > 3)
            {
                m_kMenuWithButton.scrollView.vertical = true;
                if (num > 5)
                    num = 5;
                // The background is num background heights less 25, while the tab and list heights
                // add 1 per row; 176 and 151 are fixed x sizeDelta values.
                m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(176, num * m_fBgHeight - 25);
                m_kMenuWithButton.tabMenu.sizeDelta = new Vector2(151, (m_fTabMenuBaseHeight + 1) * num);
                m_kMenuWithButton.itemList.sizeDelta = new Vector2(151, (m_fListBaseHeight + 1) * num);
            }
            else if (num >= 2)
            {
                // Two or three rows fit without scrolling. Each row adds 2 to its base height; for
                // example, three rows with a base of 40 give (40 + 2) * 3 = 126, and the
                // background is exactly num background heights.
                m_kMenuWithButton.scrollView.vertical = false;
                m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(176, num * m_fBgHeight);
                m_kMenuWithButton.tabMenu.sizeDelta = new Vector2(151, (m_fTabMenuBaseHeight + 2) * num);
                m_kMenuWithButton.itemList.sizeDelta = new Vector2(151, (m_fListBaseHeight + 2) * num);
            }
            else
            {
                // One row falls back to the authored base sizes with scrolling off, and so do zero
                // or negative counts. With zero rows the panel still opens but shows no rows.
                m_kMenuWithButton.scrollView.vertical = false;
                m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(176, m_fBgHeight);
                m_kMenuWithButton.tabMenu.sizeDelta = new Vector2(151, m_fTabMenuBaseHeight);
                m_kMenuWithButton.itemList.sizeDelta = new Vector2(151, m_fListBaseHeight);
            }
            // Starts the grow animation, which also sets the open flag.
            PopMenuAnimate(m_kMenuWithButton.menuPanel);

        }
        else
        {
            // Already open: this call only closes the panel, and the rows just written by the
            // caller are not shown.
            AlertTweenOut();
        }
    }

    /// <summary>
    /// Handler for row slot 0. onValueChanged also fires with false when OnTweenOutComplete turns
    /// the toggle off, and such calls are ignored here.
    /// </summary>
    private void OnMenu1CallBack(bool param)
    {
        if (param)
        {
            // The callback runs before its slot is cleared, so each stored callback fires at most
            // once per Show. If the callback throws, the slot is not cleared and the close
            // animation does not start.
            if (m_kMenuWithButton.menuCallback[0] != null)
            {
                m_kMenuWithButton.menuCallback[0](m_kMenuWithButton.menuParam[0]);
                m_kMenuWithButton.menuCallback[0] = null;
            }
            // Closing runs whether or not a callback was stored, so a row with no callback acts as
            // a plain dismiss.
            AlertTweenOut();
        }
    }

    /// <summary>
    /// Same steps as OnMenu1CallBack for slot 1. Each of the twelve handlers differs only in the
    /// slot index it reads and clears.
    /// </summary>
    private void OnMenu2CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[1] != null)
            {
                m_kMenuWithButton.menuCallback[1](m_kMenuWithButton.menuParam[1]);
                m_kMenuWithButton.menuCallback[1] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 2, same run-once-then-close steps.
    /// </summary>
    private void OnMenu3CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[2] != null)
            {
                m_kMenuWithButton.menuCallback[2](m_kMenuWithButton.menuParam[2]);
                m_kMenuWithButton.menuCallback[2] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 3, same run-once-then-close steps.
    /// </summary>
    private void OnMenu4CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[3] != null)
            {
                m_kMenuWithButton.menuCallback[3](m_kMenuWithButton.menuParam[3]);
                m_kMenuWithButton.menuCallback[3] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 4, same run-once-then-close steps.
    /// </summary>
    private void OnMenu5CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[4] != null)
            {
                m_kMenuWithButton.menuCallback[4](m_kMenuWithButton.menuParam[4]);
                m_kMenuWithButton.menuCallback[4] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 5; this row is reachable only by scrolling when more than five rows are
    /// shown.
    /// </summary>
    private void OnMenu6CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[5] != null)
            {
                m_kMenuWithButton.menuCallback[5](m_kMenuWithButton.menuParam[5]);
                m_kMenuWithButton.menuCallback[5] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 6, same run-once-then-close steps.
    /// </summary>
    private void OnMenu7CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[6] != null)
            {
                m_kMenuWithButton.menuCallback[6](m_kMenuWithButton.menuParam[6]);
                m_kMenuWithButton.menuCallback[6] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 7, same run-once-then-close steps.
    /// </summary>
    private void OnMenu8CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[7] != null)
            {
                m_kMenuWithButton.menuCallback[7](m_kMenuWithButton.menuParam[7]);
                m_kMenuWithButton.menuCallback[7] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 8, same run-once-then-close steps.
    /// </summary>
    private void OnMenu9CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[8] != null)
            {
                m_kMenuWithButton.menuCallback[8](m_kMenuWithButton.menuParam[8]);
                m_kMenuWithButton.menuCallback[8] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 9, same run-once-then-close steps.
    /// </summary>
    private void OnMenu10CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[9] != null)
            {
                m_kMenuWithButton.menuCallback[9](m_kMenuWithButton.menuParam[9]);
                m_kMenuWithButton.menuCallback[9] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 10, same run-once-then-close steps.
    /// </summary>
    private void OnMenu11CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[10] != null)
            {
                m_kMenuWithButton.menuCallback[10](m_kMenuWithButton.menuParam[10]);
                m_kMenuWithButton.menuCallback[10] = null;
            }
            AlertTweenOut();
        }
    }
    /// <summary>
    /// Handler for slot 11, the last of the NUM slots.
    /// </summary>
    private void OnMenu12CallBack(bool param)
    {
        if (param)
        {
            if (m_kMenuWithButton.menuCallback[11] != null)
            {
                m_kMenuWithButton.menuCallback[11](m_kMenuWithButton.menuParam[11]);
                m_kMenuWithButton.menuCallback[11] = null;
            }
            AlertTweenOut();
        }
    }

    /// <summary>
    /// Shows the panel and tweens its Y scale to 1 over 0.2 seconds with linear easing.
    /// SetUpdate(true) makes the tween independent of Time.timeScale, so it still plays while the
    /// game is paused. The open flag is set at once, not when the tween ends.
    /// </summary>
    private void PopMenuAnimate(RectTransform targetTrans)
    {
        m_kMenuWithButton.menuPanel.gameObject.SetActiveExt(true);
        Tweener tweenVar = targetTrans.DOScaleY(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        m_bIsOpen = true;
    }

    private void AlertTweenOut()
    {
        // Collapses the Y scale to 0 over 0.2 seconds, also independent of Time.timeScale. The
        // panel stays active and m_bIsOpen stays true until OnComplete runs OnTweenOutComplete, so
        // a Show call during this time only starts another close.
        Tween tweenVar = m_kMenuWithButton.menuPanel.DOScaleY(0f, 0.2f).SetUpdate(true).OnComplete(OnTweenOutComplete);
    }

    /// <summary>
    /// Final reset after closing, shared by the close animation and ClosePanel.
    /// </summary>
    private void OnTweenOutComplete()
    {
        m_kMenuWithButton.menuPanel.gameObject.SetActiveExt(false);
        // Hides every grid child, not only the rows that were shown.
        for (int i = 0; i < m_kMenuWithButton.grid.transform.childCount; i++)
        {
            m_kMenuWithButton.grid.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        // Turning the toggles off lets the same row be selected again next time, since a toggle
        // reports true only when it changes from off to on. The false notifications this raises
        // are ignored by the row handlers.
        for (int i = 0; i < NUM; i++)
        {
            m_kMenuWithButton.toggleMenu[i].isOn = false;
        }
        // Callbacks and parameters of rows that were not selected stay in their slots; the next
        // Show overwrites only the slots it uses.
        m_bIsOpen = false;
    }

    /// <summary>
    /// Closes at once without animation. Setting the Y scale to 0 first leaves the same collapsed
    /// state a finished close animation leaves, so the next open animation grows from zero height.
    /// </summary>
    public void ClosePanel()
    {
        m_kMenuWithButton.menuPanel.localScale = new Vector3(1, 0, 1);
        OnTweenOutComplete();
        m_bIsOpen = false;
    }
}
