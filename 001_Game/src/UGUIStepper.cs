/*
 * Drives a page stepper: Awake finds two buttons and two text labels among the children by the
 * names in UGUIExtendComponentName, wires the buttons to step the value by one, and starts at 1 of
 * 1. Button steps stay within 1..maximum, refresh the current-page label, then notify listeners.
 * SetStepperInfo sets both value and maximum without notifying, while the value setter notifies
 * only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UGUIExtend;

/// <summary>
/// 步进控件
/// </summary>
class UGUIStepper : MonoBehaviour
{
    public delegate void EventCallback();//自定义的回调函数签名

    Text m_txtCurrentPage;  //当前页码
    Text m_txtMaxiumPage;   //最大页码
    int m_iValue;           //当前值（页码）
    int m_iMaxium;          //最大值（页码）
    Button m_btnPrev;       //向前按钮
    Button m_btnNext;       //向后按钮

    /// <summary>
    /// Multicast; every registered callback runs on each change with no arguments, so listeners
    /// read value themselves.
    /// </summary>
    EventCallback m_kValueChange;

    int m_iListenerCnt; //监听器数量
     
    void Awake()
    {
        //取得组件引用
        GameObject tmpgo = this.gameObject.transform.FindChild(UGUIExtendComponentName.STEPPER_BTNNEXT).gameObject;
        m_btnNext = tmpgo.GetComponent<Button>();
        tmpgo = this.gameObject.transform.FindChild(UGUIExtendComponentName.STEPPER_BTNPREV).gameObject;
        m_btnPrev = tmpgo.GetComponent<Button>();
        tmpgo = this.gameObject.transform.FindChild(UGUIExtendComponentName.STEPPER_TXTCURRENT).gameObject;
        m_txtCurrentPage = tmpgo.GetComponent<Text>();
        tmpgo = this.gameObject.transform.FindChild(UGUIExtendComponentName.STEPPER_TXTMAXIUM).gameObject;
        m_txtMaxiumPage = tmpgo.GetComponent<Text>();

        //添加Button事件监听器
        m_btnNext.onClick.AddListener(this.OnNextClick);
        m_btnPrev.onClick.AddListener(this.OnPrevClick);
        //设定监听器数量
        m_iListenerCnt = 0;

        //默认设定值为1
        this.SetStepperInfo(1, 1);
    }
    //设定值（显示到文字组件上）
    public void SetStepperInfo(int current, int maxium)
    {
        m_iValue = current;
        m_iMaxium = maxium;
        m_txtCurrentPage.text = current.ToString();
        m_txtMaxiumPage.text = maxium.ToString();
    }

#region 方法

    //添加监听器
    public void AddEventListener(EventCallback eventCallback)
    {
        m_kValueChange += eventCallback;
        // Counts calls, not distinct callbacks: adding the same callback twice counts 2.
        m_iListenerCnt++;
    }
    //删除监听器
    public void RemoveEventListener(EventCallback eventCallback)
    {
        m_kValueChange -= eventCallback;
        // Decrements on every call, whether or not the callback was registered.
        m_iListenerCnt--;
    }

    //向前按钮被点击
    void OnPrevClick()
    {
        // At value 1 the press is ignored, so the minimum is 1.
        if ((m_iValue - 1) <= 0)
        {
            return;
        }
        m_iValue -= 1;
        //刷新页面设定值
        m_txtCurrentPage.text = m_iValue.ToString();
        //抛出值变化事件
        if (m_kValueChange != null)
            m_kValueChange();
    }

    //向后按钮被点击
    void OnNextClick()
    {
        // At a value equal to the maximum the press is ignored; e.g. at 5 of 5, Next does nothing.
        if ((m_iValue + 1) > m_iMaxium)
        {
            return;
        }
        m_iValue += 1;
        //刷新Label数值
        m_txtCurrentPage.text = m_iValue.ToString();
        //抛出值变化事件
        if (m_kValueChange != null)
            m_kValueChange();
    }
#endregion

#region 属性
    //对外提供一个Value属性
    public int value
    {
        get
        {
            return m_iValue;
        }
        set
        {
            int oldValue = m_iValue;
            // Unlike the buttons, the setter applies no bounds check and leaves the maximum label
            // untouched.
            m_iValue = value;
            m_txtCurrentPage.text = value.ToString();
            if (oldValue != value && m_kValueChange != null)
            {
                m_kValueChange();
            }
        }
    }

    //监听器数量
    public int listenerCount
    {
        get
        {
            return m_iListenerCnt;
        }
    }
    #endregion
}
