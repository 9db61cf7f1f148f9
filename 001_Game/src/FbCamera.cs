/*
 * Third-person follow camera that orbits a focus point taken from the scene's focus target, placed
 * by a distance, two angles and a head-up offset. ChangeCameraData (called by InitCamera) parses a
 * scene config string, stores those values as defaults and snaps the camera into place; it must
 * run before Update moves anything. Each frame NormalCameraUpdate recomputes the pose, then the
 * tween delegates and the effect delegate change values for the next frame. Tweens ease one
 * property toward a target, and Reset tweens all of them back to the defaults. Shake and recoil
 * effects write into a shared offset vector that the pose step consumes.
 */
using UnityEngine;
using System;
using System.Globalization;
using DG.Tweening;

public class FbCamera : MonoBehaviour
{

    //------------------常量---------
    const float PI_DIV_2 = Mathf.PI / 2;
    const float PI_MUL_2 = Mathf.PI * 2;
    public static float ScaleMax = 25;
    public static float ScaleMin = 5;


    public float CAMERA_MOVE_SPEED = 0.3f;
    public float MOUSE_WHEEL_MOVE_SENSITIVITY = 5f;

    public float CAMERA_MIN_Y = 0f;
    public float CAMERA_MAX_Y = 1000f;

    public float TERRAIN_WDITH = 10;
    public float TERRAIN_HEIGHT = 10;

    public Color BACKGROUND_COLOR = new Color(0f, 0f, 0f, 1f);

    const float OffsetVAngle = 5;

    /// <summary>
    /// Distance in world units from the focus point to the camera; with VerticalAngle and
    /// HorizontalAngle it fixes the orbit position.
    /// </summary>
    public float Magnitude = 7.5f;

    /// <summary>
    /// Elevation in degrees above the horizontal plane; 90 would put the camera straight above the
    /// focus point.
    /// </summary>
    public float VerticalAngle = 55;

    /// <summary>
    /// Azimuth in degrees around the Y axis; at 180 the camera sits on the negative X side of the
    /// focus point.
    /// </summary>
    public float HorizontalAngle = 180;

    private Camera m_kCamera;
    private Transform m_kCameraTrans;

    private float m_fViewWidthPixel;
    private float m_fViewHeightPixel;

    /// <summary>
    /// Distance the focus point is pushed ahead of the target along its forward direction, so the
    /// view leads the character slightly.
    /// </summary>
    public float ForwardMagnitude = 0.4f;

    /// <summary>
    /// Added to both the camera position and, in the normal orbit, its look-at point, so it shifts
    /// the whole view without changing the orbit angles.
    /// </summary>
    public Vector3 m_vec3HeadUp;//焦点偏移值

    /// <summary>
    /// Smooth time passed to Vector3.SmoothDamp; larger values make the focus point lag the target
    /// longer.
    /// </summary>
    public float CameraSmoothing = 0.1f;

    float TweeningAccuracy = 300;

    /// <summary>
    /// Velocity state owned by SmoothDamp; it must persist between frames for the damping to stay
    /// continuous.
    /// </summary>
    private Vector3 m_vec3CameraSystemVelocity = Vector3.zero;
    /// <summary>
    /// Per-frame shake buffer: effect delegates add to it during Update, and the next
    /// NormalCameraUpdate adds it to the focus point and zeroes it.
    /// </summary>
    private Vector3 m_vec3CameraOffset = Vector3.zero;

    //焦点位置
    private Vector3 m_vec3CurrentCameraFocusPoint;

    private float m_fTanCameraForawardDown;
    public float m_FieldOfView;
    private Vector3 m_OffsetValue;

    public Vector3 CurrentCameraFocusPoint
    {
        get { return m_vec3CurrentCameraFocusPoint; }
        set { m_vec3CurrentCameraFocusPoint = value; }
    }

    Animator m_motionController = null;


