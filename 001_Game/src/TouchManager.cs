/*
 * Tracks at most two screen touches: one on the left half for the movement joystick and one on the
 * right half for registered buttons, and passes their updates to the assigned callbacks. Run finds
 * or adds an Updater on the current scene's touch node. Resume and Pause then hook or unhook
 * OnUpdate, which reads real touches, or OnGUI, which builds touches from mouse events in the
 * Unity editor. Both paths fill the left and right slots with TouchExt objects taken from a pool.
 * DeleteTouch returns ended or canceled touches to that pool.
 */
using UnityEngine;
using Engine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

public class TouchManager : Singleton<TouchManager>
{
    //左侧触摸点状态信息
    TouchExt m_kLeftTouch = null;

    //右侧触摸点状态信息
    TouchExt m_kRightTouch = null;

    /// <summary>
    /// Receives the tracked touch state and the object the touch is bound to (left: the selected UI
    /// object at press; right: the hit button).
    /// </summary>
    public delegate void TouchCallBack(TouchExt kTouch, GameObject kGO);

    //左侧触摸点回调
    public TouchCallBack leftTouchCallBack = null;

    //右侧触摸点回调
    public TouchCallBack rightTouchCallBack = null;

    //屏幕触摸点状态信息池
    private Queue<TouchExt> m_kTouchExtPools = null;

    //实际屏幕分辨率和UI分辨率之间比值
    private readonly float m_fScale = 1.0f;

    //调度更新器
    Updater m_updater = null;

    /// <summary>
    /// Holds the most recent mouse sample that OnGUI queued.
    /// </summary>
    TouchExt kTempTouchExt = null;

    //Touch是否在启用中
    bool m_bShouldBeRunning = false;
	//左摇杆默认位置
	Vector2 m_FirstPostion = Vector2.zero;

    //右侧触摸点当前具体对象
    GameObject m_kRightGO = null;

    //左侧触摸点当前具体对象
    GameObject m_kLeftGO = null;

#region for PC Test Start
	/// <summary>
	/// These flags let OnGUI turn separate mouse events into one continuous touch with Began,
	/// Stationary, Moved and Ended phases.
	/// </summary>
	public bool m_bIsMouseDown = false;
    bool m_bIsFirstMouseDown = false;
    bool m_bPreframeWasMouseDrag = false;
#endregion for PC Test End

	/// <summary>
	/// The touch that the mouse currently drives in OnGUI; phase changes on later events are
	/// written into this object.
	/// </summary>
	private TouchExt m_kCurTouchExt = null;
	private List<ButtonInfo> m_rightBtnList = null;
	/// <summary>
	/// 初始化Touch
	/// </summary>
	public TouchManager()
	{
		m_fScale = Screen.width / GameTools.DEFAULT_SCREEN_WIDTH;
        m_kTouchExtPools = new Queue<TouchExt>();
		m_rightBtnList = new List<ButtonInfo>();
        m_kTouchExtQueue = new Queue<TouchExt>();
		// The default left joystick position, scaled to screen pixels; OnGUI measures drag
		// direction from it.
		m_FirstPostion = MoveController.JOYSTICK_LEFT_DEFAULT_POSITION * m_fScale;
    }

	/// <summary>
	/// 注册界面右侧按钮对象，用于射线检测
	/// </summary>
	/// <param name="btnGameObject">按钮对象</param>
	/// <param name="btnCenterPos">左下角为原点的按钮贴图中心坐标</param>
	/// <param name="btnWidth">按钮宽度</param>
	/// <param name="btnHeight">按钮高度</param>
	public void RegisterRightButton(GameObject btnGameObject, Vector2 btnCenterPos, float btnWidth, float btnHeight)
	{
		// A button that is already registered is ignored, so registering again does not change its
		// stored center or size.
		int nCount = m_rightBtnList.Count;
		for (int i = 0; i < nCount; i++)
		{
			if (m_rightBtnList[i].gameObject == btnGameObject)
			{
				return;
			}
		}

		ButtonInfo info = new ButtonInfo();
		info.gameObject = btnGameObject;
		// Only the center is scaled to screen pixels. The width and height stay as passed, and
		// FindTouchObject compares distances in design units.
		info.centerPos = btnCenterPos * m_fScale;
		info.halfWidth = btnWidth * 0.5f;
		info.halfHeight = btnHeight * 0.5f;
		// The hit area is a circle that uses the smaller half-size, for example 120 by 80 gives
		// radius 40 and radiusSquare 1600.
		float r = Mathf.Min(info.halfWidth, info.halfHeight);
		info.radiusSquare = r * r;
		m_rightBtnList.Add(info);
	}


