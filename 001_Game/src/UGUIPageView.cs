// 引擎UGUI组件改造类
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine.UI;

/// <summary>
/// 翻页组件，通过滑动切换页面
/// </summary>
public class UGUIPageView : MonoBehaviour
{
    /// <summary>
    /// Takes no arguments; listeners read m_iCurrentPage to learn the new page.
    /// </summary>
    public delegate void OnPageChange();//翻页事件监听方法

    /// <summary>
    /// Compared by string equality in TurnPage and SwapPage; any other value for SwapDirection
    /// makes swipes do nothing.
    /// </summary>
    public const string VERTICAL = "vertical";
    public const string HORIZONTAL = "horizontal";

    //翻页事件
    private OnPageChange onPageChange;

	//成员变量

    /// <summary>
    /// 滑动方向
    /// </summary>
    string m_bDirection = HORIZONTAL;
    /// <summary>
    /// 翻页页面模版gameobject
    /// </summary>
    GameObject m_kTemplatePage;
    /// <summary>
    /// 翻页页面RectTransform列表
    /// </summary>
    List<RectTransform> m_listPageList;
    /// <summary>
    /// 当前页码
    /// </summary>
    public int m_iCurrentPage;

    //翻页交换起点坐标
    Vector3 m_vec3StartPoint;
    //翻页交换终点坐标
    Vector3 m_vec3EndPoint;
    //起点终点向量
    Vector3 m_vec3Delta;


    /// <summary>
    /// 是否是有效翻页，当发生滑动操作时，判断点击位置是否滑动区域上，如果不是，就忽略点击事件
    /// </summary>
    bool m_bDragValid;

    ///是否在进行翻页交换
    bool m_bSwappingPage0 = false;
    /// <summary>
    /// The two flags are cleared separately, each when one of the two page tweens completes; input
    /// is ignored until both are false.
    /// </summary>
    bool m_bSwappingPage1 = false;

    ///是否使用Tween滑动效果
    bool m_bTweenSwap = true;
    //交换时间按
    float m_fSwapDuration = 0.15f;

    /// <summary>
    /// Captured once in Awake from the view's rect and used as the distance a page moves in
    /// SwapPage; later resizes do not update them.
    /// </summary>
    float m_fViewWidth;

    float m_fViewHeight;

    #region 生命周期函数

    void Awake() 
	{
		m_listPageList = new List<RectTransform>();
        // A child named Template must exist; it stays hidden and serves only as the source that
        // AddPage clones.
        m_kTemplatePage = this.gameObject.transform.FindChild("Template").gameObject;
        m_kTemplatePage.SetActiveExt(false);
        //将页面大小统一为组件大小
        m_fViewWidth = this.gameObject.GetComponent<RectTransform>().rect.width;
        m_fViewHeight = this.gameObject.GetComponent<RectTransform>().rect.height;
        //初始化页码
        m_iCurrentPage = 0;    
        // Pages are 1-based: AddPage sees an empty list and sets m_iCurrentPage to 1, overriding
        // the 0 set above.
        this.AddPage();
	}

	// Use this for initialization
	void Start () 
	{

	}//Start()

	// Update is called once per frame
	void Update () {
        //左键按下记录起始坐标，以鼠标是否滑动来判断该次操作是否有效
        if (Input.GetMouseButtonDown(0))
        {
            m_vec3StartPoint = Input.mousePosition;
            m_bDragValid = CheckMousePositionValid(m_vec3StartPoint);
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A release while either swap tween is still running is dropped, so a page cannot be
            // turned mid-animation.
            if (m_bDragValid && !m_bSwappingPage0 && !m_bSwappingPage1)
            {
                m_vec3EndPoint = Input.mousePosition;
                m_vec3Delta = m_vec3EndPoint - m_vec3StartPoint;
                TurnPage(m_vec3Delta);
            }
            // Cleared on every release so a later button-up without a fresh press cannot trigger a
            // turn.
            m_bDragValid = false;
        }
    }//Update()

    #endregion

#region 自定义public方法

    /// <summary>
    /// 翻页属性是否使用tween动画
    /// </summary>
    public bool TweenActive
    {
        get
        {
            return m_bTweenSwap;
        }
        set
        {
            m_bTweenSwap = value;
        }
    }

    /// <summary>
    /// 翻页动画使用的时间(秒)
    /// </summary>
    public float TweenDuration
    {
        get
        {
            return m_fSwapDuration;
        }
        set
        {
            m_fSwapDuration = value;
        }
    }

    /// <summary>
    /// 翻页组件的滑动方向
    /// </summary>
    public string SwapDirection
    {
        get
        {
            return m_bDirection;
        }
        set
        {
            m_bDirection = value;
        }
    }

    /// <summary>
    /// 翻页事件监听器
    /// </summary>
    public void AddEventListener(OnPageChange eventCallback)
    {
        // Multicast delegate: adding the same callback twice makes it run twice per page change.
        onPageChange += eventCallback;
    }

    public void RemoveEventListener(OnPageChange eventCallback)
    {
        onPageChange -= eventCallback;
    }

