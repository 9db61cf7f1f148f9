/*
 * Drives the main role from two on-screen joysticks and keeps it pressed to the ground. Run(true)
 * caches the role, registers OnTick and subscribes leftTouch and rightTouch to the touch and key
 * managers; Run(false) undoes this and resets the right stick. A left touch that begins inside a
 * circle around the scaled stick centre arms steering: later moves turn the offset into a unit
 * ground direction, rotated by the camera yaw and passed to DirTo, and release clears it. Right
 * touches on the object named "RightFinger" fire RoleShoot and switch to manual aim past a dead
 * zone. The left stick prefab loads asynchronously, and until it arrives leftTouch and OnTick
 * return early. Scene000_CharaterRotate turns the character-select model in 90-degree steps on
 * horizontal swipes and reports a role index from 0 to 3 to Lua.
 */
using UnityEngine;
using Engine;
using Zaldara.Module.Game;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 人物的移动控制
/// </summary>
public class MoveController : Singleton<MoveController>, ITick
{
    /// <summary>
    /// Reference-resolution position of the left stick; it is used unscaled as the anchored
    /// position, but is multiplied by m_fscale to give the screen-pixel centre for hit tests.
    /// </summary>
    public static readonly Vector2 JOYSTICK_LEFT_DEFAULT_POSITION = new Vector2(170, 170);

    private const float ROTATION_SPEED = 5f * 5;// 正常5，技能战斗10
    private const float WALK_SPEED = 3f;//角色行走速度(单位/s)

    /// <summary>
    /// Left radii are copied into the temp fields and scaled to pixels in the constructor; the
    /// right radii are compared with offsets already converted to reference resolution, so they are
    /// never scaled.
    /// </summary>
    public const float JOYSTICK_LEFT_CLICK_RADIUS = 100;//左摇杆可点击区域
    public const float JOYSTICK_LEFT_MAX_RADIUS = 100f;//左摇杆最大滑动区域
    public const float JOYSTICK_RIGHT_MAX_RADIUS = 80f;//右摇杆最大滑动区域
    public const float JOYSTICK_RIGHT_AUTO_AIM_RADIUS = 60f;//右摇杆瞄准半径

    private EntityMainRole m_role;//控制的角色
    private CharacterController m_kCC;
    private EventSystem m_kEvtSystem;

    private Vector3 m_lastMouseDirection = Vector3.zero;

    private float m_fFirstDownTime = 0f;
    /// <summary>
    /// Starts at 100 and becomes pixels after the constructor multiplies it by m_fscale; it clamps
    /// the left thumb offset.
    /// </summary>
    public float tempJoystickMaxRaduis = 100;
    public float tempJoystickLeftClickRadius = JOYSTICK_LEFT_CLICK_RADIUS;
    public Vector2 tempJoystickLeftDefPos = JOYSTICK_LEFT_DEFAULT_POSITION;
    private Vector2 m_joystickCenterPos = new Vector2();
    /// <summary>
    /// Role height at which OnTick last pushed the controller down; LeftJoystick resets it to -1 so
    /// the next tick can push again at the same height.
    /// </summary>
    private float m_groundL = -1;//蹲地高度
    /// <summary>
    /// Ratio of the real screen width to the reference width, for example 2 on a screen twice as
    /// wide, which turns a 100-unit click radius into 200 pixels.
    /// </summary>
    private readonly float m_fscale;//s屏幕大小缩放

    public MoveController()
    {
        m_fscale = Screen.width / GameTools.DEFAULT_SCREEN_WIDTH;

        tempJoystickMaxRaduis *= m_fscale;
        tempJoystickLeftClickRadius *= m_fscale;
        // Screen-pixel centre, so it can be compared directly with touch positions in
        // IsClickLeftJoystickArea.
        m_joystickCenterPos = tempJoystickLeftDefPos * m_fscale;
        m_joyRightDownPos = Vector2.zero;
        // Starts the bundle download; the joystick fields stay null until downLoadFingerUIComplete
        // runs.
        loadFingerUI();
    }

