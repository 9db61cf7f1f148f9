/*
 * Drives one shared pop-up context menu. InitPanel must run first: it caches the canvas camera and
 * up to eight button slots, whose callbacks, parameters and labels live in parallel arrays. Each
 * Show method fills the first n slots, shows exactly those n grid children, sizes the background,
 * places the panel near the mouse and scales it in with a mask behind it. A click on a slot runs
 * its stored callback, if any, clears it and scales the panel out; a click on the mask only scales
 * it out. Lua wrappers turn Lua functions into MENU_CALLBACK closures, and a separate timestamp
 * map tracks per-button cooldowns that decide when a button's gray and interactable state may
 * change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UGUIExtend;
using UnityEngine.EventSystems;
using DG.Tweening;
using Engine;
/// <summary>
/// Used through GetInstance. All slot state sits in m_kMenuWithButton and is overwritten by
/// whichever Show call ran last, so only one menu can be on screen at a time.
/// </summary>
public class MenuManager
{
    /// <summary>
    /// Set by the first constructor that runs; later constructions leave it unchanged.
    /// </summary>
    static MenuManager m_kInstance;
    /// <summary>
    /// 菜单面板
    /// </summary>
    MenuComponent.MenuWithButton m_kMenuWithButton;
    /// <summary>
    /// Root panel passed to InitPanel. Every Show call activates it, while closing only scales the
    /// inner panel to zero and turns off the mask.
    /// </summary>
    GameObject m_kMenuPanel;
    /// <summary>
    /// Grid object whose children, named by slot index, are the button slots; Show methods toggle
    /// their active state by child position.
    /// </summary>
    GameObject commondMenu;//主菜单父物体
    /// <summary>
    /// Size of every slot array; a Show call must not pass more callbacks, parameters or labels
    /// than this.
    /// </summary>
    int menuSum = 8;

    /// <summary>
    /// Canvas camera whose pixel size converts the mouse position into design-space coordinates.
    /// </summary>
    Camera m_camCamera;

    /// <summary>
    /// Button whose cooldown was last saved; SetBtnColorState looks it up, and SaveMenuTime sets it
    /// to -1 once that cooldown has run out.
    /// </summary>
    int m_iButtonId; // 按钮ID
    /// <summary>
    /// Maps a button id to the timestamp at which its cooldown ends, in the units returned by
    /// UtilsExtends.GetTimeStamp.
    /// </summary>
    Dictionary<int, long> m_playerMenuStateMap = new Dictionary<int, long>(); // 队伍菜单状态

    /// <summary>
    /// Cooldown length from the last SaveMenuTime call, narrowed to int. SetBtnColorState passes it
    /// back, but it does not change the end time of an id already in the map.
    /// </summary>
    int m_iTimeCount = 0; // 时间计数器

    #region 构造-初始化菜单
    /// <summary>
    /// Does not replace an existing instance, so GetInstance keeps returning the first one created.
    /// </summary>
    public MenuManager()
    {
        if (m_kInstance == null)
        {
            m_kInstance = this;
        }
    }

    /// <summary>
    /// Creates the instance lazily; the constructor stores itself in m_kInstance, which is why the
    /// new object is not assigned here.
    /// </summary>
    public static MenuManager GetInstance()
    {
        if (m_kInstance == null)
        {
            new MenuManager();
        }
        return m_kInstance;
    }

    /// <summary>
    /// 初始化面板
    /// </summary>
    /// <param name="menuPanel"></param>
    public void InitPanel(GameObject menuPanel)
    {
        // The camera is looked up as the UICanvasCamera child of menuPanel's parent, so menuPanel
        // must have a parent holding that child.
        m_camCamera = menuPanel.transform.parent.FindChild("UICanvasCamera").gameObject.GetComponent<Camera>();

        // The slot arrays are rebuilt from here on, so calling InitPanel again drops any stored
        // callbacks and parameters.
        m_kMenuWithButton = new MenuComponent.MenuWithButton();

        m_kMenuPanel = menuPanel;
        GameObject.DontDestroyOnLoad(m_kMenuPanel);

        m_kMenuWithButton.btnGo = new GameObject[menuSum];
        m_kMenuWithButton.menu = new Button[menuSum];
        m_kMenuWithButton.menuText = new Text[menuSum];

        m_kMenuWithButton.menuParam = new object[menuSum];
        m_kMenuWithButton.menuCallback = new MENU_CALLBACK[menuSum];
        // Slot i is found at the grid child named by the number i, and OnMenuCallBack later parses
        // that name back into the array index, so child names and array order must agree.
        for (int i = 0; i < menuSum; i++)
        {
            m_kMenuWithButton.btnGo[i] = menuPanel.transform.FindChild("panel/commondMenu/Grid/" + i).gameObject;
            m_kMenuWithButton.menu[i] = menuPanel.transform.FindChild("panel/commondMenu/Grid/" + i).GetComponent<Button>();
            m_kMenuWithButton.menuText[i] = menuPanel.transform.FindChild("panel/commondMenu/Grid/" + i + "/Text").GetComponent<Text>();
        }
        m_kMenuWithButton.menuPanel = menuPanel.transform.FindChild("panel").GetComponent<RectTransform>();
        m_kMenuWithButton.mask = menuPanel.transform.FindChild("Mask").gameObject;
        m_kMenuWithButton.bgTrans = menuPanel.transform.FindChild("panel/BG").GetComponent<RectTransform>();

        m_kMenuWithButton.headImage = menuPanel.transform.FindChild("panel/head").GetComponent<Image>();
        m_kMenuWithButton.txtName = menuPanel.transform.FindChild("panel/name").GetComponent<Text>();
        m_kMenuWithButton.txtLevel = menuPanel.transform.FindChild("panel/lv").GetComponent<Text>();
        commondMenu = menuPanel.transform.FindChild("panel/commondMenu/Grid").gameObject;
        // Starts with every slot hidden and hooks each slot's click to OnMenuCallBack. It indexes
        // menu[i] by child position, so the grid must hold at most menuSum children.
        for (int i = 0; i < commondMenu.transform.childCount; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(false);
            UGUIEventHandlerBase.AddListener(m_kMenuWithButton.menu[i].gameObject, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnMenuCallBack);
        }
        // Clicking the mask closes the menu without running any slot callback and leaves the
        // stored callbacks in place.
        m_kMenuWithButton.mask.GetComponent<Button>().onClick.AddListener(AlertTweenOut);
        
    }

   

    /// <summary>
    /// 设置菜单面板位置
    /// </summary>
    /// <param name="height"></param>
    private void SetMenuPanelPos(int height)
    {
        // The mouse pixel position is shifted so the screen centre is the origin, then scaled to
        // the design resolution; a mouse at the exact centre gives (0, 0).
        float fOriginX = m_camCamera.pixelWidth / 2f;
        float fOriginY = m_camCamera.pixelHeight / 2f;
        float tempX = (Input.mousePosition.x - fOriginX) / m_camCamera.pixelWidth * GameTools.DEFAULT_SCREEN_WIDTH;
        float tempY = (Input.mousePosition.y - fOriginY) / m_camCamera.pixelHeight * GameTools.DEFAULT_SCREEN_HEIGHT;

        float fPosX = tempX;
        // Half the background height is subtracted before clamping. With the mouse at the centre,
        // height 340 gives y = -170, which is kept, while height 530 gives -265, which is clamped
        // to -200.
        float fPosY = tempY - height / 2f;

        if (fPosX > 520) fPosX = 520;
        else if (fPosX < -520) fPosX = -520;

        if (fPosY > 200) fPosY = 200;
        else if (fPosY <= -200) fPosY = -200;

        m_kMenuWithButton.menuPanel.localPosition = new Vector3(fPosX, fPosY, 0);
    }
    #endregion

    #region 公共接口 lua调用 设置菜单和组队菜单大小等安排

    /// <summary>
    /// 设置组队菜单面板位置--不能超出屏幕
    /// </summary>
    /// <param name="fixHeight"></param>
    public Vector3 SetTeamMenuPanelPos(int fixHeight)
    {
        // Uses the same mapping as SetMenuPanelPos, but returns the result for the caller to apply
        // instead of moving the main panel.
        float fOriginX = m_camCamera.pixelWidth / 2f;
        float fOriginY = m_camCamera.pixelHeight / 2f;
        float tempX = (Input.mousePosition.x - fOriginX) / m_camCamera.pixelWidth * GameTools.DEFAULT_SCREEN_WIDTH;
        float tempY = (Input.mousePosition.y - fOriginY) / m_camCamera.pixelHeight * GameTools.DEFAULT_SCREEN_HEIGHT;

        float fPosX = tempX;
        float fPosY = tempY - fixHeight / 2f;

        // Bounds are tighter than for the main menu: x stops at 450 on the right and y at -30 at
        // the bottom. With the mouse at the centre and fixHeight 100, y = -50 becomes -30.
        if (fPosX > 450) fPosX = 450;
        else if (fPosX < -520) fPosX = -520;

        if (fPosY > 200) fPosY = 200;
        else if (fPosY <= -30) fPosY = -30;

        return new Vector3(fPosX, fPosY, 0);
    }

    /// <summary>
    /// Signature stored for every slot; OnMenuCallBack passes the slot's stored parameter as the
    /// argument.
    /// </summary>
    public delegate void MENU_CALLBACK(object param = null);
    /// <summary>
    /// Adapts three Lua tables into the list form ShowMenuWithButton takes. The number of callbacks
    /// comes from callback.Count, while the number of visible buttons comes from the non-null
    /// labels.
    /// </summary>
    public void ShowMenuForLua(int headId, int lv, string name,
        LuaInterface.LuaTable callback, LuaInterface.LuaTable menuParam,
        LuaInterface.LuaTable menuText)
    {
        MENU_CALLBACK[] tempCallBack = new MENU_CALLBACK[callback.Count];

        //menuParam 为传进lua功能的参数--可为空
        int index = 0;
        // Callbacks are numbered in the order the table's values are enumerated, so slot k gets
        // the k-th value. Each value must be a LuaFunction, since the as cast gives null
        // otherwise.
        foreach (var val in callback.Values)
        {
            // A per-iteration copy is captured because the closure runs later, after index has
            // moved on; capturing index itself would give every slot its final value.
            int tempIndex = index;
            var tempFunc = val as LuaInterface.LuaFunction;
            tempCallBack[tempIndex] = delegate(object param)
            {
                // The closure ignores its argument and reads the Lua table by slot number. If that
                // entry is null it writes the slot's button object into the table, so the Lua
                // function receives the button and later calls reuse it.
                if (menuParam[tempIndex] == null) menuParam[tempIndex] = m_kMenuWithButton.btnGo[tempIndex];
                tempFunc.Call(menuParam[tempIndex]);
            };
            index++;
        }


        // Null parameters and labels are dropped rather than kept as gaps, so an entry after a
        // null moves to a lower slot than its matching callback.
        List<object> tempParam = new List<object>();
        List<string> tempText = new List<string>();
        foreach (var menuObj in menuParam.Values)
        {
            var obj = menuObj;
            if (obj != null)
                tempParam.Add(obj);
        }

        foreach (var btnText in menuText.Values)
        {
            var text = btnText;
            if (text != null)
                tempText.Add(text as string);
        }

        ShowMenuWithButton(headId, lv, name, tempCallBack, tempParam, tempText);
    }

    /// <summary>
    /// 显示菜单（主菜单）
    /// </summary>
    /// <param name="callback">回调</param>
    /// <param name="menuParam"></param>
    /// <param name="menuText"></param>
    public void ShowMenuWithButton(int headId, int lv, string name, MENU_CALLBACK[] callback, List<object> menuParam, List<string> menuText)
    {

        // Only the first callback.Length and menuParam.Count slots are overwritten. Slots past
        // them keep whatever an earlier Show call stored, but they stay hidden unless they fall
        // within menuText.Count.
        for (int i = 0; i < callback.Length; i++)
        {
            m_kMenuWithButton.menuCallback[i] = callback[i];
        }
        for (int i = 0; i < menuParam.Count; i++)
        {
            m_kMenuWithButton.menuParam[i] = menuParam[i];
        }
        for (int i = 0; i < menuText.Count; i++)
        {
            m_kMenuWithButton.menuText[i].text = menuText[i];
        }
        // All slots are hidden first so that a shorter menu does not leave buttons from a longer
        // previous one visible; exactly menuText.Count slots are then shown.
        for (int i = 0; i < menuSum; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        for (int i = 0; i < menuText.Count; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(true);
        }
        m_kMenuWithButton.txtLevel.text = "Lv." + lv.ToString();
        m_kMenuWithButton.txtName.text = name;
        // The head sprite is looked up by "head" followed by headId, so headId 3 gives head3.
        SpriteManager.GetInstance().SetImage(m_kMenuWithButton.headImage, "head" + headId);

        // Background height starts at 200 for one button and grows by 70 for each extra one: 1
        // button gives 200, 3 give 340 and 6 give 550. An empty label list gives 130.
        int height = 200 + (menuText.Count - 1) * 70;
        m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(313, height);
        // Positioning uses the same height, so the panel is centred vertically on the mouse before
        // clamping.
        SetMenuPanelPos(height);

        // The root panel is activated before MenuAnimate so that the scale tween runs on a visible
        // object.
        m_kMenuPanel.SetActiveExt(true);
        MenuAnimate(m_kMenuWithButton.menuPanel);
    }

    /// <summary>
    /// 菜单1个按钮
    /// </summary>
    /// <param name="menuCallBack"></param>
    /// <param name="menuParam"></param>
    public void ShowMenuWithOneButton(int headId, int lv, string name, MENU_CALLBACK menuCallBack = null,
        object menuParam = null, string menuText = "")
    {
        // Fixed one-slot form. It fills slot 0 only; the other slots keep their data but are
        // hidden by the loop below.
        m_kMenuWithButton.menuText[0].text = menuText;
        m_kMenuWithButton.menuCallback[0] = menuCallBack;
        m_kMenuWithButton.menuParam[0] = menuParam;

        m_kMenuWithButton.txtLevel.text = "Lv." + lv.ToString();
        m_kMenuWithButton.txtName.text = name;
        SpriteManager.GetInstance().SetImage(m_kMenuWithButton.headImage, "head" + headId);

        for (int i = 0; i < menuSum; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        for (int i = 0; i < 1; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(true);
        }
        // The fixed-count forms use their own background heights of 200, 270, 340, 410, 470 and
        // 530 for one to six buttons. These agree with ShowMenuWithButton's formula only up to
        // four.
        m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(313, 200);
        SetMenuPanelPos(200);
        m_kMenuPanel.SetActiveExt(true);
        MenuAnimate(m_kMenuWithButton.menuPanel);
    }

    /// <summary>
    /// 显示菜单（2个按钮）
    /// </summary>
    /// <param name="menu1CallBack"></param>
    /// <param name="menu2CallBack"></param>
    /// <param name="menu1Param"></param>
    /// <param name="menu2Param"></param>
    public void ShowMenuWithTwoButton(int headId, int lv, string name, MENU_CALLBACK menu1CallBack = null, MENU_CALLBACK menu2CallBack = null,
        object menu1Param = null, object menu2Param = null, string menu1Text = "", string menu2Text = "")
    {
        // Follows the same steps as the one-slot form, filling slots 0 and 1 and sizing the
        // background to 270.
        m_kMenuWithButton.menuText[0].text = menu1Text;
        m_kMenuWithButton.menuText[1].text = menu2Text;
        m_kMenuWithButton.menuCallback[0] = menu1CallBack;
        m_kMenuWithButton.menuCallback[1] = menu2CallBack;
        m_kMenuWithButton.menuParam[0] = menu1Param;
        m_kMenuWithButton.menuParam[1] = menu2Param;

        m_kMenuWithButton.txtLevel.text = "Lv." + lv.ToString();
        m_kMenuWithButton.txtName.text = name;
        SpriteManager.GetInstance().SetImage(m_kMenuWithButton.headImage, "head" + headId);

        for (int i = 0; i < menuSum; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        for (int i = 0; i < 2; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(true);
        }
        m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(313, 270);
        SetMenuPanelPos(270);
        m_kMenuPanel.SetActiveExt(true);
        MenuAnimate(m_kMenuWithButton.menuPanel);
    }

    /// <summary>
    /// 显示菜单（3个按钮）
    /// </summary>
    /// <param name="menu1CallBack"></param>
    /// <param name="menu2CallBack"></param>
    /// <param name="menu3CallBack"></param>
    /// <param name="menu1Param"></param>
    /// <param name="menu2Param"></param>
    /// <param name="menu3Param"></param>
    public void ShowMenuWithThreeButton(int headId, int lv, string name, MENU_CALLBACK menu1CallBack = null, MENU_CALLBACK menu2CallBack = null, MENU_CALLBACK menu3CallBack = null,
        object menu1Param = null, object menu2Param = null, object menu3Param = null, string menu1Text = "", string menu2Text = "", string menu3Text = "")
    {
        // Fills slots 0 to 2 the same way, with a background height of 340.
        m_kMenuWithButton.menuText[0].text = menu1Text;
        m_kMenuWithButton.menuText[1].text = menu2Text;
        m_kMenuWithButton.menuText[2].text = menu3Text;
        m_kMenuWithButton.menuCallback[0] = menu1CallBack;
        m_kMenuWithButton.menuCallback[1] = menu2CallBack;
        m_kMenuWithButton.menuCallback[2] = menu3CallBack;
        m_kMenuWithButton.menuParam[0] = menu1Param;
        m_kMenuWithButton.menuParam[1] = menu2Param;
        m_kMenuWithButton.menuParam[2] = menu3Param;

        m_kMenuWithButton.txtLevel.text = "Lv." + lv.ToString();
        m_kMenuWithButton.txtName.text = name;
        SpriteManager.GetInstance().SetImage(m_kMenuWithButton.headImage, "head" + headId);

        for (int i = 0; i < menuSum; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        for (int i = 0; i < 3; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(true);
        }
        m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(313, 340);
        SetMenuPanelPos(340);
        m_kMenuPanel.SetActiveExt(true);
        MenuAnimate(m_kMenuWithButton.menuPanel);
    }

    /// <summary>
    /// 显示菜单（4个按钮）
    /// </summary>
    /// <param name="menu1CallBack"></param>
    /// <param name="menu2CallBack"></param>
    /// <param name="menu3CallBack"></param>
    /// <param name="menu4CallBack"></param>
    /// <param name="menu1Param"></param>
    /// <param name="menu2Param"></param>
    /// <param name="menu3Param"></param>
    /// <param name="menu4Param"></param>
    public void ShowMenuWithFourButton(int headId, int lv, string name, MENU_CALLBACK menu1CallBack = null, MENU_CALLBACK menu2CallBack = null, MENU_CALLBACK menu3CallBack = null, MENU_CALLBACK menu4CallBack = null,
        object menu1Param = null, object menu2Param = null, object menu3Param = null, object menu4Param = null, string menu1Text = "", string menu2Text = "", string menu3Text = "", string menu4Text = "")
    {
        // Fills slots 0 to 3, with a background height of 410.
        m_kMenuWithButton.menuText[0].text = menu1Text;
        m_kMenuWithButton.menuText[1].text = menu2Text;
        m_kMenuWithButton.menuText[2].text = menu3Text;
        m_kMenuWithButton.menuText[3].text = menu4Text;
        m_kMenuWithButton.menuCallback[0] = menu1CallBack;
        m_kMenuWithButton.menuCallback[1] = menu2CallBack;
        m_kMenuWithButton.menuCallback[2] = menu3CallBack;
        m_kMenuWithButton.menuCallback[3] = menu4CallBack;
        m_kMenuWithButton.menuParam[0] = menu1Param;
        m_kMenuWithButton.menuParam[1] = menu2Param;
        m_kMenuWithButton.menuParam[2] = menu3Param;
        m_kMenuWithButton.menuParam[3] = menu4Param;

        m_kMenuWithButton.txtLevel.text = "Lv." + lv.ToString();
        m_kMenuWithButton.txtName.text = name;
        SpriteManager.GetInstance().SetImage(m_kMenuWithButton.headImage, "head" + headId);

        for (int i = 0; i < menuSum; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        for (int i = 0; i < 4; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(true);
        }
        m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(313, 410);
        SetMenuPanelPos(410);
        m_kMenuPanel.SetActiveExt(true);
        MenuAnimate(m_kMenuWithButton.menuPanel);
    }

    /// <summary>
    /// 显示菜单（5个按钮）
    /// </summary>
    /// <param name="menu1CallBack"></param>
    /// <param name="menu2CallBack"></param>
    /// <param name="menu3CallBack"></param>
    /// <param name="menu4CallBack"></param>
    /// <param name="menu5CallBack"></param>
    /// <param name="menu1Param"></param>
    /// <param name="menu2Param"></param>
    /// <param name="menu3Param"></param>
    /// <param name="menu4Param"></param>
    /// <param name="menu5Param"></param>
    public void ShowMenuWithFiveButton(int headId, int lv, string name, MENU_CALLBACK menu1CallBack = null, MENU_CALLBACK menu2CallBack = null, MENU_CALLBACK menu3CallBack = null, MENU_CALLBACK menu4CallBack = null, MENU_CALLBACK menu5CallBack = null,
        object menu1Param = null, object menu2Param = null, object menu3Param = null, object menu4Param = null, object menu5Param = null, string menu1Text = "", string menu2Text = "", string menu3Text = "", string menu4Text = "", string menu5Text = "")
    {
        // Fills slots 0 to 4 with a background height of 470, against 480 from
        // ShowMenuWithButton's formula for five labels.
        m_kMenuWithButton.menuText[0].text = menu1Text;
        m_kMenuWithButton.menuText[1].text = menu2Text;
        m_kMenuWithButton.menuText[2].text = menu3Text;
        m_kMenuWithButton.menuText[3].text = menu4Text;
        m_kMenuWithButton.menuText[4].text = menu5Text;
        m_kMenuWithButton.menuCallback[0] = menu1CallBack;
        m_kMenuWithButton.menuCallback[1] = menu2CallBack;
        m_kMenuWithButton.menuCallback[2] = menu3CallBack;
        m_kMenuWithButton.menuCallback[3] = menu4CallBack;
        m_kMenuWithButton.menuCallback[4] = menu5CallBack;
        m_kMenuWithButton.menuParam[0] = menu1Param;
        m_kMenuWithButton.menuParam[1] = menu2Param;
        m_kMenuWithButton.menuParam[2] = menu3Param;
        m_kMenuWithButton.menuParam[3] = menu4Param;
        m_kMenuWithButton.menuParam[4] = menu5Param;

        m_kMenuWithButton.txtLevel.text = "Lv." + lv.ToString();
        m_kMenuWithButton.txtName.text = name;
        SpriteManager.GetInstance().SetImage(m_kMenuWithButton.headImage, "head" + headId);

        for (int i = 0; i < menuSum; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        for (int i = 0; i < 5; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(true);
        }
        m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(313, 470);
        SetMenuPanelPos(470);
        m_kMenuPanel.SetActiveExt(true);
        MenuAnimate(m_kMenuWithButton.menuPanel);
    }

    /// <summary>
    /// 显示菜单（6个按钮）
    /// </summary>
    /// <param name="menu1CallBack"></param>
    /// <param name="menu2CallBack"></param>
    /// <param name="menu3CallBack"></param>
    /// <param name="menu4CallBack"></param>
    /// <param name="menu5CallBack"></param>
    /// <param name="menu6CallBack"></param>
    /// <param name="menu1Param"></param>
    /// <param name="menu2Param"></param>
    /// <param name="menu3Param"></param>
    /// <param name="menu4Param"></param>
    /// <param name="menu5Param"></param>
    public void ShowMenuWithSixButton(int headId, int lv, string name, MENU_CALLBACK menu1CallBack = null, MENU_CALLBACK menu2CallBack = null,
        MENU_CALLBACK menu3CallBack = null, MENU_CALLBACK menu4CallBack = null, MENU_CALLBACK menu5CallBack = null, MENU_CALLBACK menu6CallBack = null,
        object menu1Param = null, object menu2Param = null, object menu3Param = null, object menu4Param = null, object menu5Param = null, object menu6Param = null,
        string menu1Text = "", string menu2Text = "", string menu3Text = "", string menu4Text = "", string menu5Text = "", string menu6Text = "")
    {
        // Fills slots 0 to 5 with a background height of 530, against 550 from the formula.
        m_kMenuWithButton.menuText[0].text = menu1Text;
        m_kMenuWithButton.menuText[1].text = menu2Text;
        m_kMenuWithButton.menuText[2].text = menu3Text;
        m_kMenuWithButton.menuText[3].text = menu4Text;
        m_kMenuWithButton.menuText[4].text = menu5Text;
        m_kMenuWithButton.menuText[5].text = menu6Text;
        m_kMenuWithButton.menuCallback[0] = menu1CallBack;
        m_kMenuWithButton.menuCallback[1] = menu2CallBack;
        m_kMenuWithButton.menuCallback[2] = menu3CallBack;
        m_kMenuWithButton.menuCallback[3] = menu4CallBack;
        m_kMenuWithButton.menuCallback[4] = menu5CallBack;
        m_kMenuWithButton.menuCallback[5] = menu6CallBack;
        m_kMenuWithButton.menuParam[0] = menu1Param;
        m_kMenuWithButton.menuParam[1] = menu2Param;
        m_kMenuWithButton.menuParam[2] = menu3Param;
        m_kMenuWithButton.menuParam[3] = menu4Param;
        m_kMenuWithButton.menuParam[4] = menu5Param;
        m_kMenuWithButton.menuParam[5] = menu6Param;

        m_kMenuWithButton.txtLevel.text = "Lv." + lv.ToString();
        m_kMenuWithButton.txtName.text = name;
        SpriteManager.GetInstance().SetImage(m_kMenuWithButton.headImage, "head" + headId);

        for (int i = 0; i < menuSum; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(false);
        }
        for (int i = 0; i < 6; i++)
        {
            commondMenu.transform.GetChild(i).gameObject.SetActiveExt(true);
        }
        m_kMenuWithButton.bgTrans.sizeDelta = new Vector2(313, 530);
        SetMenuPanelPos(530);
        m_kMenuPanel.SetActiveExt(true);
        MenuAnimate(m_kMenuWithButton.menuPanel);
    }
    #endregion
    #region 公共接口 LUA调用  展示菜单
    /// <summary>
    /// Wraps a Lua function into a MENU_CALLBACK. A null Lua function yields a closure that does
    /// nothing, so clicking the slot only closes the menu.
    /// </summary>
    public void ShowMenuWithOneButtonForLua(int headId, int lv, string name, LuaInterface.LuaFunction menuCallBack = null, object menuParam = null, string menuText = "")
    {
        MENU_CALLBACK tempCallBack = delegate(object param)
        {
            if (menuCallBack != null)
            {
                // When the captured parameter is null, the first click replaces it with button 0's
                // object, and that assignment persists in the closure. The value handed to
                // ShowMenuWithOneButton is still the original one.
                if (menuParam == null) menuParam = m_kMenuWithButton.btnGo[0];
                menuCallBack.Call(menuParam);
            }
        };
        ShowMenuWithOneButton(headId, lv, name, tempCallBack, menuParam, menuText);
    }

    /// <summary>
    /// Two-slot Lua form. Each closure checks its own Lua function and falls back to its own slot's
    /// button object (0 or 1) when its parameter is null.
    /// </summary>
    public void ShowMenuWithTwoButtonForLua(int headId, int lv, string name, LuaInterface.LuaFunction menu1CallBack = null, LuaInterface.LuaFunction menu2CallBack  = null,
        object menu1Param = null, object menu2Param = null, string menu1Text = "", string menu2Text = "")
    {
        MENU_CALLBACK tempCallBack1 = delegate(object param)
        {
            if (menu1CallBack != null)
            {
                if (menu1Param == null) menu1Param = m_kMenuWithButton.btnGo[0];
                menu1CallBack.Call(menu1Param);
            }
        };

        MENU_CALLBACK tempCallBack2 = delegate(object param)
        {
            if (menu2CallBack != null)
            {
                if (menu2Param == null) menu2Param = m_kMenuWithButton.btnGo[1];
                menu2CallBack.Call(menu2Param);
            }
        };
        ShowMenuWithTwoButton(headId, lv, name, tempCallBack1, tempCallBack2 , menu1Param, menu2Param, menu1Text, menu2Text);
    }

    /// <summary>
    /// Three-slot Lua form, built the same way for slots 0 to 2.
    /// </summary>
    public void ShowMenuWithThreeButtonForLua(int headId, int lv, string name, LuaInterface.LuaFunction menu1CallBack = null, LuaInterface.LuaFunction menu2CallBack = null, LuaInterface.LuaFunction menu3CallBack= null,
        object menu1Param = null, object menu2Param = null, object menu3Param = null,string menu1Text = "", string menu2Text = "", string menu3Text = "")
    {
        MENU_CALLBACK tempCallBack1 = delegate(object param)
        {
            if (menu1CallBack != null)
            {
                if (menu1Param == null) menu1Param = m_kMenuWithButton.btnGo[0];
                menu1CallBack.Call(menu1Param);
            }
        };

        MENU_CALLBACK tempCallBack2 = delegate(object param)
        {
            if (menu2CallBack != null)
            {
                if (menu2Param == null) menu2Param = m_kMenuWithButton.btnGo[1];
                menu2CallBack.Call(menu2Param);
            }
        };

        MENU_CALLBACK tempCallBack3 = delegate(object param)
        {
            if (menu3CallBack != null)
            {
                if (menu3Param == null) menu3Param = m_kMenuWithButton.btnGo[2];
                menu3CallBack.Call(menu3Param);
            }
        };
        ShowMenuWithThreeButton(headId, lv, name, tempCallBack1, tempCallBack2, tempCallBack3, menu1Param, menu2Param, menu3Param, menu1Text, menu2Text, menu3Text);
    }

    /// <summary>
    /// Four-slot Lua form for slots 0 to 3. Each closure ignores the argument OnMenuCallBack passes
    /// and uses its captured parameter instead.
    /// </summary>
    public void ShowMenuWithFourButtonForLua(int headId, int lv, string name, LuaInterface.LuaFunction menu1CallBack = null, LuaInterface.LuaFunction  menu2CallBack = null, 
        LuaInterface.LuaFunction menu3CallBack = null, LuaInterface.LuaFunction  menu4CallBack = null,
        object menu1Param = null, object menu2Param = null, object menu3Param = null, object menu4Param = null,string menu1Text = "", string menu2Text = "", 
        string menu3Text = "", string menu4Text = "")
    {
        MENU_CALLBACK tempCallBack1 = delegate(object param)
        {
            if (menu1CallBack != null)
            {
                if (menu1Param == null) menu1Param = m_kMenuWithButton.btnGo[0];
                menu1CallBack.Call(menu1Param);
            }
        };

        MENU_CALLBACK tempCallBack2 = delegate(object param)
        {
            if (menu2CallBack != null)
            {
                if (menu2Param == null) menu2Param = m_kMenuWithButton.btnGo[1];
                menu2CallBack.Call(menu2Param);
            }
        };

        MENU_CALLBACK tempCallBack3 = delegate(object param)
        {
            if (menu3CallBack != null)
            {
                if (menu3Param == null) menu3Param = m_kMenuWithButton.btnGo[2];
                menu3CallBack.Call(menu3Param);
            }
        };
        MENU_CALLBACK tempCallBack4 = delegate(object param)
        {
            if (menu4CallBack != null)
            {
                if (menu4Param == null) menu4Param = m_kMenuWithButton.btnGo[3];
                menu4CallBack.Call(menu4Param);
            }
        };
        ShowMenuWithFourButton(headId, lv, name, tempCallBack1, tempCallBack2, tempCallBack3, tempCallBack4,
            menu1Param, menu2Param, menu3Param, menu4Param, menu1Text, menu2Text, menu3Text, menu4Text);
    }

    /// <summary>
    /// Five-slot Lua form for slots 0 to 4, following the same pattern.
    /// </summary>
    public void ShowMenuWithFiveButtonForLua(int headId, int lv, string name, LuaInterface.LuaFunction menu1CallBack = null, LuaInterface.LuaFunction menu2CallBack = null, 
        LuaInterface.LuaFunction menu3CallBack = null,LuaInterface.LuaFunction menu4CallBack = null, LuaInterface.LuaFunction menu5CallBack = null, object menu1Param = null,
        object menu2Param = null, object menu3Param = null, object menu4Param = null, object menu5Param = null,
        string menu1Text = "", string menu2Text = "", string menu3Text = "", string menu4Text = "", string menu5Text = "")
    {
        MENU_CALLBACK tempCallBack1 = delegate(object param)
        {
            if (menu1CallBack != null)
            {
                if (menu1Param == null) menu1Param = m_kMenuWithButton.btnGo[0];
                menu1CallBack.Call(menu1Param);
            }
        };

        MENU_CALLBACK tempCallBack2 = delegate(object param)
        {
            if (menu2CallBack != null)
            {
                if (menu2Param == null) menu2Param = m_kMenuWithButton.btnGo[1];
                menu2CallBack.Call(menu2Param);
            }
        };

        MENU_CALLBACK tempCallBack3 = delegate(object param)
        {
            if (menu3CallBack != null)
            {
                if (menu3Param == null) menu3Param = m_kMenuWithButton.btnGo[2];
                menu3CallBack.Call(menu3Param);
            }
        };
        MENU_CALLBACK tempCallBack4 = delegate(object param)
        {
            if (menu4CallBack != null)
            {
                if (menu4Param == null) menu4Param = m_kMenuWithButton.btnGo[3];
                menu4CallBack.Call(menu4Param);
            }
        };
        MENU_CALLBACK tempCallBack5 = delegate(object param)
        {
            if (menu5CallBack != null)
            {
                if (menu5Param == null) menu5Param = m_kMenuWithButton.btnGo[4];
                menu5CallBack.Call(menu5Param);
            }
        };
        ShowMenuWithFiveButton(headId, lv, name, tempCallBack1, tempCallBack2, tempCallBack3, tempCallBack4, tempCallBack5,
            menu1Param, menu2Param, menu3Param, menu4Param, menu5Param, menu1Text, menu2Text, menu3Text, menu4Text, menu5Text);
    }

    /// <summary>
    /// Six-slot Lua form for slots 0 to 5; this is the largest fixed form, although the arrays hold
    /// menuSum slots.
    /// </summary>
    public void ShowMenuWithSixButtonForLua(int headId, int lv, string name, LuaInterface.LuaFunction menu1CallBack = null, LuaInterface.LuaFunction menu2CallBack = null,
        LuaInterface.LuaFunction menu3CallBack = null, LuaInterface.LuaFunction menu4CallBack = null, LuaInterface.LuaFunction menu5CallBack = null, LuaInterface.LuaFunction menu6CallBack = null,
        object menu1Param = null, object menu2Param = null, object menu3Param = null, object menu4Param = null, object menu5Param = null, object menu6Param = null,
        string menu1Text = "", string menu2Text = "", string menu3Text = "", string menu4Text = "",
        string menu5Text = "", string menu6Text = "")
    {
        MENU_CALLBACK tempCallBack1 = delegate(object param)
        {
            if (menu1CallBack != null)
            {
                if (menu1Param == null) menu1Param = m_kMenuWithButton.btnGo[0];
                menu1CallBack.Call(menu1Param);
            }
        };

        MENU_CALLBACK tempCallBack2 = delegate(object param)
        {
            if (menu2CallBack != null)
            {
                if (menu2Param == null) menu2Param = m_kMenuWithButton.btnGo[1];
                menu2CallBack.Call(menu2Param);
            }
        };

        MENU_CALLBACK tempCallBack3 = delegate(object param)
        {
            if (menu3CallBack != null)
            {
                if (menu3Param == null) menu3Param = m_kMenuWithButton.btnGo[2];
                menu3CallBack.Call(menu3Param);
            }
        };
        MENU_CALLBACK tempCallBack4 = delegate(object param)
        {
            if (menu4CallBack != null)
            {
                if (menu4Param == null) menu4Param = m_kMenuWithButton.btnGo[3];
                menu4CallBack.Call(menu4Param);
            }
        };
        MENU_CALLBACK tempCallBack5 = delegate(object param)
        {
            if (menu5CallBack != null)
            {
                if (menu5Param == null) menu5Param = m_kMenuWithButton.btnGo[4];
                menu5CallBack.Call(menu5Param);
            }
        };
        MENU_CALLBACK tempCallBack6 = delegate(object param)
        {
            if (menu6CallBack != null)
            {
                if (menu6Param == null) menu6Param = m_kMenuWithButton.btnGo[5];
                menu6CallBack.Call(menu6Param);
            }
        };
        ShowMenuWithSixButton(headId, lv, name, tempCallBack1, tempCallBack2, tempCallBack3, tempCallBack4, tempCallBack5, tempCallBack6,
            menu1Param, menu2Param, menu3Param, menu4Param, menu5Param, menu6Param, menu1Text, menu2Text, menu3Text, menu4Text, menu5Text, menu6Text);
    }

    #endregion

    #region  菜单回调

    /// <summary>
    /// 菜单中的按钮被点击回调
    /// </summary>
    /// <param name="target"></param>
    /// <param name="eventData"></param>
    void OnMenuCallBack(GameObject target, BaseEventData eventData)
    {
        // The slot index is the clicked object's name parsed as an integer, so the clicked object
        // must be named with a number.
        if (target != null)
        {
            int index = int.Parse(target.name);
            if (m_kMenuWithButton.menuCallback[index] != null)
            {
                // The slot is cleared after its callback runs, so a slot fires at most once per
                // Show call, even if it is clicked again during the close tween.
                m_kMenuWithButton.menuCallback[index](m_kMenuWithButton.menuParam[index]);
                m_kMenuWithButton.menuCallback[index] = null;
            }
        }
        // The menu closes on every click, including when target is null or the slot has no
        // callback.
        AlertTweenOut();
    }
    #endregion

    #region 菜单缓动动画
    /// <summary>
    /// 缩小消失
    /// </summary>
    void AlertTweenOut()
    {
        // Shrinks the inner panel to zero over 0.15 seconds. SetUpdate(true) makes the tween run
        // on unscaled time, so it still plays when Time.timeScale is 0.
        var tweener = m_kMenuWithButton.menuPanel.DOScale(Vector3.zero, 0.15f).SetUpdate(true);
        tweener.OnComplete(OnTweenOutComplete);
    }

    /// <summary>
    /// The mask is hidden only when the shrink finishes, so it keeps taking input until then; the
    /// root panel itself stays active.
    /// </summary>
    void OnTweenOutComplete()
    {
        m_kMenuWithButton.mask.SetActiveExt(false);
    }

    /// <summary>
    /// 菜单放大弹出动画
    /// </summary>
    void MenuAnimate(RectTransform targetTrans)
    {
        // Grows the panel back to full size over 0.15 seconds on unscaled time and shows the mask
        // at once, so the mask's click handler can close the menu.
        var tweener = targetTrans.DOScale(Vector3.one, 0.15f).SetUpdate(true).SetEase(Ease.Linear);
        m_kMenuWithButton.mask.SetActiveExt(true);
    }

    #endregion

    #region Button时间

    /// <summary>
    /// m_iButtonId
    /// </summary>
    public int ButtonId
    {
        // Backs the same field that SaveMenuTime writes and SetBtnColorState reads.
        get { return m_iButtonId; }
        set { m_iButtonId = value; }
    }
    /// <summary>
    /// Starts or checks a cooldown for buttonId and returns the time left in GetTimeStamp units.
    /// With no entry, it records now + timeCount and returns timeCount: now 1000 and timeCount 30
    /// store 1030 and return 30. A later call at 1010 returns 20, whatever timeCount it passes, and
    /// a call at 1030 or later removes the entry and returns 0.
    /// </summary>
    public long SaveMenuTime(int buttonId, long timeCount,GameObject button = null)
    {
        m_iTimeCount = (int)timeCount;
        m_iButtonId = buttonId;
        long curTime = UtilsExtends.GetTimeStamp();
        if (m_playerMenuStateMap.ContainsKey(buttonId))
        {
            ButtonTime timeObject;
            // When a button is given, it gets a ButtonTime component if it has none;
            // SetButtonState removes that component again.
            if (button != null)
            {
                timeObject = button.gameObject.GetComponent<ButtonTime>();
                if(timeObject == null)
                {
                    timeObject = button.gameObject.AddComponent<ButtonTime>();
                }
            }
            long playerTime = m_playerMenuStateMap[buttonId];
            long totalTime = playerTime - curTime;
            if (totalTime > 0)
            {
                return totalTime;
            }
            else
            {
                // An expired cooldown clears both the tracked id and the map entry, so the next
                // call for this id starts a new cooldown.
                m_iButtonId = -1;
                m_playerMenuStateMap.Remove(buttonId);
                return 0;
            }
        }

        m_playerMenuStateMap[buttonId] = curTime + timeCount;
        return timeCount;
    }
    #endregion

    /// <summary>
    /// Applies the interactable and gray state only when the tracked button has no cooldown or its
    /// cooldown has run out; while time remains, the button is left unchanged.
    /// </summary>
    private void SetBtnColorState(bool flag, float value, Button m_kButton)
    {
        if (m_playerMenuStateMap.ContainsKey(this.m_iButtonId))
        {
            // Because SaveMenuTime removes an entry whose remaining time is not positive, this
            // check also removes the entry once it has expired.
            if(SaveMenuTime(this.m_iButtonId,this.m_iTimeCount) <= 0)
            {
                SetButtonState(flag, value, m_kButton);
            }
        }
        else
        {
            SetButtonState(flag, value, m_kButton);
        }
    }

    /// <summary>
    /// Sets interactable to flag and removes any ButtonTime component; the gray value is applied
    /// only to images using the named shader.
    /// </summary>
    private void SetButtonState(bool flag, float value, Button m_kButton)
    {
        // The button must have a child named Image that carries an Image component.
        Image sprite = m_kButton.gameObject.transform.FindChild("Image").GetComponent<Image>();
        ButtonTime timeObject = m_kButton.gameObject.GetComponent<ButtonTime>();
        if (timeObject != null)
        {
            GameObjectExt.Destroy(timeObject);
        }
        if (sprite.material.shader.name == "PSD2UGUI/PSD2UGUI ETC")
        {
            Material mat = sprite.material;
            // The material is cloned before _grayScale is set, so other images that share the
            // original material are not grayed with it.
            Material newMat = new Material(mat);
            sprite.material = newMat;
            sprite.material.SetFloat("_grayScale", value);
            m_kButton.interactable = flag;
        }else{
            m_kButton.interactable = flag;
        }
    }
}