    /// <summary>
    /// Values that Reset returns to; ChangeCameraData and SetDefaultValueByCameraTriggerVo
    /// overwrite them.
    /// </summary>
    float m_fDefaultMagnitude = 7.5f;
    float m_fDefaultVerticalAngle = 55;
    float m_fDefaultHorizontalAngle = 180;
    float m_fDefaultFOV = 60;
    public Camera camera { get { return m_kCamera; } }
    Vector3 m_vec3DefaultHeadUp = Vector3.zero;
    public bool FollowingFocusTarget { get { return m_bCameraIsFollowing; } set { m_bCameraIsFollowing = value; } }
    float m_fScreenWidth = 0f;
    float m_fScreenHeight = 0f;

    public delegate void CAMERA_UPDATE(float dt);
    public delegate void STATE_TWEENING_CALLBACK(object param = null);
    /// <summary>
    /// Multicast delegate for stacked effects such as shakes and recoil; each effect removes itself
    /// when its time is up.
    /// </summary>
    CAMERA_UPDATE camera_update = null;
    /// <summary>
    /// One slot per animated property, so starting a new tween on a property replaces the running
    /// one and the old callback never fires.
    /// </summary>
    CAMERA_UPDATE MagnitudeUpdate = null;
    CAMERA_UPDATE HorizontalAngleUpdate = null;
    CAMERA_UPDATE VerticalAngleUpdate = null;
    CAMERA_UPDATE FovUpdate = null;
    CAMERA_UPDATE FocusPointUpdate = null;
    bool m_bCameraIsFollowing = true;
    /// <summary>
    /// Set once the NPC close-up tweens have been started, so they are not restarted every frame
    /// while the same kind of target stays in focus.
    /// </summary>
    bool m_isNpcCarameRotate = false;

    //相机跟踪对象的轴向类型
    public FOLLOWING_TYPE followingType = FOLLOWING_TYPE.ENTITY;

    public bool isMoveNpc = false;

    /// <summary>
    /// Read on each access from the main role's current scene, so it follows focus changes; it
    /// assumes the main role and its scene exist.
    /// </summary>
    EntityBase focusTarget
    {
        get { return EntityMainRole.Instance.Scene.focusTarget; ; }
    }

    public delegate void ON_CAMERA_RENDER();

    public ON_CAMERA_RENDER onPreRender = null;
    public ON_CAMERA_RENDER onPostRender = null;

    public Vector3 DefaultFocusOffset
    {
        get
        {
            return m_vec3DefaultHeadUp;
        }
    }
    public float DefaultHorizontalAngle
    {
        get
        {
            return m_fDefaultHorizontalAngle;
        }
    }

    public void InitCamera()
    {
        int sceneId = DataEntry.roleModel.SceneId;
        SceneVo vo = DataEntry.sceneModel.GetSceneVo(sceneId);
        ChangeCameraData(vo.CameraConf);
    }