    void loadFingerUI()
    {
        string strFloder = URLConst.GetUI("UGUIFinger");
        ResourceManager.Instance.DownLoadBundle(strFloder, downLoadFingerUIComplete, (ushort)500);
    }
    void downLoadFingerUIComplete(object userData)
    {
        // Parents the prefab under the root canvas at sibling index 1 and gives it the idle look
        // (0.85 scale, 55% alpha), the same values leftTouch restores on release.
        m_joystick = ResourceManager.GetGameObject(URLConst.GetUI("UGUIFinger"));
        m_joystickTransform = m_joystick.GetComponent<RectTransform>();

        var rootCanvas = GameObject.Find("UGUIRootCanvas");
        UtilsForLua.SetParent(rootCanvas, m_joystick);
        m_joystickTransform.SetSiblingIndex(1);

        var thumb = m_joystick.GetChildObject("thumb");
        m_joystickThumbTransform = thumb.GetComponent<RectTransform>();
        m_joystickThumbCP = thumb.GetComponent<Image>();
        m_joystickThumbCP.color = new Color(1, 1, 1, 0.55f);
        m_joystickThumbTransform.localScale = new Vector3(0.85f, 0.85f, 0.85f);

        var bg = m_joystick.GetChildObject("bg");
        m_joystickBgTransform = bg.GetComponent<RectTransform>();
        m_joystickBgTransform.localScale = new Vector3(0.85f, 0.85f, 0.85f);

        m_joystick.SetActiveExt(true);
        LeftJoyReposition();
        m_kEvtSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
    }
    public void SetActiveJoyStick(bool bo)
    {
        if(m_joystick == null)
        { return; }
        m_joystick.SetActiveExt(bo);
    }
    #region 虚拟左摇杆

    private GameObject m_joystick;
    private RectTransform m_joystickTransform;
    private RectTransform m_joystickBgTransform;
    private RectTransform m_joystickThumbTransform;
    private Image m_joystickBgCP;//背景
    private Image m_joystickThumbCP;//拖拽
    /// <summary>
    /// 判断点击位置是否落入虚拟摇杆激活区域内
    /// </summary>
    /// <param name="kTouch"></param>
    /// <returns></returns>
    private bool IsClickLeftJoystickArea(TouchExt kTouch)
    {
        // Compares squared lengths to avoid a square root; a touch exactly on the radius still
        // counts as inside.
        if (Vector2.SqrMagnitude((kTouch.position - m_joystickCenterPos)) <= tempJoystickLeftClickRadius * tempJoystickLeftClickRadius)
        {
            return true;
        }
        return false;
    }