    /// <summary>  
    /// 增加页面
    /// </summary>  
    public void AddPage() 
	{
        // Appends a batch of 10 clones after the existing pages; startIdx offsets the indexing so
        // repeat calls extend the list rather than overwrite it.
        int startIdx = m_listPageList.Count;
        if (startIdx == 0)
		    m_iCurrentPage = 1;
        int pageCnt = 10;   
        for (int i = 0; i < pageCnt; i++)
        {
            m_listPageList.Add((GameObjectExt.Instantiate(m_kTemplatePage) as GameObject).GetComponent<RectTransform>());
            m_listPageList[startIdx + i].SetParentExt(this.gameObject.GetComponent<RectTransform>(), false);
            //索引为0的页码初始主，索引大于0的页码在坐标上按正确顺序排列
            if (startIdx + i != 0)
            {
                // Every page except the first is parked one view width to the right, e.g. x = 800
                // for an 800-wide view, so all waiting pages share the same off-screen slot.
                m_listPageList[startIdx + i].GetComponent<RectTransform>().anchoredPosition = new Vector2(m_fViewWidth, 0); //右移一屏的宽度
            }
        }
        // Clones copy the template's inactive state, so the first page is explicitly activated.
        m_listPageList[0].gameObject.SetActiveExt(true);
    }

	/// <summary>  
	/// 取消页面
	/// </summary>  
	public void RemovePage()
	{
	}

    /// <summary>
    /// 通过页码取得页面对象
    /// </summary>
    public GameObject GetPageByIdx(int idx)
    {
        //页码检查
        if (idx > m_listPageList.Count)
        {
            return null;
        }

        // idx is 1-based like m_iCurrentPage: idx 1 returns the first page, idx equal to Count the
        // last.
        return m_listPageList[idx-1].gameObject;
    }
#endregion



#region 自定义private方法

    /// <summary>
    /// 检查点击坐标是否是翻页组件上的有效点击坐标
    /// 默认点击全屏有效
    /// </summary>
    bool CheckMousePositionValid(Vector3 position)
    {
        // Every press counts as a swipe start, wherever it lands.
        return true;
    }

    // 根据滑动方向和滑动距离进行翻页
    void TurnPage(Vector3 mouseDelta)
    {
        // Drags of 10 pixels or less along the active axis are ignored. Vertically, dragging down
        // goes back and up goes forward; horizontally, dragging left goes forward and right goes
        // back. The bounds checks keep the page within 1..Count.
        if (m_bDirection == VERTICAL)
        {
            if (Mathf.Abs(mouseDelta.y) > 10)
            {
                if (mouseDelta.y < 0)
                {
                    if ((m_iCurrentPage - 1) <= 0)
                    {
                        return;
                    }
                    SwapPage(-1);
                }
                else if (mouseDelta.y > 0)
                {
                    if ((m_iCurrentPage + 1) > m_listPageList.Count)
                    {
                        return;
                    }
                    SwapPage(1);
                }
            }
        }
        else if (m_bDirection == HORIZONTAL)
        {
            if (Mathf.Abs(mouseDelta.x) > 10)
            {
                if (mouseDelta.x < 0)
                {
                    if ((m_iCurrentPage + 1) > m_listPageList.Count)
                    {
                        return;
                    }
                    SwapPage(1);
                }
                else if (mouseDelta.x > 0)
                {
                    if ((m_iCurrentPage - 1) <= 0)
                    {
                        return;
                    }
                    SwapPage(-1);
                }
            }
        }

    }

    /// <summary>
    /// 进行翻页
    /// </summary>
    /// <param name="cmd"></param>
    void SwapPage(int cmd)
    {
        // Example: on page 1 with cmd 1, m_iCurrentPage becomes 2, outObj is list index 0 and
        // inObj is list index 1; with cmd -1 from page 2 the roles reverse.
        m_iCurrentPage += cmd;
        var outObj = m_listPageList[m_iCurrentPage - cmd - 1].gameObject;
        GameObject inObj = m_listPageList[m_iCurrentPage - 1].gameObject;

        //计算翻页需要滑动的位置向量
        var vec = Vector3.zero;
        if (m_bDirection == VERTICAL)
        {
            // Vertically the leaving page moves up when going forward (cmd 1) and down when going
            // back; horizontally it moves left by one width going forward, e.g. -800 for an
            // 800-wide view.
            vec = new Vector3(0, cmd * m_fViewHeight, 0);
        }
        else if (m_bDirection == HORIZONTAL)
        {
            vec = new Vector3(-cmd * m_fViewWidth, 0, 0);
        }

        // The change event at the end fires right after the tweens start, not when they finish.
        if (m_bTweenSwap)
        {
            
            // outObj is sent to the view's position offset by vec, inObj to the view's position
            // itself; both use world-space DOMove.
            var tweener1 = outObj.GetComponent<RectTransform>().DOMove(this.gameObject.transform.position + vec, m_fSwapDuration);
            var tweener2 = inObj.GetComponent<RectTransform>().DOMove(this.gameObject.transform.position, m_fSwapDuration);
            // SetUpdate(true) runs the tweens on unscaled time, so they still play when
            // Time.timeScale is 0.
            tweener1.SetUpdate(true);
            tweener2.SetUpdate(true);
            tweener1.SetEase(Ease.Linear);
            tweener2.SetEase(Ease.Linear);
            
            m_bSwappingPage0 = true;
            m_bSwappingPage1 = true;

            inObj.SetActiveExt(true);
            //Tween播放完成之后再关掉被翻页的对象，这样来避免翻出来的页面布局立马更新的问题
            tweener1.OnComplete(delegate { outObj.SetActiveExt(false); m_bSwappingPage0 = false; ; });
            tweener2.OnComplete(delegate { m_bSwappingPage1 = false; });
            
        }
        else
        {
            // Without tweening the swap is instant and uses anchoredPosition, placing the leaving
            // page at vec relative to its anchor.
            outObj.SetActiveExt(false);
            outObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(vec.x, vec.y);
            inObj.SetActiveExt(true);
            inObj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
        //抛出页码改变的事件
        if (onPageChange != null)
            onPageChange();
    }


#endregion
}
