/*
 * Drives one set of modal alert panels under a single UI layer: a one-button, a two-button and a
 * three-button dialog, plus a countdown dialog. SetAlertLayer must run first; it finds each
 * panel's widgets by child name, hides the layer and wires the button clicks to the handlers here.
 * Each Show method fills a panel's texts, stores its callbacks and params, may raise
 * GlobalStateManager.IsAlertPause, shows the layer and records the panel in STATE. A click runs
 * the stored callback and then scales the panel out and hides it, while the countdown panel is
 * driven by GlobalTimer ticks and hides at once without a tween. The ForLua variants wrap
 * LuaFunction callbacks in ALERT_CALLBACK closures.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LuaInterface;
using System;

#region enumsAndStructs
/// <summary>
/// Which panel the manager last showed. STATE holds it, and AlertAnimate, AlertTweenOut and
/// OnTweenOutComplete branch on it; NO_ALERT comes back once a panel finishes hiding.
/// </summary>
public enum ALERT_STATE
{
    NO_ALERT,
    ONE_BTN_ALERT,
    TWO_BTN_ALERT,
    THREE_BTN_ALERT,
    COUNTDOWN_ALERT,
}

#endregion

/// <summary>
/// Lazy singleton held in a static field; all panel state lives in the instance fields below, and
/// SetAlertLayer asks Unity to keep the layer object across scene loads.
/// </summary>
class AlertManager
{
    #region ninja

    /// <summary>
    /// Signature every stored callback uses. The click handlers pass the param stored next to the
    /// callback, while the Lua wrappers ignore that argument and call with their own captured
    /// value.
    /// </summary>
    public delegate void ALERT_CALLBACK(object param = null);

    #endregion

    #region privateIvars

    static AlertManager m_kInstance;
    GameObject m_kAlertLayer;
    GameObject m_kMask;
    AlertComponent.AlertWithOneButton m_kAlertWithOneButton;
    AlertComponent.AlertWithTwoButton m_kAlertWithTwoButton;
    AlertComponent.AlertWithThreeButton m_kAlertWithThreeButton;
    AlertComponent.AlertWithCountDown m_kDeadAlert;
    /// <summary>
    /// True from a Show call until a button handler or countdown tick clears it. AlertTweenOut does
    /// nothing while it is true, so a callback that opens another alert keeps the new one on screen
    /// instead of having it scaled away.
    /// </summary>
    bool isOpening = false;
    /// <summary>
    /// Whether the alert shown last raised the pause flag. The handlers reset
    /// GlobalStateManager.IsAlertPause only when this is true, so an alert shown without pausing
    /// never clears a pause set elsewhere.
    /// </summary>
    bool m_isPausing = false;
    /// <summary>
    /// Read by AlertAnimate before it is updated, so the panel being replaced can be animated out;
    /// the Show methods assign it only after AlertAnimate returns.
    /// </summary>
    ALERT_STATE STATE = ALERT_STATE.NO_ALERT;

    #endregion

    #region ivars

    // we need this variable to identify which alert window is popuped, the one with one button , two buttons, or three buttons

    RectTransform m_kTweenInTarget = null;

    #endregion

    #region constructor

    /// <summary>
    /// Registers the first instance as the singleton. A second construction only logs, and the new
    /// object is not stored, so callers should go through GetInstance.
    /// </summary>
    public AlertManager()
    {
        if (m_kInstance == null)
        {
            m_kInstance = this;
        }
        else
        {
            Logger.LogError("Alert Manager is an Singleton!");
        }
    }

    #endregion

    #region staticMethods

    /// <summary>
    /// Creates the instance on first use; the constructor stores itself in m_kInstance, which is
    /// why the result of new is discarded.
    /// </summary>
    public static AlertManager GetInstance()
    {
        if (m_kInstance == null)
        {
            new AlertManager();
        }
        return m_kInstance;
    }
    #endregion

    #region  API

    /// <summary>
    /// Must be called with the alert layer before any Show method, since those dereference the
    /// panel fields filled here. Child names such as "AlertWithOneButton" and "Title/title" must
    /// exist under the layer; FindChild returns null for a missing child and the following
    /// .gameObject access then throws.
    /// </summary>
    public void SetAlertLayer(GameObject alertLayer)
    {
        m_kAlertWithOneButton = new AlertComponent.AlertWithOneButton();
        m_kAlertWithTwoButton = new AlertComponent.AlertWithTwoButton();
        m_kDeadAlert = new AlertComponent.AlertWithCountDown();

        m_kAlertLayer = alertLayer;
        RectTransform rootTrans = m_kAlertLayer.transform as RectTransform;
        UnityEngine.Object.DontDestroyOnLoad(m_kAlertLayer);
        m_kMask = rootTrans.FindChild("btnMask").gameObject;
        //Alert With One Button
        m_kAlertWithOneButton.alertTrans = rootTrans.FindChild("AlertWithOneButton") as RectTransform;
        m_kAlertWithOneButton.titleGo = m_kAlertWithOneButton.alertTrans.FindChild("Title").gameObject;
        m_kAlertWithOneButton.alert = m_kAlertWithOneButton.alertTrans.gameObject;
        m_kAlertWithOneButton.message = m_kAlertWithOneButton.alertTrans.FindChild("txtMessage").gameObject.GetComponent<Text>();
        m_kAlertWithOneButton.title = m_kAlertWithOneButton.alertTrans.FindChild("Title/title").gameObject.GetComponent<Text>();
        m_kAlertWithOneButton.confirm = m_kAlertWithOneButton.alertTrans.FindChild("btnConfirm").gameObject.GetComponent<Button>();
        m_kAlertWithOneButton.close = m_kAlertWithOneButton.alertTrans.FindChild("BtnClose").gameObject.GetComponent<Button>();
        m_kAlertWithOneButton.confirmText = m_kAlertWithOneButton.confirm.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();

        //Alert With Two Buttons
        m_kAlertWithTwoButton.alertTrans = rootTrans.FindChild("AlertWithTwoButtons") as RectTransform;
        m_kAlertWithTwoButton.titleGo = m_kAlertWithTwoButton.alertTrans.FindChild("Title").gameObject;
        m_kAlertWithTwoButton.alert = m_kAlertWithTwoButton.alertTrans.gameObject;
        m_kAlertWithTwoButton.message = m_kAlertWithTwoButton.alertTrans.FindChild("txtMessage").gameObject.GetComponent<Text>();
        m_kAlertWithTwoButton.title = m_kAlertWithTwoButton.alertTrans.FindChild("Title/title").gameObject.GetComponent<Text>();
        m_kAlertWithTwoButton.confirm = m_kAlertWithTwoButton.alertTrans.FindChild("btnConfirm").gameObject.GetComponent<Button>();
        m_kAlertWithTwoButton.cancel = m_kAlertWithTwoButton.alertTrans.FindChild("btnCancel").gameObject.GetComponent<Button>();
        m_kAlertWithTwoButton.close = m_kAlertWithTwoButton.alertTrans.FindChild("BtnClose").gameObject.GetComponent<Button>();

        m_kAlertWithTwoButton.confirmText = m_kAlertWithTwoButton.confirm.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();
        m_kAlertWithTwoButton.cancelText = m_kAlertWithTwoButton.cancel.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();

        //Alert With Three Buttons
        m_kAlertWithThreeButton.alertTrans = rootTrans.FindChild("AlertWithThreeButtons") as RectTransform;
        m_kAlertWithThreeButton.titleGo = m_kAlertWithThreeButton.alertTrans.FindChild("Title").gameObject;
        m_kAlertWithThreeButton.alert = m_kAlertWithThreeButton.alertTrans.gameObject;
        m_kAlertWithThreeButton.message = m_kAlertWithThreeButton.alertTrans.FindChild("txtMessage").gameObject.GetComponent<Text>();
        m_kAlertWithThreeButton.title = m_kAlertWithThreeButton.alertTrans.FindChild("Title/title").gameObject.GetComponent<Text>();
        m_kAlertWithThreeButton.btn1 = m_kAlertWithThreeButton.alertTrans.FindChild("btn1").gameObject.GetComponent<Button>();
        m_kAlertWithThreeButton.btn2 = m_kAlertWithThreeButton.alertTrans.FindChild("btn2").gameObject.GetComponent<Button>();
        m_kAlertWithThreeButton.btn3 = m_kAlertWithThreeButton.alertTrans.FindChild("btn3").gameObject.GetComponent<Button>();
        m_kAlertWithThreeButton.close = m_kAlertWithThreeButton.alertTrans.FindChild("BtnClose").gameObject.GetComponent<Button>();

        m_kAlertWithThreeButton.btn1Text = m_kAlertWithThreeButton.btn1.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();
        m_kAlertWithThreeButton.btn2Text = m_kAlertWithThreeButton.btn2.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();
        m_kAlertWithThreeButton.btn3Text = m_kAlertWithThreeButton.btn3.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();

        //Dead Alert
        m_kDeadAlert.alertTrans = rootTrans.FindChild("DeadAlert") as RectTransform;
        m_kDeadAlert.alert = m_kDeadAlert.alertTrans.gameObject;
        m_kDeadAlert.confirm = m_kDeadAlert.alertTrans.FindChild("btnConfirm").gameObject.GetComponent<Button>();
        m_kDeadAlert.cancel = m_kDeadAlert.alertTrans.FindChild("btnCancel").gameObject.GetComponent<Button>();
        m_kDeadAlert.confirmText = m_kDeadAlert.confirm.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();
        m_kDeadAlert.cancelText = m_kDeadAlert.cancel.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();
        m_kDeadAlert.countDownText = m_kDeadAlert.alertTrans.FindChild("txtCountDown").gameObject.GetComponent<Text>();
        m_kDeadAlert.message0 = m_kDeadAlert.alertTrans.FindChild("txtMessage0").gameObject.GetComponent<Text>();
        m_kDeadAlert.message1 = m_kDeadAlert.alertTrans.FindChild("txtMessage1").gameObject.GetComponent<Text>();

        //Hide the Alert Layer
        m_kAlertWithOneButton.alert.SetActiveExt( false);
        m_kAlertWithTwoButton.alert.SetActiveExt( false);
        m_kAlertWithThreeButton.alert.SetActiveExt( false);
        // Deactivating the layer hides everything under it until a Show method switches it back
        // on.
        m_kAlertLayer.SetActiveExt( false);

        //Register Button Callback
        m_kAlertWithOneButton.confirm.onClick.AddListener(OnConfirmOfAlert1Click);
        // The one-button close icon runs the same handler as confirm, so closing still fires
        // confirmCallback.
        m_kAlertWithOneButton.close.onClick.AddListener(OnConfirmOfAlert1Click);

        m_kAlertWithTwoButton.confirm.onClick.AddListener(OnConfirmOfAlert2Click);
        m_kAlertWithTwoButton.cancel.onClick.AddListener(OnCancelOfAlert2Click);
        // Closing the two-button panel counts as cancel.
        m_kAlertWithTwoButton.close.onClick.AddListener(OnCancelOfAlert2Click);

        m_kAlertWithThreeButton.btn1.onClick.AddListener(OnFun1OfAlert3Click);
        m_kAlertWithThreeButton.btn2.onClick.AddListener(OnFun2OfAlert3Click);
        m_kAlertWithThreeButton.btn3.onClick.AddListener(OnFun3OfAlert3Click);
        // The three-button close runs the separate cancelCallback, not any of the three function
        // callbacks.
        m_kAlertWithThreeButton.close.onClick.AddListener(OnCloseOfAlert3Click);

        m_kDeadAlert.confirm.onClick.AddListener(OnConfirmOfDeadAlertClick);
        m_kDeadAlert.cancel.onClick.AddListener(OnCancelOfDeadAlertClick);
    }

    /// <summary>
    /// Fills and shows the two-button panel. Params are stored and handed back to the matching
    /// callback on click; a null or empty title hides the title bar. Example: called while a
    /// one-button alert is up, AlertAnimate sees ONE_BTN_ALERT, zeroes this panel, shrinks the
    /// one-button panel for 0.15s and then grows this one.
    /// </summary>
    public void ShowAlertWithTwoButton(
    string message,
    bool isPause = false,
    ALERT_CALLBACK confirmCallback = null,
    ALERT_CALLBACK cancelCallback = null,
    object confirmParam = null,
    object cancelParam = null,
    string confirmContent = "确定",
    string cancelContent = "取消",
    string title = ""

    )
    {

        isOpening = true;

        // The global flag is only raised here, never cleared; clearing is left to the click
        // handlers, which check m_isPausing.
        if (isPause)
        {
            GlobalStateManager.IsAlertPause = isPause;
        }
        m_isPausing = isPause;
        m_kAlertWithTwoButton.message.text = message;
        if (string.IsNullOrEmpty(title))
        {
            m_kAlertWithTwoButton.titleGo.SetActiveExt( false);
        }
        else
        {
            m_kAlertWithTwoButton.titleGo.SetActiveExt( true);
            m_kAlertWithTwoButton.title.text = title;
        }
        m_kAlertWithTwoButton.confirmText.text = confirmContent;
        m_kAlertWithTwoButton.cancelText.text = cancelContent;
        m_kAlertWithTwoButton.confirmParam = confirmParam;
        m_kAlertWithTwoButton.cancelParam = cancelParam;
        m_kAlertWithTwoButton.confirmCallback = confirmCallback;
        m_kAlertWithTwoButton.cancelCallback = cancelCallback;
        m_kAlertLayer.SetActiveExt( true);
        m_kAlertWithTwoButton.alert.SetActiveExt( true);
        AlertAnimate(m_kAlertWithTwoButton.alertTrans);
        // Set after AlertAnimate, which needs the previous state to choose the transition.
        STATE = ALERT_STATE.TWO_BTN_ALERT;
    }
    /// <summary>
    /// Each LuaFunction is wrapped in a closure that captures its param and ignores the argument
    /// passed at click time, which is why null params go to the C# overload. A null LuaFunction
    /// yields a closure that does nothing, so the panel always holds non-null callbacks.
    /// </summary>
    public void ShowAlertWithTwoButtonForLua(
   string message,
   bool isPause = false,
   LuaFunction confirmCallback = null,
   LuaFunction cancelCallback = null,
   object confirmParam = null,
   object cancelParam = null,
   string confirmContent = "确定",
   string cancelContent = "取消",
   string title = ""

   )
    {
        ALERT_CALLBACK myConfirmCallback = delegate(object param) { if (confirmCallback != null) { confirmCallback.Call(confirmParam); } };
        ALERT_CALLBACK myCancelCallback = delegate(object param){if (cancelCallback != null) { cancelCallback.Call(cancelParam); }};
        ShowAlertWithTwoButton(message, isPause, myConfirmCallback, myCancelCallback, null, null, confirmContent, cancelContent, title);
    }
    /// <summary>
    /// Same flow as the two-button version, with three action buttons and a separate close
    /// callback. Labels default to empty strings, so a button stays blank unless its text is given.
    /// </summary>
    public void ShowAlertWithThreeButton(
        string message,
        bool isPause = false,
        ALERT_CALLBACK fun1 = null,
        ALERT_CALLBACK fun2 = null,
        ALERT_CALLBACK fun3 = null,
        ALERT_CALLBACK cancelCallback = null,
        object fun1Param = null,
        object fun2Param = null,
        object fun3Param = null,
        object cancelParam = null,
        string btn1Content = "",
        string btn2Content = "",
        string btn3Content = "",
        string title = ""

        )
    {

        isOpening = true;

        if (isPause)
        {
            GlobalStateManager.IsAlertPause = isPause;
        }
        m_isPausing = isPause;
        m_kAlertWithThreeButton.message.text = message;
        if (string.IsNullOrEmpty(title))
        {
            m_kAlertWithThreeButton.titleGo.SetActiveExt( false);
        }
        else
        {
            m_kAlertWithThreeButton.titleGo.SetActiveExt( true);
            m_kAlertWithThreeButton.title.text = title;
        }
        m_kAlertWithThreeButton.btn1Text.text = btn1Content;
        m_kAlertWithThreeButton.btn2Text.text = btn2Content;
        m_kAlertWithThreeButton.btn3Text.text = btn3Content;

        m_kAlertWithThreeButton.fun1Param = fun1Param;
        m_kAlertWithThreeButton.fun2Param = fun2Param;
        m_kAlertWithThreeButton.fun3Param = fun3Param;
        m_kAlertWithThreeButton.cancelParam = cancelParam;

        m_kAlertWithThreeButton.fun1Callback = fun1;
        m_kAlertWithThreeButton.fun2Callback = fun2;
        m_kAlertWithThreeButton.fun3Callback = fun3;
        m_kAlertWithThreeButton.cancelCallback = cancelCallback;
        m_kAlertLayer.SetActiveExt( true);
        m_kAlertWithThreeButton.alert.SetActiveExt( true);
        AlertAnimate(m_kAlertWithThreeButton.alertTrans);
        STATE = ALERT_STATE.THREE_BTN_ALERT;
    }
    /// <summary>
    /// No cancel callback is passed, so the close button of a Lua-opened three-button alert runs
    /// nothing before hiding. Params are forwarded as well as captured, but the closures only use
    /// their captured copies.
    /// </summary>
    public void ShowAlertWithThreeButtonForLua(
            string message,
            bool isPause = false,
            LuaFunction fun1Callback = null,
            LuaFunction fun2Callback = null,
            LuaFunction fun3Callback = null,
            object fun1Param = null,
            object fun2Param = null,
            object fun3Param = null,
            string btn1Content = "",
            string btn2Content = "",
            string btn3Content = "",
            string title = "")
    {
        ALERT_CALLBACK myFun1Callback = delegate(object param) { if (fun1Callback != null) { fun1Callback.Call(fun1Param); } };
        ALERT_CALLBACK myFun2Callback = delegate(object param) { if (fun2Callback != null) { fun2Callback.Call(fun2Param); } };
        ALERT_CALLBACK myFun3Callback = delegate(object param) { if (fun3Callback != null) { fun3Callback.Call(fun3Param); } };

        ShowAlertWithThreeButton(message, isPause, myFun1Callback, myFun2Callback, myFun3Callback, null, fun1Param, fun2Param, fun3Param, null, btn1Content, btn2Content, btn3Content, title);
    }
    /// <summary>
    /// Its confirm handler is also bound to the close icon, so confirmCallback fires whichever of
    /// the two is clicked.
    /// </summary>
    public void ShowAlertWithOneButton(
        string message,
        bool isPause = false,
        ALERT_CALLBACK confirmCallback = null,
        object confirmParam = null,
        string confirmContent = "确定",
        string title = ""

        )
    {

        isOpening = true;

        if (isPause)
        {
            GlobalStateManager.IsAlertPause = isPause;
        }
        m_isPausing = isPause;
        m_kAlertWithOneButton.message.text = message;
        if (string.IsNullOrEmpty(title))
        {
            m_kAlertWithOneButton.titleGo.SetActiveExt( false);
        }
        else
        {
            m_kAlertWithOneButton.titleGo.SetActiveExt( true);
            m_kAlertWithOneButton.title.text = title;
        }
        m_kAlertWithOneButton.confirmText.text = confirmContent;
        m_kAlertWithOneButton.confirmParam = confirmParam;
        m_kAlertWithOneButton.confirmCallback = confirmCallback;
        m_kAlertLayer.SetActiveExt( true);
        m_kAlertWithOneButton.alert.SetActiveExt( true);
        AlertAnimate(m_kAlertWithOneButton.alertTrans);
        STATE = ALERT_STATE.ONE_BTN_ALERT;
    }
    /// <summary>
    /// confirmParam is captured in the closure instead of being stored on the panel, which is why
    /// null is forwarded.
    /// </summary>
    public void ShowAlertWithOneButtonForLua(
    string message,
    bool isPause = false,
    LuaFunction confirmCallback = null,
    object confirmParam = null,
    string confirmContent = "确定",
    string title = ""

    )
    {
        ALERT_CALLBACK myConfirmCallback = delegate(object param) { if (confirmCallback != null) { confirmCallback.Call(confirmParam); } };
        ShowAlertWithOneButton(message, isPause, myConfirmCallback, null, confirmContent, title);

    }
    /// <summary>
    /// Wraps all three LuaFunctions, including the timeout one, the same way and forwards the
    /// button flags, labels and style unchanged.
    /// </summary>
    public void ShowAlertWithCountDownForLua(
        string message0,
        string message1,
        int countDownSecs,
        bool isPause = false,
        LuaFunction confirmCallback = null,
        LuaFunction cancelCallback = null,
        LuaFunction timeOutCallback = null,
        object confirmParam = null,
        object cancelParam = null,
        object timeOutParam = null,
        bool isConfirmActive = true,
        bool isCancelActive = true,
        string confirmContent = "是",
        string cancelContent = "否",
        COUNTDOWN_ALERT_STYLE style = COUNTDOWN_ALERT_STYLE.DEAD
        )
    {
        ALERT_CALLBACK myConfirmCallback = delegate(object param) { if (confirmCallback != null) { confirmCallback.Call(confirmParam); } };
        ALERT_CALLBACK myCancelCallback = delegate(object param) { if (cancelCallback != null) { cancelCallback.Call(cancelParam); } };
        ALERT_CALLBACK myTimeOutCallback = delegate(object param) { if (timeOutCallback != null) { timeOutCallback.Call(timeOutParam); } };
        ShowAlertWithCountDown(message0, message1, countDownSecs, isPause,
            myConfirmCallback, myCancelCallback, myTimeOutCallback, null, null, null, isConfirmActive, isCancelActive, confirmContent, cancelContent, style);
    }

    /// <summary>
    /// Only the DEAD style fills the panel and starts the timer; DEATH_DIRECT skips that and just
    /// shows the panel with whatever texts, callbacks and count it held before. Unlike the button
    /// alerts, this neither sets isOpening nor calls AlertAnimate, so the panel appears at its
    /// current scale. Either way style is recorded as DEAD.
    /// </summary>
    public void ShowAlertWithCountDown(
        string message0,
        string message1,
        int countDownSecs,
        bool isPause = false,
        ALERT_CALLBACK confirmCallback = null,
        ALERT_CALLBACK cancelCallback = null,
        ALERT_CALLBACK timeoutCallback = null,
        object confirmParam = null,
        object cancelParam = null,
        object timeOutParam = null,
        bool isConfirmActive = true,
        bool isCancelActive = true,
        string confirmContent = "是",
        string cancelContent = "否",
        COUNTDOWN_ALERT_STYLE style = COUNTDOWN_ALERT_STYLE.DEAD
        )
    {
        switch (style)
        {
            case COUNTDOWN_ALERT_STYLE.DEATH_DIRECT:
                break;
            case COUNTDOWN_ALERT_STYLE.DEAD:
                if(isPause)
                {
                    GlobalStateManager.IsAlertPause = isPause;
                }
                m_isPausing = isPause;
                m_kDeadAlert.message0.text = message0;
                m_kDeadAlert.message1.text = message1;
                // Shows the whole starting value until the first tick replaces it with the floored
                // remainder.
                m_kDeadAlert.countDownText.text = countDownSecs.ToString();
                m_kDeadAlert.confirmCallback = confirmCallback;
                m_kDeadAlert.cancelCallback = cancelCallback;
                m_kDeadAlert.timeOutCallback = timeoutCallback;

                m_kDeadAlert.confirmParam = confirmParam;
                m_kDeadAlert.cancelParam = cancelParam;
                m_kDeadAlert.timeOutParam = timeOutParam;
                m_kDeadAlert.confirmText.text = confirmContent;
                m_kDeadAlert.cancelText.text = cancelContent;
                m_kDeadAlert.countDownSecs = countDownSecs;
                //根据传进来的值决定按钮能不能点
                m_kDeadAlert.confirm.interactable = isConfirmActive;
                m_kDeadAlert.cancel.interactable = isCancelActive;
                //Start Count down
                GlobalTimer.GetInstance().update -= OnDeadAlertCountingDown;
                // Removing the handler before adding it keeps exactly one subscription even if a
                // countdown is already running, so time is not subtracted twice per tick.
                GlobalTimer.GetInstance().update += OnDeadAlertCountingDown;
                break;
        }
        m_kAlertLayer.SetActiveExt( true);
        m_kDeadAlert.alert.SetActiveExt( true);
        m_kDeadAlert.style = COUNTDOWN_ALERT_STYLE.DEAD;
        STATE = ALERT_STATE.COUNTDOWN_ALERT;

    }

    #endregion

    #region ButtonCallbacks

    /// <summary>
    /// Clears isOpening before the callback, so a Show call made inside the callback can set it
    /// again and keep AlertTweenOut from hiding the new alert. The callback field is cleared after
    /// the call, so it runs at most once per show.
    /// </summary>
    void OnConfirmOfAlert1Click()
    {

        isOpening = false;

        if (m_kAlertWithOneButton.confirmCallback != null)
        {
            m_kAlertWithOneButton.confirmCallback(m_kAlertWithOneButton.confirmParam);
            m_kAlertWithOneButton.confirmCallback = null;
        }

        // Hides through a 0.15s scale-out; the panel and layer are deactivated only when that
        // tween completes.
        AlertTweenOut();
        // Lifts the pause only if this alert raised it.
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }
    /// <summary>
    /// Copies and clears the callback before invoking it, so a confirm callback that opens another
    /// two-button alert keeps the callback it just registered.
    /// </summary>
    void OnConfirmOfAlert2Click()
    {

        isOpening = false;

        if (m_kAlertWithTwoButton.confirmCallback != null)
        {
            ALERT_CALLBACK confirmCb = m_kAlertWithTwoButton.confirmCallback;
            m_kAlertWithTwoButton.confirmCallback = null;
            confirmCb(m_kAlertWithTwoButton.confirmParam);
        }

        AlertTweenOut();
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }
    /// <summary>
    /// Also reached from the close icon and from CloseAlert.
    /// </summary>
    void OnCancelOfAlert2Click()
    {

        isOpening = false;

        if (m_kAlertWithTwoButton.cancelCallback != null)
        {
            m_kAlertWithTwoButton.cancelCallback(m_kAlertWithTwoButton.cancelParam);
            m_kAlertWithTwoButton.cancelCallback = null;
        }

        AlertTweenOut();
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }

    /// <summary>
    /// Each function button follows the same pattern: run its own callback once with its own param,
    /// then scale the panel out.
    /// </summary>
    void OnFun1OfAlert3Click()
    {
        isOpening = false;

        if (m_kAlertWithThreeButton.fun1Callback != null)
        {
            m_kAlertWithThreeButton.fun1Callback(m_kAlertWithThreeButton.fun1Param);
            m_kAlertWithThreeButton.fun1Callback = null;
        }

        AlertTweenOut();
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }

    void OnFun2OfAlert3Click()
    {
        isOpening = false;

        if (m_kAlertWithThreeButton.fun2Callback != null)
        {
            m_kAlertWithThreeButton.fun2Callback(m_kAlertWithThreeButton.fun2Param);
            m_kAlertWithThreeButton.fun2Callback = null;
        }

        AlertTweenOut();
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }

    void OnFun3OfAlert3Click()
    {
        isOpening = false;

        if (m_kAlertWithThreeButton.fun3Callback != null)
        {
            m_kAlertWithThreeButton.fun3Callback(m_kAlertWithThreeButton.fun3Param);
            m_kAlertWithThreeButton.fun3Callback = null;
        }

        AlertTweenOut();
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }

    /// <summary>
    /// Runs cancelCallback, which the Lua entry point leaves null.
    /// </summary>
    void OnCloseOfAlert3Click()
    {
        isOpening = false;

        if (m_kAlertWithThreeButton.cancelCallback != null)
        {
            m_kAlertWithThreeButton.cancelCallback(m_kAlertWithThreeButton.cancelParam);
            m_kAlertWithThreeButton.cancelCallback = null;
        }
        AlertTweenOut();
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }

    /// <summary>
    /// Countdown buttons hide the panel and layer at once, without a tween, and unsubscribe the
    /// tick handler, so the timeout callback cannot fire after a click.
    /// </summary>
    void OnConfirmOfDeadAlertClick()
    {
        isOpening = false;

        if (m_kDeadAlert.confirmCallback != null)
        {
            m_kDeadAlert.confirmCallback(m_kDeadAlert.confirmParam);
            m_kDeadAlert.confirmCallback = null;
        }
        m_kDeadAlert.confirmParam = null;
        m_kDeadAlert.alert.SetActiveExt( false);
        m_kAlertLayer.SetActiveExt( false);
        // STATE is reset here directly because no tween-out completion runs for this panel.
        STATE = ALERT_STATE.NO_ALERT;
        GlobalTimer.GetInstance().update -= OnDeadAlertCountingDown;
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }
    /// <summary>
    /// Mirror of the confirm path, clearing cancelParam instead.
    /// </summary>
    void OnCancelOfDeadAlertClick()
    {
        isOpening = false;

        if (m_kDeadAlert.cancelCallback != null)
        {
            m_kDeadAlert.cancelCallback(m_kDeadAlert.cancelParam);
            m_kDeadAlert.cancelCallback = null;
        }
        m_kDeadAlert.cancelParam = null;
        m_kDeadAlert.alert.SetActiveExt( false);
        m_kAlertLayer.SetActiveExt( false);
        STATE = ALERT_STATE.NO_ALERT;
        GlobalTimer.GetInstance().update -= OnDeadAlertCountingDown;
        if (m_isPausing)
        {
            GlobalStateManager.IsAlertPause = false;
        }
    }
    /// <summary>
    /// Runs on each GlobalTimer update while subscribed, subtracting dt from the remaining seconds
    /// and showing the floored whole number. Example: 3 seconds with ticks of 0.5 show 2, 2, 1, 1,
    /// 0, 0; the next tick finds the count no longer positive, fires the timeout and hides the
    /// panel.
    /// </summary>
    void OnDeadAlertCountingDown(float dt)
    {
        isOpening = false;
        if (m_kDeadAlert.countDownSecs > 0)
        {
            m_kDeadAlert.countDownSecs -= dt;
            int secs = (int)Math.Floor(m_kDeadAlert.countDownSecs);
            // A tick can overshoot below zero (0.3 minus 0.5 gives -0.2, floor -1); the negative
            // value is not shown and the label keeps its last number.
            if (!(secs < 0))
            {
                m_kDeadAlert.countDownText.text = secs.ToString();
            }
        }
        else
        {
            // A count that starts at zero or below comes straight here on the first tick.
            if (m_kDeadAlert.timeOutCallback != null)
            {
                m_kDeadAlert.timeOutCallback(m_kDeadAlert.timeOutParam);
                m_kDeadAlert.timeOutCallback = null;
            }
            m_kDeadAlert.timeOutParam = null;
            m_kDeadAlert.alert.SetActiveExt( false);
            m_kAlertLayer.SetActiveExt( false);
            STATE = ALERT_STATE.NO_ALERT;
            GlobalTimer.GetInstance().update -= OnDeadAlertCountingDown;
            if (m_isPausing)
            {
                GlobalStateManager.IsAlertPause = false;
            }
        }
    }
    #endregion

    #region tweenAnimates

    /// <summary>
    /// Transitions into targetTrans based on the state before the Show call. From no alert or a
    /// countdown, the target pops from scale 0 to 1 in 0.15s. From a button alert, the two panels
    /// other than the previous one are zeroed at once, the previous panel shrinks over 0.15s and
    /// AlertTweenIn then grows the target, so showing the same panel again makes it shrink and
    /// regrow.
    /// </summary>
    void AlertAnimate(RectTransform targetTrans)
    {
        m_kTweenInTarget = targetTrans;

        Tweener t;

        switch (STATE)
        {
            case ALERT_STATE.COUNTDOWN_ALERT:
            case ALERT_STATE.NO_ALERT:
                {
                    targetTrans.localScale = Vector3.zero;
                    t = targetTrans.DOScale(Vector3.one, 0.15f);
                    // SetUpdate(true) runs the tween on unscaled time, so it still plays if
                    // Time.timeScale is 0.
                    t.SetUpdate(true);
                    t.SetEase(Ease.Linear);

                }
                break;
            case ALERT_STATE.ONE_BTN_ALERT:
                {
                    m_kAlertWithTwoButton.alertTrans.localScale = Vector3.zero;
                    m_kAlertWithThreeButton.alertTrans.localScale = Vector3.zero;
                    t = m_kAlertWithOneButton.alertTrans.DOScale(Vector3.zero, 0.15f);
                    t.SetUpdate(true);
                    t.SetEase(Ease.Linear);
                    t.OnComplete(AlertTweenIn);
                }
                break;
            case ALERT_STATE.TWO_BTN_ALERT:
                {
                    m_kAlertWithOneButton.alertTrans.localScale = Vector3.zero;
                    m_kAlertWithThreeButton.alertTrans.localScale = Vector3.zero;
                    t = m_kAlertWithTwoButton.alertTrans.DOScale(Vector3.zero, 0.15f);
                    t.SetUpdate(true);
                    t.SetEase(Ease.Linear);
                    t.OnComplete(AlertTweenIn);

                }
                break;
            case ALERT_STATE.THREE_BTN_ALERT:
                {
                    m_kAlertWithOneButton.alertTrans.localScale = Vector3.zero;
                    m_kAlertWithTwoButton.alertTrans.localScale = Vector3.zero;
                    t = m_kAlertWithThreeButton.alertTrans.DOScale(Vector3.zero, 0.15f);
                    t.SetUpdate(true);
                    t.SetEase(Ease.Linear);
                    t.OnComplete(AlertTweenIn);

                }
                break;

        }
    }
    /// <summary>
    /// Completion step of a panel-to-panel switch. It grows whichever panel m_kTweenInTarget last
    /// recorded, which is the one from the latest Show call even if another Show happened during
    /// the shrink.
    /// </summary>
    void AlertTweenIn()
    {
        if (m_kTweenInTarget != null)
        {
            Tweener t = m_kTweenInTarget.DOScale(Vector3.one, 0.15f);
            t.SetUpdate(true);
            t.SetEase(Ease.Linear);
        }
    }
    /// <summary>
    /// Skipped while isOpening is true, which means a Show ran after the click handler cleared it.
    /// NO_ALERT and the countdown alert, caught by the default branch, get no tween; the countdown
    /// panel is hidden by its own handlers instead.
    /// </summary>
    void AlertTweenOut()
    {
        if (!isOpening)
        {
            Tween tween;
            switch (STATE)
            {
                case ALERT_STATE.NO_ALERT:
                    return;
                case ALERT_STATE.ONE_BTN_ALERT:
                    tween = m_kAlertWithOneButton.alertTrans.DOScale(Vector3.zero, 0.15f);
                    break;
                case ALERT_STATE.TWO_BTN_ALERT:
                    tween = m_kAlertWithTwoButton.alertTrans.DOScale(Vector3.zero, 0.15f);
                    break;
                case ALERT_STATE.THREE_BTN_ALERT:
                    tween = m_kAlertWithThreeButton.alertTrans.DOScale(Vector3.zero, 0.15f);
                    break;
                default:
                    return;
            }
            tween.SetUpdate(true);
            // Hiding waits for the shrink to finish so the animation stays visible.
            tween.OnComplete(OnTweenOutComplete);
        }
    }
    /// <summary>
    /// Reads STATE when the tween ends, not when it began, then deactivates that panel and the
    /// whole layer and returns STATE to NO_ALERT. The button branches each clear one stored param:
    /// confirmParam for one button, cancelParam for two and three.
    /// </summary>
    void OnTweenOutComplete()
    {
        switch (STATE)
        {
            case ALERT_STATE.NO_ALERT:
                break;
            case ALERT_STATE.ONE_BTN_ALERT:
                m_kAlertWithOneButton.confirmParam = null;
                m_kAlertWithOneButton.alert.SetActiveExt( false);
                m_kAlertLayer.SetActiveExt( false);
                break;
            case ALERT_STATE.TWO_BTN_ALERT:
                m_kAlertWithTwoButton.cancelParam = null;
                m_kAlertWithTwoButton.alert.SetActiveExt( false);
                m_kAlertLayer.SetActiveExt( false);
                break;
            case ALERT_STATE.THREE_BTN_ALERT:
                m_kAlertWithThreeButton.cancelParam = null;
                m_kAlertWithThreeButton.alert.SetActiveExt( false);
                m_kAlertLayer.SetActiveExt( false);
                break;
        }

        STATE = ALERT_STATE.NO_ALERT;
    }
    #endregion

    #region NinjaFunctions

    /// <summary>
    /// Routes through the two-button cancel handler whatever is showing. It runs the two-button
    /// cancelCallback if one is stored, then animates out the button alert STATE names; a countdown
    /// alert stays on screen because AlertTweenOut returns for that state.
    /// </summary>
    public void CloseAlert()
    {
        OnCancelOfAlert2Click();
    }
    #endregion
}