    private bool m_bIsMouseDown = false;
    private bool m_bIsButtonRollDown = false;
    /// <summary>
    /// 左摇杆触摸响应
    /// </summary>
    /// <param name="kTouch">Touch.</param>
    /// <param name="kGO">K go.</param>
    private void leftTouch(TouchExt kTouch, GameObject kGO)
    {
        // Touches before the prefab loads, while paused, or while the role is unavailable are
        // dropped entirely.
        if (m_role == null || m_joystick == null || GlobalStateManager.IsGamePause())
            return;

        if (RoleStopRespond())
            return;

        // Only a press that begins inside the circle sets m_bIsMouseDown; a touch that starts
        // outside is ignored for the rest of its gesture, because the Moved and Stationary
        // branches need that flag.
        if (kTouch.phase == TouchPhase.Began)
        {
            //如果触摸位置落入左摇杆区域
            if (IsClickLeftJoystickArea(kTouch))
            {
                LeftTouchDownHandle();
                m_joystickThumbTransform.localScale = Vector3.one;
                m_joystickBgTransform.localScale = Vector3.one;
                m_joystickThumbCP.color = new Color(1, 1, 1, 1f);
            }
        }
        else if (kTouch.phase == TouchPhase.Stationary)
        {
            if (!m_bIsMouseDown)
            {
                return;
            }
            // A held, unmoving finger steers only after 0.01 s have passed since the press.
            if (Time.realtimeSinceStartup - m_fFirstDownTime > 0.01f)
            {
                LeftJoystick(kTouch.position);
            }
        }
        else if (kTouch.phase == TouchPhase.Moved)
        {
            if (!m_bIsMouseDown)
            {
                return;
            }

            LeftJoystick(kTouch.position);
        }
        else if (kTouch.phase == TouchPhase.Ended || kTouch.phase == TouchPhase.Canceled)
        {
            // End and cancel always run the release path and the idle styling, even for touches
            // that never armed the stick.
            LeftTouchUpHandle();
            m_joystickThumbTransform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            m_joystickBgTransform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            m_joystickThumbCP.color = new Color(1, 1, 1, 0.55f);
        }
    }
    /// <summary>
    /// Unit world-space direction from the left stick; zero while the stick is idle or the touch
    /// sits exactly on the centre.
    /// </summary>
    public Vector3 m_moveVec = Vector3.zero;
    /// <summary>
    /// 左摇杆按下执行方法
    /// </summary>
    private void LeftTouchDownHandle()
    {
        // Pressing the stick cancels path-following and drops the NPC target, so manual steering
        // takes over.
        m_role.isPath = false;
        m_fFirstDownTime = Time.realtimeSinceStartup;

        EntityMainRole.Instance.m_targetNpc = null;
        m_bIsMouseDown = true;
    }
    /// <summary>
    /// 左摇杆放手执行方法
    /// </summary>
    public void LeftTouchUpHandle()
    {
        // While the role is path-following, a release changes nothing; InterruptPath depends on
        // this by calling this method first and only then setting isPath.
        if (m_role != null && m_role.isPath)
        { return; }

        m_fFirstDownTime = 0;
        m_bIsMouseDown = false;
        m_lastMouseDirection = Vector3.zero;
        m_role.DirTo(Vector3.zero, false);
        // A stop is broadcast only if the stick actually produced movement since the last reset.
        if (m_moveVec != Vector3.zero)
            m_role.BroadcastMoveStop();

        LeftJoyReposition();
        m_moveVec = Vector3.zero;
    }

    private Vector3 m_vRollDirection = Vector3.zero;

    /// <summary>
    /// 左摇杆响应
    /// </summary>
    /// <param name="touchPosition"></param>
    private void LeftJoystick(Vector2 touchPosition)
    {
        // Clears m_groundL and m_moveVec first, so a touch exactly on the centre leaves m_moveVec
        // zero and skips DirTo.
        m_groundL = -1;
        m_moveVec.Set(0, 0, 0);

        var x = touchPosition.x;
        var y = touchPosition.y;

        m_joystick.SetActiveExt(true);

        // Offset in screen pixels; only the thumb visual is clamped, while the direction uses the
        // unclamped offset.
        Vector2 p = new Vector2 { x = x, y = y } - m_joystickCenterPos;
        Vector2 v = Vector2.ClampMagnitude(p, tempJoystickMaxRaduis);

        m_joystickThumbTransform.anchoredPosition = v;
        if (p != Vector2.zero)
        {
            m_lastMouseDirection.x = p.x;
            m_lastMouseDirection.y = 0f;
            m_lastMouseDirection.z = p.y;

            // Turns the stick offset into a world direction relative to the camera. For example,
            // with camera yaw 90 a drag to the right, p=(50,0), becomes (50,0,0), is rotated to
            // (0,0,-50) and is normalized to (0,0,-1). Drag length never affects speed.
            var cameraOy = GameTools.mainCamera.transform.rotation.eulerAngles.y;
            Vector3 newMoveVec = Quaternion.AngleAxis(cameraOy, Vector3.up) * m_lastMouseDirection;
            newMoveVec.Normalize();
            
            m_moveVec = newMoveVec;
            m_role.DirTo(m_moveVec, true);
        }
    }

    public void InterruptPath()
    {
        LeftTouchUpHandle();
        m_role.isPath = true;
    }