    /// <summary>
    /// Expects "magnitude|vertical|horizontal|headUpX|headUpY|headUpZ" with an optional seventh
    /// field for the field of view (50 if absent); numbers use the invariant culture, so "." is the
    /// decimal mark. Fewer than six fields throws IndexOutOfRangeException and a bad number throws
    /// FormatException.
    /// </summary>
    public void ChangeCameraData(string CameraConf)
    {
        string[] value = CameraConf.Split('|');
        Magnitude = float.Parse(value[0], CultureInfo.InvariantCulture);
        VerticalAngle = float.Parse(value[1], CultureInfo.InvariantCulture);
        HorizontalAngle = float.Parse(value[2], CultureInfo.InvariantCulture);
        m_vec3HeadUp = new Vector3(float.Parse(value[3], CultureInfo.InvariantCulture), float.Parse(value[4], CultureInfo.InvariantCulture), float.Parse(value[5], CultureInfo.InvariantCulture));

        // The parsed values also become the defaults Reset returns to.
        m_fDefaultMagnitude = Magnitude;
        m_fDefaultVerticalAngle = VerticalAngle;
        m_fDefaultHorizontalAngle = HorizontalAngle;
        m_vec3DefaultHeadUp = m_vec3HeadUp;

        m_fScreenWidth = Screen.width;
        m_fScreenHeight = Screen.height;

        Vector3 pos = focusTarget.transform.position;
        // The focus point starts exactly on the target plus the forward lead, so the first
        // SmoothDamp has no gap to close.
        m_vec3CurrentCameraFocusPoint = focusTarget.transform.position + focusTarget.transform.forward.normalized * ForwardMagnitude;

        m_kCamera = this.gameObject.GetComponent<Camera>();
        m_kCameraTrans = this.gameObject.GetComponent<Transform>();
        Engine.GameTools.ResetGameObject(m_kCameraTrans);
        m_FieldOfView = value.Length > 6 ? float.Parse(value[6], CultureInfo.InvariantCulture) : 50;
        m_kCamera.fieldOfView = m_FieldOfView;
        m_fDefaultFOV = m_kCamera.fieldOfView;
        m_kCamera.backgroundColor = BACKGROUND_COLOR;

        // Splits the orbit into a horizontal radius and a height: with Magnitude 7.5 and
        // VerticalAngle 55, radius ≈ 4.30 and height ≈ 6.14.
        float fMagnitudePointHeight = Magnitude * Mathf.Cos(Mathf.Deg2Rad * (VerticalAngle));
        float fMagnitudeHeight = Magnitude * Mathf.Sin(Mathf.Deg2Rad * (VerticalAngle));

        float fMagnitudePointZ = fMagnitudePointHeight * Mathf.Cos(Mathf.Deg2Rad * (HorizontalAngle));//-180时候为负值
        float fMagnitudePointX = fMagnitudePointHeight * Mathf.Sin(Mathf.Deg2Rad * (HorizontalAngle));

        // The radius is split by HorizontalAngle, cosine on X and sine on Z; at 180° the example
        // above gives an offset of (-4.30, 6.14, 0).
        Vector3 vec3Cameraystick = new Vector3(fMagnitudePointZ, fMagnitudeHeight, fMagnitudePointX);

        // This first placement uses the raw target position, without the forward lead that later
        // frames include.
        m_kCameraTrans.position = pos + vec3Cameraystick + m_vec3HeadUp;
        m_kCameraTrans.LookAt(pos + m_vec3HeadUp);

        float angle = Vector3.Angle(m_kCameraTrans.forward, Vector3.down) * Mathf.Deg2Rad;

        m_fTanCameraForawardDown = Mathf.Tan(angle);

        float halfHeight = Mathf.Tan(m_kCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float halfWidth = m_kCamera.aspect * halfHeight;

        m_fViewWidthPixel = m_kCamera.pixelWidth;
        m_fViewHeightPixel = m_kCamera.pixelHeight;

        // Makes sure an Animator exists on the camera object but leaves it disabled, so it does
        // not drive the transform from here.
        if (m_motionController == null)
        {
            m_motionController = this.gameObject.GetComponent<Animator>();
            if (m_motionController == null)
                m_motionController = this.gameObject.AddComponent<Animator>();
        }
        m_motionController.enabled = false;

        // Starting offset for the NPC close-up; NpcManager receives it by ref and may replace it.
        m_OffsetValue = new Vector3(0, 1.3f, -0.8f);
    }
    private Vector3 GetSpecialFocusCameraPos()
    {
        return focusTarget.Scene.VictorCameraPos();
    }

    private Vector3 GetSpecialFocusPos()
    {
        return focusTarget.Scene.VictorFocusPos();
    }

    /// <summary>
    /// Unity calls this before the camera renders; the depth pass runs before any registered
    /// pre-render callback.
    /// </summary>
    void OnPreRender()
    {
        if (Singleton<CameraManager.CameraMgr>.Instance.DepthCamOn)
            Singleton<CameraManager.CameraMgr>.Instance.RenderDepth();
        if (onPreRender != null)
            onPreRender();
    }
    void OnPostRender()
    {
        if (onPostRender != null)
            onPostRender();
    }

    /// <summary>
    /// The pose is computed first and the delegates run after it, so every tween or shake change
    /// shows up in the next frame's pose.
    /// </summary>
    void Update()
    {
        if (!SceneLoaderMgr.hasEnterScene)
            return;

        NormalCameraUpdate(Time.deltaTime);

        if (camera_update != null)
        {
            camera_update(Time.deltaTime);
        }

        if (MagnitudeUpdate != null)
        {
            MagnitudeUpdate(Time.deltaTime);
        }

        if (HorizontalAngleUpdate != null)
        {
            HorizontalAngleUpdate(Time.deltaTime);
        }

        if (VerticalAngleUpdate != null)
        {
            VerticalAngleUpdate(Time.deltaTime);
        }

        if (FovUpdate != null)
        {
            FovUpdate(Time.deltaTime);
        }

        if (FocusPointUpdate != null)
        {
            FocusPointUpdate(Time.deltaTime);
        }
    }

    /// <summary>
    /// Nothing moves until the scene is entered, loading has finished, the focus target is loaded
    /// and m_kCamera is set, which only ChangeCameraData does.
    /// </summary>
    private void NormalCameraUpdate(float dt)
    {
        if (!SceneLoaderMgr.hasEnterScene || SceneLoaderMgr.isLoading)
        {
            return;
        }

        {
            EntityBase pMainRole = focusTarget;

            if (m_kCamera != null && pMainRole != null && pMainRole.IsLoaded)
            {
                if (m_bCameraIsFollowing)
                {
                    Vector3 targetPoint = default(Vector3);
                    switch (followingType)
                    {
                        // BODY follows the bone transform when the entity has one and falls back
                        // to the entity position otherwise.
                        case FOLLOWING_TYPE.BODY:
                            Transform bodyTrans = pMainRole.BoneTrans;
                            if (bodyTrans != null)
                            {
                                targetPoint = bodyTrans.position + pMainRole.transform.forward.normalized * ForwardMagnitude;
                            }
                            else
                            {
                                targetPoint = pMainRole.position + pMainRole.transform.forward.normalized * ForwardMagnitude;
                            }
                            break;
                        default:
                            targetPoint = pMainRole.position + pMainRole.transform.forward.normalized * ForwardMagnitude;
                            break;
                    }
                    // Eases toward the target instead of jumping; when following is off the focus
                    // point stays put and only the orbit values move the camera.
                    m_vec3CurrentCameraFocusPoint = Vector3.SmoothDamp(m_vec3CurrentCameraFocusPoint, targetPoint, ref m_vec3CameraSystemVelocity, CameraSmoothing);
                }

                float fMagnitudePointHeight = Magnitude * Mathf.Cos(Mathf.Deg2Rad * (VerticalAngle));
                float fMagnitudeHeight = Magnitude * Mathf.Sin(Mathf.Deg2Rad * (VerticalAngle));

                float fMagnitudePointZ = fMagnitudePointHeight * Mathf.Cos(Mathf.Deg2Rad * (HorizontalAngle));//-180时候为负值
                float fMagnitudePointX = fMagnitudePointHeight * Mathf.Sin(Mathf.Deg2Rad * (HorizontalAngle)); ;

                Vector3 vec3Cameraystick = new Vector3(fMagnitudePointZ, fMagnitudeHeight, fMagnitudePointX);
                // A zero time step, as when Time.timeScale is 0, discards pending shake so it is
                // not applied later in one lump.
                if (dt.Equals(0f)) { m_vec3CameraOffset = Vector3.zero; }
                // The offset moves the focus point itself; while following, SmoothDamp pulls it
                // back toward the target on later frames.
                m_vec3CurrentCameraFocusPoint += m_vec3CameraOffset;
                m_vec3CameraOffset = Vector3.zero;

                // An NPC in focus gets a close-up; any other target, including the main role, gets
                // the normal orbit and clears the close-up flag.
                if (focusTarget!=EntityMainRole.Instance)
                {
                    if(focusTarget is EntityNPC)
                    {
                        if (!m_isNpcCarameRotate)
                        {
                            // The field of view is set directly, not tweened, and this branch does
                            // not restore it when focus moves away.
                            m_kCamera.fieldOfView = 10;

                            // The returned azimuth is eased in over half a second together with a
                            // drop to 5° elevation, giving a near-level view.
                            float tagetAngle = Singleton<NpcManager>.Instance.GetForwardTargetAngle(focusTarget, gameObject, ref m_OffsetValue);

                            HorizontalAngleTweening(tagetAngle, 0.5f);
                            VerticalAngleTweening(5, 0.5f);

                            m_isNpcCarameRotate = true;
                        }

                        // The NPC offset moves both the position and the look-at point, while the
                        // head-up offset moves only the position.
                        m_kCameraTrans.position = m_vec3CurrentCameraFocusPoint + vec3Cameraystick + m_vec3HeadUp+m_OffsetValue;
                        m_kCameraTrans.LookAt(m_vec3CurrentCameraFocusPoint+m_OffsetValue);
                    }
                    else
                    {
                        m_isNpcCarameRotate = false;
                        m_kCameraTrans.position = m_vec3CurrentCameraFocusPoint + vec3Cameraystick + m_vec3HeadUp;
                        m_kCameraTrans.LookAt(m_vec3CurrentCameraFocusPoint + m_vec3HeadUp);
                    }
                }
                else
                {
                    m_isNpcCarameRotate = false;
                    m_kCameraTrans.position = m_vec3CurrentCameraFocusPoint + vec3Cameraystick + m_vec3HeadUp;
                    m_kCameraTrans.LookAt(m_vec3CurrentCameraFocusPoint + m_vec3HeadUp);
                }
            }
        }
    }

    /// <summary>
    /// Only changes what Reset returns to; the camera does not move until Reset or a tween runs.
    /// </summary>
    public void SetDefaultValueByCameraTriggerVo(CameraTriggerVo vo)
    {
        m_fDefaultMagnitude = vo.TargetMagnitude;
        m_fDefaultVerticalAngle = vo.TargetVerticalAngle;
        m_fDefaultHorizontalAngle = vo.TargetHorizontalAngle;
        m_vec3DefaultHeadUp = vo.TargetOffset;
        m_fDefaultFOV = vo.TargetFOV;
    }

    /// <summary>
    /// Starts all five tweens with the same duration; the callback is attached only to the FOV
    /// tween. With resetTime 0 every value is set at once and the callback runs immediately.
    /// </summary>
    public void Reset(STATE_TWEENING_CALLBACK callback = null, float resetTime = 0 )
    {
        FocusPointOffsetTweening(m_vec3DefaultHeadUp, resetTime);
        MagnitudeTweening(m_fDefaultMagnitude, resetTime);
        HorizontalAngleTweening(m_fDefaultHorizontalAngle, resetTime);
        VerticalAngleTweening(m_fDefaultVerticalAngle,resetTime);
        FOVTweening(m_fDefaultFOV, resetTime, callback);
    }

    /// <summary>
    /// Same target calculation as NormalCameraUpdate without smoothing, for hard cuts; the
    /// SmoothDamp velocity is kept, and nothing happens while following is off.
    /// </summary>
    public void CurrentFocusPointToTargetPointImmediately()
    {
        var focusTarget = this.focusTarget;
        if (m_bCameraIsFollowing)
        {
            Vector3 targetPoint = default(Vector3);
            switch (followingType)
            {
                case FOLLOWING_TYPE.BODY:
                    Transform bodyTrans = focusTarget.BoneTrans;
                    if (bodyTrans != null)
                    {
                        targetPoint = bodyTrans.position + focusTarget.transform.forward.normalized * ForwardMagnitude;
                    }
                    else
                    {
                        targetPoint = focusTarget.position + focusTarget.transform.forward.normalized * ForwardMagnitude;
                    }
                    break;
                default:
                    targetPoint = focusTarget.position + focusTarget.transform.forward.normalized * ForwardMagnitude;
                    break;
            }
            m_vec3CurrentCameraFocusPoint = targetPoint;
        }
    }

    /// <summary>
    /// Zero counts as matching either sign, because only a negative product returns false.
    /// </summary>
    bool IsSignTheSame(float a, float b)
    {
        if (a * b < 0)
            return false;

        return true;
    }

    /// <summary>
    /// Zero duration sets the value and calls back at once. Otherwise the closure captures the
    /// start value and eases by half·(1 − cos(π·t/time)), from 0 at t = 0 to the full difference at
    /// t = time. It ends once elapsed time plus 0.033 reaches time, then snaps to the target,
    /// clears its slot and calls back.
    /// </summary>
    public void FocusPointOffsetTweening(Vector3 targetPos, float time, STATE_TWEENING_CALLBACK callback = null, object param = null)
    {
        if (Mathf.Abs(time - 0) <= float.Epsilon)
        {
            FocusPointUpdate = null;
            m_vec3HeadUp = targetPos;
            if (callback != null) callback(param);
            return;
        }

        float deltaTime = 0;
        Vector3 elapsed = targetPos - m_vec3HeadUp;
        Vector3 EplasedDiv2 = elapsed / 2;
        float PiMul2T = time * 2;
        float PiMul2DivT = PI_MUL_2 / PiMul2T;
        float oneStep = PiMul2T / 2;
        Vector3 originVal = m_vec3HeadUp;

        bool isOver = false;
        CAMERA_UPDATE func = null;
        if (func == null)
        {
            func = delegate(float dt)
            {
                //是否本次应该结束
                if (deltaTime + 0.033f >= time)
                {
                    deltaTime = time;
                    isOver = true;
                }

                // sin(x − π/2) equals −cos(x), which gives the half-cosine ease.
                Vector3 addVal = EplasedDiv2 * Mathf.Sin(PiMul2DivT * deltaTime - PI_DIV_2) + EplasedDiv2;
                m_vec3HeadUp = originVal + addVal;

                //刷新函数执行
                if (isOver )
                {
                    FocusPointUpdate = null;
                    m_vec3HeadUp = targetPos;
                    if (callback != null) callback(param);
                }

                // Time advances after the value is written, so the first frame of a tween leaves
                // the value at its start.
                deltaTime += dt;
            };
            FocusPointUpdate = func;
        }
    }

    /// <summary>
    /// Same easing as the head-up tween. Example: Magnitude 7.5 to 12.5 over 1 s gives a difference
    /// of 5; at 0.5 s the sine term is sin(0) = 0, so addVal = 2.5 and Magnitude = 10.
    /// </summary>
    public void MagnitudeTweening(float targetVal, float time, STATE_TWEENING_CALLBACK callback = null, object param = null ) 
    {
        if (Mathf.Abs(time - 0) <= float.Epsilon)
        {
            MagnitudeUpdate = null;
            Magnitude = targetVal;
            if (callback != null) callback(param);
            return;
        }

        float deltaTime = 0;
        float elapsed = targetVal - Magnitude;
        float EplasedDiv2 = elapsed / 2;
        float PiMul2T = time * 2;
        float PiMul2DivT = PI_MUL_2 / PiMul2T;
        float oneStep = PiMul2T / 2;
        float originVal = Magnitude;

        bool isOver = false;
        CAMERA_UPDATE func = null;
        if (func == null)
        {
            func = delegate(float dt)
            {
                //是否本次应该结束
                if (deltaTime + 0.033f >= time)
                {
                    deltaTime = time;
                    isOver = true;
                }

                float addVal = EplasedDiv2 * Mathf.Sin(PiMul2DivT * deltaTime - PI_DIV_2) + EplasedDiv2;
                Magnitude = originVal + addVal;

                //刷新函数执行
                if (isOver)
                {
                    MagnitudeUpdate = null;
                    Magnitude = targetVal;
                    if (callback != null) callback(param);
                }

                deltaTime += dt;
            };
            MagnitudeUpdate = func;
        }
    }

    /// <summary>
    /// The difference is taken without wrapping, so 350° to 10° sweeps 340° downward rather than
    /// 20° up. Only the final value goes through %, which keeps the sign: 370 becomes 10 and −190
    /// stays −190.
    /// </summary>
    public void HorizontalAngleTweening(float targetVal, float time, STATE_TWEENING_CALLBACK callback = null, object param = null)
    {
        if (Mathf.Abs(time - 0) <= float.Epsilon)
        {
            HorizontalAngleUpdate = null;
            HorizontalAngle = targetVal % 360;
            if (callback != null) callback(param);
            return;
        }

        float deltaTime = 0;
        float elapsed = targetVal - HorizontalAngle;
        float EplasedDiv2 = elapsed / 2;
        float PiMul2T = time * 2;
        float PiMul2DivT = PI_MUL_2 / PiMul2T;
        float oneStep = PiMul2T / 2;
        float originVal = HorizontalAngle;

        bool isOver = false;
        CAMERA_UPDATE func = null;
        if (func == null)
        {
            func = delegate(float dt)
            {

                //是否本次应该结束
                if (deltaTime + 0.033f >= time)
                {
                    deltaTime = time;
                    isOver = true;
                }

                float addVal = EplasedDiv2 * Mathf.Sin(PiMul2DivT * deltaTime - PI_DIV_2) + EplasedDiv2;
                HorizontalAngle = originVal + addVal;

                //刷新函数执行
                if (isOver )
                {
                    HorizontalAngleUpdate = null;
                    HorizontalAngle = targetVal % 360;
                    if (callback != null) callback(param);
                }

                deltaTime += dt;
            };
            HorizontalAngleUpdate = func;
        }
    }

    /// <summary>
    /// Works like the horizontal tween, including the final % 360; elevation is used as given, with
    /// no clamp.
    /// </summary>
    public void VerticalAngleTweening(float targetVal, float time, STATE_TWEENING_CALLBACK callback = null, object param = null)
    {
        if (Mathf.Abs(time - 0) <= float.Epsilon)
        {
            VerticalAngleUpdate = null;
            VerticalAngle = targetVal % 360;
            if (callback != null) callback(param);
            return;
        }

        float deltaTime = 0;
        float elapsed = targetVal - VerticalAngle;
        float EplasedDiv2 = elapsed / 2;
        float PiMul2T = time * 2;
        float PiMul2DivT = PI_MUL_2 / PiMul2T;
        float oneStep = PiMul2T / 2;
        float originVal = VerticalAngle;

        bool isOver = false;
        CAMERA_UPDATE func = null;
        if (func == null)
        {
            func = delegate(float dt)
            {

                //是否本次应该结束
                if (deltaTime + 0.033f >= time)
                {
                    deltaTime = time;
                    isOver = true;
                }

                float addVal = EplasedDiv2 * Mathf.Sin(PiMul2DivT * deltaTime - PI_DIV_2) + EplasedDiv2;
                VerticalAngle = originVal + addVal;

                //刷新函数执行
                if (isOver)
                {
                    VerticalAngleUpdate = null;
                    VerticalAngle = targetVal % 360;
                    if (callback != null) callback(param);
                }

                deltaTime += dt;
            };
            VerticalAngleUpdate = func;
        }
    }

    /// <summary>
    /// Reads and writes the Camera component's field of view, so it needs m_kCamera, which
    /// ChangeCameraData sets.
    /// </summary>
    public void FOVTweening(float targetVal, float time, STATE_TWEENING_CALLBACK callback = null, object param = null)
    {
        if (Mathf.Abs(time - 0) <= float.Epsilon)
        {
            FovUpdate = null;
            m_kCamera.fieldOfView = targetVal;
            if (callback != null) callback(param);
            return;
        }

        float deltaTime = 0;
        float elapsed = targetVal - m_kCamera.fieldOfView;
        float EplasedDiv2 = elapsed / 2;
        float PiMul2T = time * 2;
        float PiMul2DivT = PI_MUL_2 / PiMul2T;
        float oneStep = PiMul2T / 2;
        float originVal = m_kCamera.fieldOfView;

        bool isOver = false;
        CAMERA_UPDATE func = null;
        if (func == null)
        {
            func = delegate(float dt)
            {

                //是否本次应该结束
                if (deltaTime + 0.033f >= time)
                {
                    deltaTime = time;
                    isOver = true;
                }

                float addVal = EplasedDiv2 * Mathf.Sin(PiMul2DivT * deltaTime - PI_DIV_2) + EplasedDiv2;
                m_kCamera.fieldOfView = originVal + addVal;

                //刷新函数执行
                if (isOver)
                {
                    FovUpdate = null;
                    m_kCamera.fieldOfView = targetVal;
                    if (callback != null) callback(param);
                }

                deltaTime += dt;
            };
            FovUpdate = func;
        }
    }

    /// <summary>
    /// 简谐运动
    /// </summary>
    /// <param name="A">振幅</param>
    /// <param name="T">周期</param>
    /// <param name="psi">初相位</param>
    public void AddSimpleHarmonicMotion(Vector3 dir, float lastTime, float A = 0.05f, float T = 0.15f, float psi = 0, STATE_TWEENING_CALLBACK callback = null, object param = null)
    {
        // Example: with T = 0.15 s, omega = 2π / 0.15 ≈ 41.9 rad/s.
        float omega = PI_MUL_2 / T;
        float timePass = 0;

        CAMERA_UPDATE updateFunc = null;
        updateFunc = delegate(float dt)
        {
            timePass += dt;
            // Once past lastTime the delegate removes itself and calls back, but this frame's
            // displacement below is still applied.
            if (timePass > lastTime)
            {
                camera_update -= updateFunc;
                if (callback != null) callback(param);
            }

            SimpleHarmonicMotion(ref m_vec3CameraOffset, dir, timePass, A, omega, psi);
        };
        camera_update += updateFunc;
    }

    /// <summary>
    /// 衰顿简谐运动
    /// </summary>
    public void AddAttenuationSimpleHarmonicMotion(Vector3 dir, float lastTime, float A = 1f, float T = 0.15f, float psi = 0, STATE_TWEENING_CALLBACK callback = null, object param = null)
    {
        float omega = PI_MUL_2 / T;
        float timePass = 0;
        // Amplitude shrinks linearly to about zero at lastTime; with A = 1 and lastTime = 0.5 it
        // loses 2 per second.
        float decreaseRate = A / lastTime;

        CAMERA_UPDATE updateFunc = null;
        updateFunc = delegate(float dt)
        {
            A -= dt * decreaseRate;
            timePass += dt;
            if (timePass > lastTime)
            {
                camera_update -= updateFunc;
                if (callback != null) callback(param);
            }

            SimpleHarmonicMotion(ref m_vec3CameraOffset, dir, timePass, A, omega, psi);
        };
        camera_update += updateFunc;
    }

    /// <summary>
    /// 简谐运动函数
    /// </summary>
    void SimpleHarmonicMotion(ref Vector3 target, Vector3 dir, float t, float A, float omega, float psi)
    {
        // Adds rather than sets, so several effects in the same frame stack on the shared offset.
        target += dir.normalized * A * Mathf.Sin(omega * t + psi);
    }

    /// <summary>
    /// 冲量类,类似于武器的后坐力
    /// </summary>
    /// <param name="dir">方向</param>
    /// <param name="A">冲量</param>
    public void AddRecoil(Vector3 dir, float A = 1f, float T = 0.15f, float psi = 0, STATE_TWEENING_CALLBACK callback = null, object param = null)
    {
        // For the first half period the push follows the sine; after T/2 it is a line from A down
        // to 0 at T. With A = 1 and T = 0.15: (−2/0.15)·0.075 + 2 = 1 at T/2, and 0 at 0.15.
        float omega = PI_MUL_2 / T;
        float timePass = 0;
        float TDiv2 = T / 2;
        float Minus2MulADivT = -2f * A / T;
        float AMul2 = 2f * A;

        CAMERA_UPDATE updateFunc = null;
        updateFunc = delegate(float dt)
        {
            timePass += dt;
            if (timePass < TDiv2)
            {
                SimpleHarmonicMotion(ref m_vec3CameraOffset, dir, timePass, A, omega, psi);
            }
            else
            {
                m_vec3CameraOffset += dir.normalized * (Minus2MulADivT * timePass + AMul2);
            }
            if (timePass > T)
            {
                camera_update -= updateFunc;
                if (callback != null) callback(param);
            }
        };

        camera_update += updateFunc;
    }


}