    /// <summary>
    /// 启动，关闭Touch
    /// </summary>
    /// <param name="bRun">启动还是关闭</param>
	public void Run(bool bRun = true)
    {
        // The updater is found once and cached until Clear. With no current scene and no cached
        // updater, the call does nothing at all.
        if (m_updater == null)
        {
            if (SceneController.Instance.CurrentScene == null)
                return;

            Transform kTran = SceneController.Instance.CurrentScene.TouchUpdater;
            m_updater = kTran.gameObject.GetComponent<Updater>();
            if (m_updater == null)
            {
                m_updater = kTran.gameObject.AddComponent<Updater>();
            }
        }

        if (bRun)
        {
            // The flag must be true before Resume, because Resume returns early while it is false.
            m_bShouldBeRunning = bRun;
            Resume();
        }
        else
        {
            // Pause runs before the flag is cleared, since Pause needs the flag still set to
            // unsubscribe. Clear then drops the updater and both callbacks, so they must be set
            // again after the next Run(true).
            Pause();
            m_bShouldBeRunning = bRun;
            Clear();
        }
    }

    //暂停处理
    public void Pause()
    {
        // m_bIsOn keeps the handler from being removed twice; it also stops the joystick-end calls
        // when touch is already off.
        if (!m_bShouldBeRunning||!m_bIsOn)
        {
            return;
        }
        m_bIsOn = false;

        // The editor gets mouse-driven OnGUI and other platforms get OnUpdate, so only one of the
        // two input paths is hooked at a time.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            m_updater.onGUI -= OnGUI;
        }
        else
        {
            m_updater.onUpdate -= OnUpdate;
        }