    /// <summary>
    /// 左摇杆复位
    /// </summary>
    private void LeftJoyReposition()
    {
        // Needed because this runs from downLoadFingerUIComplete and LeftTouchUpHandle, which can
        // be reached before the prefab is set up.
        if (m_joystickTransform == null || m_joystickBgTransform == null || m_joystickThumbTransform == null)
            return;

        m_joystickTransform.anchoredPosition = tempJoystickLeftDefPos;
        m_joystickBgTransform.anchoredPosition = Vector2.zero;
        m_joystickThumbTransform.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// 调整左摇杆位置
    /// </summary>
    public void AdjustJoystickLeftPos()
    {
        if (m_joystickTransform == null || m_joystickBgTransform == null || m_joystickThumbTransform == null)
            return;

        // Recomputes the hit-test centre from tempJoystickLeftDefPos, so assign that public field
        // before calling.
        m_joystickCenterPos = tempJoystickLeftDefPos * m_fscale;
        m_joystickTransform.anchoredPosition = tempJoystickLeftDefPos;
    }

    #endregion 虚拟左摇杆

    #region 虚拟右摇杆
    private GameObject m_joystickRight;
    private RectTransform m_joystickRightThumbTransform;
    private Vector2 m_joyRightDownPos;   //起始UGUI坐标
    private float m_RecordPosY;
    /// <summary>
    /// Proxies the role's aim flag; it reads false and ignores writes while no role is cached.
    /// </summary>
    private bool IsPlayerAim
    {
        get
        {
            if (m_role != null)
            {
                return m_role.IsPlayerAimMode;
            }
            return false;
        }
        set
        {
            if (m_role != null)
            {
                m_role.IsPlayerAimMode = value;
            }
        }
    }
    /// <summary>
    /// 右摇杆触摸响应
    /// </summary>
    /// <param name="kTouch">Touch.</param>
    /// <param name="kGO">K go.</param>
    private void rightTouch(TouchExt kTouch, GameObject kGO)
    {
        if (m_role == null || GlobalStateManager.IsGamePause())
            return;

        if (RoleStopRespond())
            return;

        if (kGO == null)
        {
            return;
        }


        // Only the object named "RightFinger" drives the right stick; "jineng4" and any other
        // object are ignored.
        if (kGO.name == "RightFinger")
        {
            RightJoystick(kTouch, kGO);
            return;
        }
        else if (kGO.name == "jineng4")
        {
            return;
        }
    }

    /// <summary>
    /// 右摇杆响应
    /// </summary>
    /// <param name="kTouch"></param>
    /// <param name="kGO"></param>
    private void RightJoystick(TouchExt kTouch, GameObject kGO)
    {
        // The first "RightFinger" object seen is bound permanently as the right stick.
        if (m_joystickRight == null)
        {
            InitRightJoystick(kGO);
        }

        if (kTouch.phase == TouchPhase.Began)
        {
            RightJoyBegin(kTouch);
        }
        else if (kTouch.phase == TouchPhase.Moved || kTouch.phase == TouchPhase.Stationary)
        {
            RightJoyMoving(kTouch);
        }
        else if (kTouch.phase == TouchPhase.Ended || kTouch.phase == TouchPhase.Canceled)
        {
            RightJoyEnd();
        }
    }

    /// <summary>
    /// 右摇杆初始化
    /// </summary>
    /// <param name="kGO"></param>
    private void InitRightJoystick(GameObject kGO)
    {
        m_joystickRight = kGO;
        var thumb = m_joystickRight.GetChildObject("thumb");
        m_joystickRightThumbTransform = thumb.GetComponent<RectTransform>();
    }
    /// <summary>
    /// 右摇杆触发开始，记录摇杆起始位置
    /// </summary>
    /// <param name="kTouch"></param>
    private void RightJoyBegin(TouchExt kTouch)
    {
        IsPlayerAim = false;
        m_role.RoleShoot();

        // Converts to reference resolution with x measured from the right edge, so it is negative.
        // For example, a touch 120 pixels from the right of a 1920-wide screen gives -0.0625 times
        // DEFAULT_SCREEN_WIDTH.
        m_joyRightDownPos.x = (kTouch.position.x - Screen.width) / Screen.width * GameTools.DEFAULT_SCREEN_WIDTH;
        m_joyRightDownPos.y = kTouch.position.y / Screen.height * GameTools.DEFAULT_SCREEN_HEIGHT;
    }
    /// <summary>
    /// 右摇杆拖动响应
    /// </summary>
    /// <param name="kTouch"></param>
    private void RightJoyMoving(TouchExt kTouch)
    {
        m_role.RoleShoot();

        float x = (kTouch.position.x - Screen.width) / Screen.width * GameTools.DEFAULT_SCREEN_WIDTH;
        float y = kTouch.position.y / Screen.height * GameTools.DEFAULT_SCREEN_HEIGHT;

        Vector2 v = new Vector2 { x = x - m_joyRightDownPos.x, y = y - m_joyRightDownPos.y };

        // Aim mode is decided on the unclamped length: a drag of (70,0) enables aim and the thumb
        // shows 70, while (100,0) also aims but the thumb is clamped to 80.
        IsPlayerAim = v.magnitude > JOYSTICK_RIGHT_AUTO_AIM_RADIUS;
        v = Vector2.ClampMagnitude(v, JOYSTICK_RIGHT_MAX_RADIUS);

        m_joystickRightThumbTransform.anchoredPosition = v;

        if (IsPlayerAim)
        {
            // The aim vector is rotated by the camera yaw but not normalized, so its length is
            // between 60 and 80.
            Vector3 playerAimDir = new Vector3(v.x, 0, v.y);
            float roationOffsetY = GameTools.mainCamera.transform.rotation.eulerAngles.y;
            playerAimDir = Quaternion.AngleAxis(roationOffsetY, Vector3.up) * playerAimDir;
            m_role.PlayerAimAt(playerAimDir);
        }
        else
        {
            // Inside the dead zone a zero vector is sent, which clears manual aim while shooting
            // continues.
            m_role.PlayerAimAt(Vector3.zero);
        }
    }

    public void RightJoyEnd()
    {
        // Also called from Run(false); the thumb check covers a right stick that was never
        // touched.
        IsPlayerAim = false;
        m_role.PlayerAimAt(Vector3.zero);
        if (m_joystickRightThumbTransform != null)
        {
            m_joystickRightThumbTransform.anchoredPosition = Vector2.zero;
        }
    }


    #endregion

    #region 开始结束
    /// <summary>
    /// 开始.
    /// </summary>
    /// <param name="isRun">If set to <c>true</c> is run.</param>
    public void Run(bool isRun = true)
    {
        if (isRun)
        {
            m_role = EntityMainRole.Instance;

            TickManager.Instance.AddTick(this);
            TouchManager.Instance.leftTouchCallBack += leftTouch;
            TouchManager.Instance.rightTouchCallBack += rightTouch;
            // The key manager holds a single callback that is assigned, not added, unlike the
            // touch manager events.
            KeyManager.Instance.leftTouchCallBack = leftTouch;
        }
        else
        {
            TickManager.Instance.RemoveTick(this);
            TouchManager.Instance.leftTouchCallBack -= leftTouch;
            TouchManager.Instance.rightTouchCallBack -= rightTouch;
            KeyManager.Instance.leftTouchCallBack = null;
            RightJoyEnd();
        }
    }
    #endregion 开始结束

    #region 每帧调用
    /// <summary>
    /// 每帧调用
    /// </summary>
    /// <param name="dt"></param>
    public void OnTick(float dt)
    {
        if (m_role == null || m_joystick == null || GlobalStateManager.IsGamePause())
            return;

        if (RoleStopRespond())
            return;
        var oritation = m_role.position;
        // The controller is fetched lazily from the role on the first tick that gets past the
        // guards.
        if (m_kCC == null)
        {
            m_kCC = m_role.characterController;
        }
        // Only while airborne in scene type 1: it pushes down 0.1 units once per new height, and
        // m_groundL stops repeated pushes until the height changes or the stick moves.
        if (m_kCC != null && !m_kCC.isGrounded && !m_groundL.Equals(oritation.y)
                && SceneController.Instance.CurrentScene.SceneType == 1)
        {
            m_groundL = oritation.y;
            m_kCC.Move(new Vector3(0, -0.1f, 0));
        }
    }

    #endregion 每帧调用

    #region 角色状态检测
    /// <summary>
    /// 角色是否不能响应
    /// </summary>
    /// <returns></returns>
    private bool RoleStopRespond()
    {
        // Gate shared by both stick handlers and OnTick; m_role must already be non-null here.
        if (m_role.IsUnAvailable())
            return true;
        return false;
    }
    #endregion 角色状态检测
}
/// <summary>
/// 角色选择场景控制
/// </summary>
public class Scene000_CharaterRotate : MonoBehaviour
{
    private bool m_bRotating = false;       //是否中正旋转状态
    private Vector3 m_v3StartPoint = Vector3.zero;       //滑动开始位置
    private Vector3 m_v3EndPoint = Vector3.zero;         //滑动结束位置
    private bool m_bAcceptDragRotate = true;            //接收滑动响应
    private int roleID = 0;

