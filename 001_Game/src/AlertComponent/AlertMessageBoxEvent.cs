/*
 * Holds the UI handles and callbacks for four kinds of alert dialog: one button, two buttons,
 * three buttons, and one with a countdown. Each struct groups the dialog's root object, its
 * RectTransform, its buttons and text labels, and an AlertManager.ALERT_CALLBACK for each outcome.
 * Each callback is paired with a System.Object param. The structs carry fields only and no logic
 * of their own.
 */
namespace AlertComponent                                    /// 弹出组件
{
    /// <summary>
    /// Each callback field pairs with the param field of the same prefix, for example
    /// confirmCallback with confirmParam.
    /// </summary>
    struct AlertWithTwoButton                               /// 两按钮
    {
        public UnityEngine.GameObject alert;
        public UnityEngine.GameObject titleGo;
        public UnityEngine.RectTransform alertTrans;
        public UnityEngine.UI.Button confirm;
        public UnityEngine.UI.Button cancel;
        public UnityEngine.UI.Button close;
        public UnityEngine.UI.Text confirmText;
        public UnityEngine.UI.Text cancelText;
        public UnityEngine.UI.Text message;
        public UnityEngine.UI.Text title;
        public AlertManager.ALERT_CALLBACK confirmCallback;
        public AlertManager.ALERT_CALLBACK cancelCallback;
        public System.Object confirmParam;
        public System.Object cancelParam;
    }

    struct AlertWithOneButton                               /// 单按钮
    {
        public UnityEngine.GameObject alert;
        public UnityEngine.GameObject titleGo;
        public UnityEngine.RectTransform alertTrans;
        public UnityEngine.UI.Button confirm;
        public UnityEngine.UI.Button close;
        public UnityEngine.UI.Text confirmText;
        public UnityEngine.UI.Text message;
        public UnityEngine.UI.Text title;
        public AlertManager.ALERT_CALLBACK confirmCallback;
        public System.Object confirmParam;
    }

    struct AlertWithThreeButton                            /// 三按钮
    {
        public UnityEngine.GameObject alert;
        public UnityEngine.GameObject titleGo;
        public UnityEngine.RectTransform alertTrans;
        public UnityEngine.UI.Button btn1;
        public UnityEngine.UI.Button btn2;
        public UnityEngine.UI.Button btn3;
        public UnityEngine.UI.Button close;
        public UnityEngine.UI.Text btn1Text;
        public UnityEngine.UI.Text btn2Text;
        public UnityEngine.UI.Text btn3Text;
        public UnityEngine.UI.Text message;
        public UnityEngine.UI.Text title;
        public AlertManager.ALERT_CALLBACK fun1Callback;
        public AlertManager.ALERT_CALLBACK fun2Callback;
        public AlertManager.ALERT_CALLBACK fun3Callback;
        /// <summary>
        /// cancelCallback has no matching button among btn1 to btn3; the only other button in this
        /// struct is close.
        /// </summary>
        public AlertManager.ALERT_CALLBACK cancelCallback;
        public System.Object fun1Param;
        public System.Object fun2Param;
        public System.Object fun3Param;
        public System.Object cancelParam;
    }

    struct AlertWithCountDown                               /// 带倒计时按钮十秒后消失,十秒之内需要点击按钮
    {
        public UnityEngine.GameObject alert;
        public UnityEngine.RectTransform alertTrans;
        public UnityEngine.UI.Button confirm;
        public UnityEngine.UI.Button cancel;
        public UnityEngine.UI.Text confirmText;
        public UnityEngine.UI.Text cancelText;
        /// <summary>
        /// This dialog has two message labels, message0 and message1, where the others have one,
        /// and it has no title or close button.
        /// </summary>
        public UnityEngine.UI.Text message0;
        public UnityEngine.UI.Text message1;
        public UnityEngine.UI.Text countDownText;
        public AlertManager.ALERT_CALLBACK confirmCallback;
        public AlertManager.ALERT_CALLBACK cancelCallback;
        /// <summary>
        /// timeOutCallback with timeOutParam is a third outcome beside confirm and cancel;
        /// countDownSecs below holds the length as a float.
        /// </summary>
        public AlertManager.ALERT_CALLBACK timeOutCallback;
        public System.Object confirmParam;
        public System.Object cancelParam;
        public System.Object timeOutParam;
        public float countDownSecs;
        public COUNTDOWN_ALERT_STYLE style;
    }
}