        // Ends both joysticks so a touch in progress does not leave movement stuck after pausing.
        MoveController.Instance.RightJoyEnd();
        MoveController.Instance.LeftTouchUpHandle();
    }

    //恢复处理
    public void Resume()
    {
        // Checking m_bIsOn keeps the same handler from being added twice.
        if (!m_bShouldBeRunning || m_bIsOn)
        {
            return;
        }
        m_bIsOn = true;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            m_updater.onGUI += OnGUI;
        }
        else
        {
            m_updater.onUpdate += OnUpdate;
        }
    }

   bool m_bIsOn = false;
    public Queue<TouchExt> m_kTouchExtQueue;
    public void OnUpdate(float dt)
    {
        //1.点击位置是否是之前正在点击的地方
        GameObject kGO = EventSystem.current.currentSelectedGameObject;
        // Counts touches handled this frame; once two are counted, any further touches are
        // skipped.
        int nCnt = 0;
        for (int i = 0; i < Input.touches.Length; i++)
        {
            Touch kTouch = Input.touches[i];
            if (nCnt >= 2)
            {
                continue;
            }
            if (m_kLeftTouch != null && m_kLeftTouch.fingerId == kTouch.fingerId)
            {
                // A tracked left finger is forwarded on every frame it appears, using the object
                // captured when it began.
                m_kLeftTouch.SetTouch(kTouch);
                this.CallLeftTouch(m_kLeftTouch, m_kLeftGO);
                nCnt++;
            }
            else if (m_kRightTouch != null && m_kRightTouch.fingerId == kTouch.fingerId)
            {
                // A tracked right finger is forwarded only outside its Began phase and only while
                // it is bound to a button; AddFingerTouch already dispatched the press.
                if (kTouch.phase != TouchPhase.Began && m_kRightGO != null)
                {
                    m_kRightTouch.SetTouch(kTouch);
                    this.CallRightTouch(m_kRightTouch, m_kRightGO);
                }
                nCnt++;
            }
            else
            {
				// An unknown finger can only start tracking at its Began phase; a finger that is
				// already moving is ignored.
				if(kTouch.phase != TouchPhase.Began)
				{
					continue;
				}

				nCnt += this.AddFingerTouch(kTouch, kGO) ? 1 : 0;
            }
        }
        this.DeleteTouch();
    }

    void CallLeftTouch(TouchExt kTouch, GameObject kGO)
    {
		// Left callbacks fire only when the bound object is named UGUIFinger; touches starting on
		// any other UI object are tracked but not passed on.
		if (kGO == null || !kGO.name.Equals("UGUIFinger")) return;
	

        if (leftTouchCallBack != null)
        {
            leftTouchCallBack(kTouch, kGO);
        }
    }

    void CallRightTouch(TouchExt kTouch, GameObject kGO)
    {
        // In city scenes right-side touches are tracked but never reach the callback.
        if (SCENE_TYPE.IsCityScene(DataEntry.roleModel.SceneType))//城镇不进行触碰
            return;
        if (rightTouchCallBack != null)
        {
            rightTouchCallBack(kTouch, kGO);
        }
    }
        

    bool AddFingerTouch(Touch kTouch, GameObject kGO)
    {
        // The side is chosen by the press position. A left press takes the left slot only if it is
        // free. A right press is tracked only if it lands on a registered button.
        if (kTouch.position.x < Screen.width / 2)
        {
            if (m_kLeftTouch == null)
            {
                m_kLeftTouch = GetTouchExt(kTouch);
                m_kLeftGO = kGO;
                CallLeftTouch(m_kLeftTouch, kGO);
                return true;
            }
        }
        else
        {
            if (m_kRightTouch == null)
            {
                m_kRightGO = FindTouchObject(kTouch.position);
                if(m_kRightGO != null)
                {
                    m_kRightTouch = GetTouchExt(kTouch);
                    CallRightTouch(m_kRightTouch, m_kRightGO);
                    return true;
                } 
            }
        }
        return false;
    }

	private GameObject FindTouchObject(Vector2 pos)
	{
		int nCount = m_rightBtnList.Count;
		if (nCount == 0)
		{
			return null;
		}
        // The touch is converted to design units separately per axis. The stored center is divided
        // by m_fScale back to design units. For example, with the screen twice the design size on
        // both axes, a touch at (1600, 400) becomes (800, 200), and a button registered at (820,
        // 210) is 500 squared away, inside a radius of 40.
        float scaleX = Screen.width / GameTools.DEFAULT_SCREEN_WIDTH;
        float scaleY = Screen.height / GameTools.DEFAULT_SCREEN_HEIGHT;
        float x = pos.x / scaleX;
        float y = pos.y / scaleY;
        
		for (int i = 0; i < nCount; i++)
		{
			ButtonInfo info = m_rightBtnList[i];
			Vector2 btnPos = info.centerPos/m_fScale;

			float deltaX = btnPos.x - x;
			float deltaY = btnPos.y - y;
			if (deltaX * deltaX + deltaY * deltaY < info.radiusSquare)
			{
				// The first button in registration order that is hit and active wins; a hit on an
				// inactive or missing button lets the search continue.
				if (info.gameObject != null && info.gameObject.activeSelf)
				{
					return info.gameObject;
				}
			}
		}

		return null;
	}


    void OnGUI(float dt)
    { 
        Event e = Event.current;
        // Only mouse events, repaints, or any event while the button is held are processed.
        if (!e.isMouse && !m_bIsMouseDown && e.type != EventType.Repaint)
        { 
            return;
        }
        //PC
        Vector2 v2 = Input.mousePosition;
        GameObject kGO = EventSystem.current.currentSelectedGameObject;
        TouchExt kTouch = null;
        switch (e.type)
        {
            case EventType.MouseDown:
                m_bIsFirstMouseDown = true;
                m_bIsMouseDown = true;
                // A new press discards earlier queued samples. It returns without dispatching; the
                // touch object is created on the next Repaint.
                m_kTouchExtQueue.Clear();
                kTempTouchExt = GetTouchExt();
                kTempTouchExt.phase = TouchPhase.Began;
                kTempTouchExt.position = v2;
                m_kTouchExtQueue.Enqueue(kTempTouchExt);
                return;
            case EventType.Repaint:
                // A Repaint that follows a drag is skipped, so the Moved phase set by the drag is
                // not overwritten with Stationary before it is dispatched.
                if (m_bPreframeWasMouseDrag)
                {
                    m_bPreframeWasMouseDrag = false;
                    return;
                }
                if (m_bIsFirstMouseDown)
                {
                    // The slot is picked by the X position at the first Repaint after the press,
                    // and that TouchExt stays the current one until release.
                    if (v2.x < Screen.width / 2)
                    {
                        m_kLeftTouch = GetTouchExt();
                        kTouch = m_kLeftTouch;
                    }
                    else
                    {
                        m_kRightTouch = GetTouchExt();
                        kTouch = m_kRightTouch;
                    }
                    m_kCurTouchExt = kTouch;
                    kTouch.phase = TouchPhase.Began;
                    m_bIsFirstMouseDown = false;
                }
                else if (m_bIsMouseDown)
                {
                    m_kCurTouchExt.phase = TouchPhase.Stationary;
                    kTouch = m_kCurTouchExt;
                }
                else
                {
                    return;
                }
                break;
            case EventType.MouseDrag:
                //进入到Drag里面，帧数是Up帧数的后一帧，导致Down吞了，Preframe的Up位置拖拽
                m_bPreframeWasMouseDrag = true;
                if (m_kCurTouchExt != null)
                {
                    kTouch = m_kCurTouchExt;
                    kTouch.phase = TouchPhase.Moved;
                    kTouch.position = v2;
                    // Direction is measured from the default joystick position, for example a
                    // default of (150, 150) and a mouse at (250, 150) give (1, 0).
                    kTouch.direction = (v2 - m_FirstPostion).normalized;
                    kTempTouchExt = GetTouchExt();
                    kTempTouchExt.phase = TouchPhase.Moved;
                    kTempTouchExt.position = v2;
                    m_kTouchExtQueue.Enqueue(kTempTouchExt);
                }
                break;
            case EventType.MouseUp:
                m_bIsFirstMouseDown = false;
                m_bIsMouseDown = false;
                m_bPreframeWasMouseDrag = false;
                if (m_kCurTouchExt != null)
                {
                    kTouch = m_kCurTouchExt;
                    kTouch.phase = TouchPhase.Ended;
                    kTouch.position = v2;
                    kTempTouchExt = GetTouchExt();
                    kTempTouchExt.phase = TouchPhase.Moved;
                    kTempTouchExt.position = v2;
                    m_kTouchExtQueue.Enqueue(kTempTouchExt);
                    // Direction is reset on release so no movement direction remains on the ended
                    // touch.
                    kTouch.direction = Vector2.zero;
                }
                break;
                 case EventType.MouseMove:
                break;
        }
        if (kTouch != null)
        {
            kTouch.tapCount = e.clickCount;
            kTouch.position = v2;
            // AnalysisTouch dispatches the touch, and DeleteTouch then returns it to the pool if
            // it has ended.
            this.AnalysisTouch(kTouch, kGO);
            DeleteTouch();
        }
    }
    void AnalysisTouch(TouchExt kTouchExt, GameObject kGO)
    {
        //左手
        if (kTouchExt.position.x < Screen.width / 2)
        {
            //没有左触点，并且触摸类型为Began，并且和右侧触摸使用不同的TouchExt则认为是左运动触摸target0
            if (m_kLeftTouch == null && kTouchExt.phase == TouchPhase.Began && m_kRightTouch != kTouchExt)
            {
                m_kLeftTouch = kTouchExt;
            }

            //触发左侧回调
            if (m_kLeftTouch == kTouchExt)
            {
                CallLeftTouch(kTouchExt, kGO);
            }
            else if (m_kRightTouch == kTouchExt)
            {
                CallRightTouch(kTouchExt, kGO);
            }
        }
        else
        {
            //没有右侧触摸点，并且触摸类型为Began，并且和左侧不使用同一个TouchExt则认为是右触摸点
            if (m_kRightTouch == null && kTouchExt.phase == TouchPhase.Began && m_kLeftTouch != kTouchExt)
            {
                m_kRightTouch = kTouchExt;
            }
            if (m_kRightTouch == kTouchExt)
            {
                CallRightTouch(kTouchExt, kGO);
            }
            else if (m_kLeftTouch == kTouchExt)
            {
                CallLeftTouch(kTouchExt, kGO);
            }
        }
    }
    //删除无用
    void DeleteTouch()
    {
        // Ended or canceled touches go back to the pool and their slot and bound object are
        // cleared, so the next press can take that side again.
        if (m_kLeftTouch != null && (m_kLeftTouch.phase == TouchPhase.Ended || m_kLeftTouch.phase == TouchPhase.Canceled))
        {
            m_kTouchExtPools.Enqueue(m_kLeftTouch);
            m_kLeftTouch = null;
            m_kLeftGO = null;
        }

        if (m_kRightTouch != null && (m_kRightTouch.phase == TouchPhase.Ended || m_kRightTouch.phase == TouchPhase.Canceled))
        {
            m_kTouchExtPools.Enqueue(m_kRightTouch);
            m_kRightTouch = null;
			m_kRightGO = null;
        }
    }
    TouchExt GetTouchExt()
    {
        // Pooled objects are returned without resetting, so callers must set phase and position
        // themselves.
        if (m_kTouchExtPools.Count > 0)
        {
            TouchExt ext = m_kTouchExtPools.Dequeue();
            return ext;
        }
        return new TouchExt();
    }
    TouchExt GetTouchExt(Touch kTouch)
    {
        if (m_kTouchExtPools.Count > 0)
        {
            TouchExt ext = m_kTouchExtPools.Dequeue();
            // SetTouch overwrites the reused object with the new touch's data.
            ext.SetTouch(kTouch);
            return ext;
        }
        return new TouchExt(kTouch);
    }

    void Clear()
    {
        // Dropping the updater makes the next Run look it up again in whatever scene is current.
        m_updater = null;
        m_kRightGO = null;
        m_kLeftGO = null;
        m_kLeftTouch = null;
        m_kRightTouch = null;
        leftTouchCallBack = null;
        rightTouchCallBack = null;
    }
}