    private const float m_fRotateSpeed = 10.0f;
    /// <summary>
    /// Target yaw in degrees that Update eases towards.
    /// </summary>
    private float m_fAngle;
    private Vector3 m_v3Delta;

    void Start()
    {

    }

    void Update()
    {
        //slerp rotate
        Quaternion rotateTo = Quaternion.identity;
        rotateTo.eulerAngles = new Vector3(0, m_fAngle, 0);
        // Eases a fraction of the way each frame (deltaTime × 10) instead of snapping to the
        // target.
        gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, rotateTo, Time.deltaTime * m_fRotateSpeed);

        //响应滑动
        if (Input.GetMouseButtonDown(0))
        {
            m_v3StartPoint = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            m_v3EndPoint = Input.mousePosition;
            m_v3Delta = m_v3EndPoint - m_v3StartPoint;
            // A swipe is measured only between press and release and must move more than 20 pixels
            // horizontally.
            if (Mathf.Abs(m_v3Delta.x) > 20 && m_bAcceptDragRotate)
            {
                // Left swipe gives +90 and roleID+1; right swipe gives -90 and roleID-1.
                float angle = m_v3Delta.x < 0 ? 90.0f : -90.0f;
                Rotate(angle);

                string dir = angle < 0 ? "left" : "right";
                if (dir == "left")
                {
                    roleID--;
                }
                else if (dir == "right")
                {
                    roleID++;
                }

                // Wraps the index into 0 to 3: 3 plus one gives 4, which becomes 0, and 0 minus
                // one gives 3.
                if (roleID >= 4)
                {
                    roleID %= 4;
                }
                else if (roleID < 0)
                {
                    roleID = 3;
                }
                GameDispatcher.DispatchToLua(CSharpGameEvent.UI_EVENT_LOGINSCENE_ROLESWITCH, roleID, null, null);
            }
        }
    }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="angle">旋转角度</param>
    public void Rotate(float angle)
    {
        m_fAngle += angle;
        // The remainder keeps the sign, so angles stay within (-360, 360); for example, 0 minus 90
        // gives -90, and 270 plus 90 gives 0.
        m_fAngle %= 360;
        m_bRotating = true;
    }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="idx">角度id</param>
    public void RotateTo(int idx)
    {
        // Sets the target angle directly without changing roleID; indexes outside 0 to 3 leave the
        // angle unchanged.
        switch (idx)
        {
            case 0:
                m_fAngle = 0.0f;
                break;
            case 1:
                m_fAngle = 90.0f;
                break;
            case 2:
                m_fAngle = 180.0f;
                break;
            case 3:
                m_fAngle = 270.0f;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 设置滑动响应
    /// </summary>
    public bool AcceptDragRotate
    {
        // Write-only; when false, swipes neither rotate the model nor notify Lua.
        set
        {
            m_bAcceptDragRotate = value;
        }
    }
}
