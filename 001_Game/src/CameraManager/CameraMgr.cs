/*
 * Central camera controller for the main camera's post effects, a separate depth camera and four
 * sub-managers: motion blur, off-screen rendering, shadow caster and scene effect. It also drives
 * scripted FbCamera moves. The constructor only creates the sub-managers. Init must run next with
 * a main camera present: it builds the depth camera from the main camera's settings, sets up each
 * sub-manager and adds the bloom, black-and-white and hit components to the main camera. Component
 * getters are lazy and cache what they find. Text camera effects enter through AddPhysEffect,
 * which validates, parses and sends each one to a single FbCamera call.
 */
using UnityEngine;
using System.Globalization;

namespace CameraManager
{
    public class CameraMgr : Singleton<CameraManager.CameraMgr>
    {
        /// <summary>
        /// Duration of BossShowUp's first phase, the focus and angle tween from the player toward
        /// the boss; defaults to 0.
        /// </summary>
        public float Step1Time
        {
            get { return m_fStep1; }
            set { m_fStep1 = value; }
        }

        /// <summary>
        /// How long BossShowUp waits, through Utils.DelayCall, after locking onto the boss before
        /// returning; defaults to 0.5.
        /// </summary>
        public float DelayTime
        {
            get { return m_fDelay; }
            set { m_fDelay = value; }
        }

        /// <summary>
        /// Duration of BossShowUp's final CameraCtrl.Reset back to the player; defaults to 1.
        /// </summary>
        public float Step2Time
        {
            get { return m_fStep2; }
            set { m_fStep2 = value; }
        }

        Camera m_MainCam = null;
        Transform m_CameraTans = null;
        FbCamera m_CameraCtrl = null;

        CameraManager.PostEffect.IAmHit m_IAmHit = null;
        CameraManager.PostEffect.BlackAndWhite m_BlackAndWhite = null;
        MobileBloom m_Bloom = null;

        /// <summary>
        /// m_bPostEffectOn follows Bloom.enabled and also gates bloom changes in SetPlayerState; it
        /// starts true, but Init turns it off.
        /// </summary>
        bool m_bPostEffectOn = true;
        bool m_bMainCamOn = true;
        bool m_bDepthCamOn = false;

        /// <summary>
        /// Created by SetUpDepthCamera and kept disabled, so it renders only when RenderDepth is
        /// called.
        /// </summary>
        Camera m_DepthCam = null;
        Transform m_DepthCamTrans = null;

        private MotionBlurMgr m_motionBlurMgr = null;
        private OffScreenRenderingMgr m_offScreenRenderingMgr = null;
        private ShadowCasterMgr m_shadowCasterMgr = null;
        private SceneEffectMgr m_sceneEffectMgr = null;

        /// <summary>
        /// Added to the main camera's object by the MainCamera getter the first time a camera is
        /// found.
        /// </summary>
        Updater m_updater=null;

        int m_iMainCamCullingMask = 0;

        private float m_fStep1 = 0f;
        private float m_fDelay = 0.5f;
        private float m_fStep2 = 1f;

        /// <summary>
        /// Creates only the plain sub-manager objects; no scene objects are made before Init.
        /// </summary>
        public CameraMgr()
        {
            m_motionBlurMgr = new MotionBlurMgr();
            m_offScreenRenderingMgr = new OffScreenRenderingMgr();
            m_shadowCasterMgr = new ShadowCasterMgr();
            m_sceneEffectMgr = new SceneEffectMgr();
        }

        /// <summary>
        /// The order matters: SetUpDepthCamera reads MainCamera's clip planes and field of view,
        /// and the lazy getters used below find components added here. After Init, post effects are
        /// off until PostEffectOn is set true.
        /// </summary>
        public void Init()
        {
            SetUpDepthCamera();
            m_motionBlurMgr.SetUpMotionBlur();
            m_offScreenRenderingMgr.SetUpCamera();
            m_shadowCasterMgr.SetUpCamera(1024, 1024);
            m_sceneEffectMgr.SetUp();
            
            // Bloom is cached straight from AddComponent, while the other two are found later by
            // their lazy getters.
            m_Bloom = MainCamera.gameObject.AddComponent<MobileBloom>();

            MainCamera.gameObject.AddComponent<CameraManager.PostEffect.BlackAndWhite>();
            BlackAndWhite.enabled = false;
            MainCamera.gameObject.AddComponent<CameraManager.PostEffect.IAmHit>();
            // The hit overlay starts fully transparent and disabled.
            IAmHit.AlphaAdjust = 0;
            IAmHit.enabled = false;

            ShutDownPostEffect();
        }

        public void Refresh()
        {
            ShadowMgr.Refresh();
            // Shadow quality is set to HIGH every time, after ShadowMgr.Refresh has run.
            ShadowMgr.Quality = ShadowCasterMgr.SHADOW_QUALITY.HIGH;

            SceneEffectMgr.Refresh();
        }

        void ShutDownPostEffect()
        {
            // Only bloom is switched here; the black-and-white and hit effects are left as they
            // are.
            m_bPostEffectOn = false;
            Bloom.enabled = false;
        }

        void TurnOnPostEffect()
        {
            m_bPostEffectOn = true;
            Bloom.enabled = true;
        }

        public bool PostEffectOn
        {
            get
            {
                return m_bPostEffectOn;
            }
            set
            {
                // The setter calls TurnOnPostEffect or ShutDownPostEffect even when the value is
                // unchanged.
                if (value == true)
                    TurnOnPostEffect();
                else
                    ShutDownPostEffect();
            }
        }

        public bool MotionBlurOn
        {
            get
            {
                return m_motionBlurMgr.MotionBlurOn;
            }
            set
            {
                // Turning motion blur off also turns the depth camera off through
                // DepthCamShouldBeOff. Turning it on does not turn the depth camera on.
                m_motionBlurMgr.MotionBlurOn = value;

                if(value == false)
                    if(DepthCamShouldBeOff) DepthCamOn = false;
            }
        }

        public bool MainCamOn
        {
            get
            {
                return m_bMainCamOn;
            }
            set
            {
                // A repeated value is ignored; otherwise the main camera's GameObject is activated
                // or deactivated and the state recorded.
                if (m_bMainCamOn == value)
                    return;

                MainCamera.gameObject.SetActiveExt(value);
                m_bMainCamOn = value;

            }
        }

        public bool OffScreenRenderingOn
        {
            get
            {
                return m_offScreenRenderingMgr.CamOn;
            }
            set
            {
                m_offScreenRenderingMgr.CamOn = value;

                // Switching off also releases the depth camera unless motion blur is still on,
                // since DepthCamShouldBeOff checks motion blur alone.
                if (value == false)
                    if(DepthCamShouldBeOff) DepthCamOn = false;
            }
        }

        public bool DepthCamOn
        {
            get
            {
                return m_bDepthCamOn;
            }
            set
            {
                // On: re-syncs clip planes and field of view with the main camera, culls
                // everything but the scene layer, and targets a new screen-sized ARGB32 texture
                // with a 24-bit depth buffer. The texture keeps the screen size from the moment it
                // is made. Off: culls nothing and releases the texture, so DepthTexture returns
                // null.
                if (value == true)
                {
                    ResetDepthCameraParam();
                    m_DepthCam.cullingMask = 1 << LayerName.iSceneLayer;
                    m_DepthBuffer = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
                    m_DepthCam.targetTexture = m_DepthBuffer;
                }
                else
                {
                    m_DepthCam.cullingMask = 0;
                    // The null check covers switching off again, or before any texture exists.
                    if(m_DepthBuffer != null) m_DepthBuffer.Release();
                    m_DepthCam.targetTexture = null;
                    m_DepthBuffer = null;
                }
                m_bDepthCamOn = value;
            }
        }

        public Camera MainCamera
        {
            get
            {
                // Camera.main is cached; Unity's null comparison also treats a destroyed camera as
                // null, so a later main camera is found again. This returns null when the scene
                // has no main camera.
                if (m_MainCam == null)
                {
                    m_MainCam = Camera.main;
                }

                if (m_updater == null && m_MainCam != null)
                {
                    m_updater = m_MainCam.gameObject.AddComponent<Updater>();
                }

                return m_MainCam;
            }
        }

        public Updater MainCamUpdater
        {
            get
            {
                if (m_updater == null )
                {
                    // Reading MainCamera adds the Updater as a side effect, so this branch returns
                    // the new component, or null without a main camera.
                    if (MainCamera != null)
                        return m_updater;
                    else
                        return null;
                }
                else
                    return m_updater;
            }
        }

        public Camera DepthCamera
        {
            get
            {
                return m_DepthCam;
            }
        }

        public FbCamera CameraCtrl
        {
            get
            {
                // Cached from SceneController.Instance.fbCamera on first use; all scripted moves
                // and physics effects go through it.
                if (m_CameraCtrl == null)
                {
                    m_CameraCtrl = SceneController.Instance.fbCamera;
                }

                return m_CameraCtrl;
            }
        }

        public Transform CameraTrans
        {
            get
            {
                // Stays null, and is retried on each read, while there is no main camera;
                // DepthCamera.Update reads it every frame.
                if (m_CameraTans == null)
                {
                    if (MainCamera != null)
                        m_CameraTans = MainCamera.gameObject.transform;
                }

                return m_CameraTans;
            }
        }

        public Transform DepthCamTrans
        {
            get
            {
                // Normally already set by SetUpDepthCamera; this fallback needs the depth camera
                // to exist.
                if (m_DepthCamTrans == null)
                {
                    m_DepthCamTrans = DepthCamera.gameObject.transform;
                }

                return m_DepthCamTrans;
            }
        }


        RenderTexture m_DepthBuffer;
        public RenderTexture DepthTexture
        {
            get
            {
                // The depth camera's current target; null whenever DepthCamOn is false, including
                // right after setup.
                return m_DepthBuffer;
            }
        }

        public CameraManager.PostEffect.IAmHit IAmHit
        {
            get
            {
                // The three effect getters search the main camera's object for components Init
                // adds, so before Init they find nothing.
                if (m_IAmHit == null)
                    m_IAmHit = MainCamera.gameObject.GetComponent<CameraManager.PostEffect.IAmHit>();
                return m_IAmHit;
            }
        }

        public CameraManager.PostEffect.BlackAndWhite BlackAndWhite
        {
            get
            {
                if (m_BlackAndWhite == null)
                    m_BlackAndWhite = MainCamera.gameObject.GetComponent<CameraManager.PostEffect.BlackAndWhite>();
                return m_BlackAndWhite;
            }
        }


        public MobileBloom Bloom
        {
            get
            {
                if (m_Bloom == null)
                    m_Bloom = MainCamera.gameObject.GetComponent<MobileBloom>();
                return m_Bloom;
            }
        }

        /// <summary>
        /// Replacement shader loaded in SetUpDepthCamera and used by RenderDepth.
        /// </summary>
        Shader m_depthRenderer;

        private string m_tag;

        /// <summary>
        /// Builds the depth camera on its own object, which survives scene loads and follows the
        /// main camera through the DepthCamera component. The texture created here is released
        /// again by the closing DepthCamOn = false, so the camera ends switched off with no target
        /// until DepthCamOn is set true.
        /// </summary>
        public void SetUpDepthCamera()
        {
            GameObject camObj = new GameObject();
            camObj.name = "DepthCamera";

            m_DepthCam = camObj.AddComponent<Camera>();
            m_DepthCam.backgroundColor = new Color(1, 1, 1, 1);
            m_DepthCamTrans = camObj.transform; 
            ResetDepthCameraParam();
            m_DepthCam.enabled = false;
            m_DepthBuffer = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            m_DepthCam.targetTexture = m_DepthBuffer;
            camObj.AddComponent<global::DepthCamera>();

            GameObject.DontDestroyOnLoad(camObj);

            m_depthRenderer = Shaders.Find("Custom/DepthRenderer");

            DepthCamOn = false;
        }

        /// <summary>
        /// Copies near and far clip planes and field of view from the main camera so the depth
        /// render covers the same view; both cameras must exist.
        /// </summary>
        public void ResetDepthCameraParam()
        {
            this.DepthCamera.nearClipPlane = this.MainCamera.nearClipPlane;
            this.DepthCamera.farClipPlane = this.MainCamera.farClipPlane;
            this.DepthCamera.fieldOfView = MainCamera.fieldOfView;
        }

        public void RenderDepth()
        {
            // A null replacement tag makes the DepthRenderer shader draw every object, and the
            // result goes to the camera's target, which is DepthTexture while DepthCamOn is true.
            this.DepthCamera.RenderWithShader(m_depthRenderer, null);
        }

        private bool DepthCamShouldBeOff
        {
            get
            {
                // True exactly when motion blur is off, so motion blur is the only feature that
                // keeps the depth camera alive when another switches off.
                bool tmp = true;

                if(MotionBlurOn)
                {
                    tmp = false;
                }

                return tmp;
            }
        }

        public OffScreenRenderingMgr OffScreenMgr
        {
            get
            {
                return m_offScreenRenderingMgr;
            }
        }

        public ShadowCasterMgr ShadowMgr
        {
            get
            {
                return m_shadowCasterMgr;
            }
        }

        public SceneEffectMgr SceneEffectMgr
        {
            get
            {
                return m_sceneEffectMgr;
            }
        }

        /// <summary>
        /// Input is paused and the player stopped. Over Step1Time, the focus point slides toward
        /// the boss and the horizontal angle turns to face it. When that focus tween completes, the
        /// callback locks focus on the boss with BODY following. After DelayTime, a delayed
        /// callback eases the offset back, refocuses the player, resumes input, restores ENTITY
        /// following and resets the camera over Step2Time. Input stays paused until that delayed
        /// callback runs.
        /// </summary>
        public void BossShowUp(EntityBase boss)
        {
            Singleton<TouchManager>.Instance.Pause();
            EntityMainRole.Instance.MoveStop(true);
            Quaternion bossRotation = boss.transform.rotation;

            // The offset is the boss position relative to the player, raised by the default focus
            // height.
            Vector3 offset = boss.position - EntityMainRole.Instance.position;
            offset += new Vector3(0, CameraCtrl.DefaultFocusOffset.y, 0);

            FbCamera.STATE_TWEENING_CALLBACK callback = (param) =>
                {
                    Vector3 extraOffset = Vector3.zero;
                    // When the boss has a BoneTrans, the gap between its root position and that
                    // bone is added to the default offset; without one the default alone is used.
                    if (boss.BoneTrans != null)
                    {
                        extraOffset = boss.position - boss.BoneTrans.position;
                    }
                    CameraCtrl.FocusPointOffsetTweening(CameraCtrl.DefaultFocusOffset + extraOffset, 0, null, null);
                    EntityMainRole.Instance.Scene.focusTarget = boss;
                    CameraCtrl.followingType = FOLLOWING_TYPE.BODY;
                    CameraCtrl.CurrentFocusPointToTargetPointImmediately();
                    Utils.DELAY_FUNC delayCallBack = delegate(object delayParam)
                    {
                        CameraCtrl.FocusPointOffsetTweening(CameraCtrl.DefaultFocusOffset, 0.1f, null, null);
                        EntityMainRole.Instance.Scene.focusTarget = EntityMainRole.Instance;
                        Singleton<TouchManager>.Instance.Resume();
                        CameraCtrl.followingType = FOLLOWING_TYPE.ENTITY;
                        CameraCtrl.Reset(null, Step2Time);
                    };
                    Utils.DelayCall(DelayTime, delayCallBack);
                };

            CameraCtrl.FocusPointOffsetTweening(offset, Step1Time, callback , null);

            // Maps boss yaw to a horizontal angle, then subtracts 360 when the result is more than
            // 180 past the default so the tween turns the short way. Example: default 30, yaw 0
            // gives 450, and 450 − 30 = 420 > 180, so angle = 30 − (360 − 420) = 90.
            float angle = 360f - bossRotation.eulerAngles.y + 90;


            if (angle - CameraCtrl.DefaultHorizontalAngle > 180f)
            {
                angle = CameraCtrl.DefaultHorizontalAngle - (360 - (angle - CameraCtrl.DefaultHorizontalAngle));
            }

            CameraCtrl.HorizontalAngleTweening(angle, Step1Time);
        }

        public void MissionComplete(EntityBase boss)
        {
            // After the 0.7 horizontal tween completes, focus stays on the player and the camera
            // resets over 2.
            FbCamera.STATE_TWEENING_CALLBACK callback =  delegate(object param) 
            {
                EntityMainRole.Instance.Scene.focusTarget = EntityMainRole.Instance;
                CameraCtrl.Reset(null, 2f);
            };

            EntityMainRole.Instance.Scene.focusTarget = EntityMainRole.Instance;

            Vector3 cDir = this.CameraCtrl.camera.transform.forward;
            cDir.y = 0;


            // Acos of the dot product gives the unsigned angle between the flattened camera
            // forward and the player's forward, 0 to 180 degrees, and 180 minus it is added to the
            // default angle. Example: the camera looking the way the player faces gives dot 1,
            // acos 0 and fAngle 180; facing opposite gives 0. Left and right turns give the same
            // value.
            float fAngle = Vector3.Dot(cDir.normalized, EntityMainRole.Instance.forward.normalized);
            fAngle = 180 - Mathf.Acos(fAngle)*Mathf.Rad2Deg;

            CameraCtrl.HorizontalAngleTweening(CameraCtrl.DefaultHorizontalAngle + fAngle, 0.7f, callback, null);
        }

        /// <summary>
        /// The first '|' section lists comma-separated effect ids, and each later section holds the
        /// comma-separated values for the id at the same position. Example:
        /// "1,5|random,0.5,0.9,0,1|30,0.5" gives id 1 with five values and id 5 with two. If the
        /// number of value sections differs from the number of ids, nothing is applied. The same
        /// callback goes to every effect, but only ids 4 to 8 pass it on.
        /// </summary>
        public void AddPhysEffect(string param, FbCamera.STATE_TWEENING_CALLBACK callback = null, object callbackParam = null)
        {
            string[] tmpArray0 = param.Split(new char[] { '|' }); // no-localization
            //          effects  per-effect params

            string[] tmpArray1 = tmpArray0[0].Split(new char[] { ',' }); // no-localization

            //validation
            if (tmpArray0.Length - 1 != tmpArray1.Length)
            {
                return;
            }

            // Ids are read with int.Parse, so a non-numeric id throws after the earlier ids have
            // already been applied.
            for (int i = 0; i < tmpArray1.Length; i++)
            {
                string[] tmpArray2 = tmpArray0[i + 1].Split(new char[] { ',' }); // no-localization
                //validation->parsing->apply
                ConstructPhysEffectParamsAndApply(int.Parse(tmpArray1[i]), tmpArray2, callback, callbackParam);
            }
        }

        // effect id to params counter
        private int PhysEffectParamCounter(int effectId)
        {
            // Full value count per id: 1 and 2 take a direction (three values), start magnitude,
            // decay rate, end magnitude and time; 3 takes the same without time; 4 takes an offset
            // and time; 5 to 8 and unknown ids take a value and time.
            switch (effectId)
            {
                case 1:
                    return 7;
                case 2:
                    return 7;
                case 3:
                    return 6;
                case 4:
                    return 4;
                case 5:
                    return 2;
                case 6:
                    return 2;
                case 7:
                    return 2;
                case 8:
                    return 2;
                default:
                    return 2;
            }
        }

        private void ConstructPhysEffectParamsAndApply(int effectId, string[] effectParams,
            FbCamera.STATE_TWEENING_CALLBACK callback = null, object callbackParam = null)
        {
            // Ids 1 to 3 accept either the full count or two fewer, the form where "random"
            // replaces the three direction values. Example: id 1 accepts 7 or 5 values, and id 3
            // accepts 6 or 4. Ids 4 to 8 are not length-checked here.
            if (PhysEffectParamCounter(effectId) >= 6 && PhysEffectParamCounter(effectId) - 2 != effectParams.Length)
            {
                // those too complex effect need custom parameters isn't just teally Vec3 + startMagnitude + decayRate
                if (PhysEffectParamCounter(effectId) != effectParams.Length)
                {
                    return;
                }
            }

            Vector3 param0Vec3 = Vector3.zero;
            Vector3 param1Vec3 = Vector3.zero;
            float startMagnitude = 0;
            float decayRate = 0;
            float endMagnitude = 0;
            float tweeningTime = 0;
            float tweeningValue = 0;

            //effect's parameters parsing
            if (effectId == 1 || effectId == 2)
            {
                // The count is checked again because the short form also passed the check above.
                if (effectParams[0] != "random")
                {
                    if (effectParams.Length != 7)
                    {
                        // number mismatch
                        return;
                    }

                    // The invariant culture makes '.' the decimal point on every device locale,
                    // and malformed numbers make float.Parse throw.
                    param0Vec3 = new Vector3(float.Parse(effectParams[0], CultureInfo.InvariantCulture), float.Parse(effectParams[1], CultureInfo.InvariantCulture), float.Parse(effectParams[2], CultureInfo.InvariantCulture));
                    startMagnitude = float.Parse(effectParams[3], CultureInfo.InvariantCulture);
                    decayRate = float.Parse(effectParams[4], CultureInfo.InvariantCulture);
                    endMagnitude = float.Parse(effectParams[5], CultureInfo.InvariantCulture);
                    tweeningTime = float.Parse(effectParams[6], CultureInfo.InvariantCulture);
                }
                else
                {
                    // Each component is drawn from 0 to 1 before normalizing, so the random
                    // direction is a unit vector with no negative component.
                    param0Vec3 = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
                    param0Vec3.Normalize();
                    startMagnitude = float.Parse(effectParams[1], CultureInfo.InvariantCulture);
                    decayRate = float.Parse(effectParams[2], CultureInfo.InvariantCulture);
                    endMagnitude = float.Parse(effectParams[3], CultureInfo.InvariantCulture);
                    tweeningTime = float.Parse(effectParams[4], CultureInfo.InvariantCulture);
                }
            }
            else if (effectId == 3)
            {
                if (effectParams[0] != "random")
                {
                    if (effectParams.Length != 6)
                    {
                        // number mismatch
                        return;
                    }
                    param0Vec3 = new Vector3(float.Parse(effectParams[0], CultureInfo.InvariantCulture), float.Parse(effectParams[1], CultureInfo.InvariantCulture), float.Parse(effectParams[2], CultureInfo.InvariantCulture));
                    startMagnitude = float.Parse(effectParams[3], CultureInfo.InvariantCulture);
                    decayRate = float.Parse(effectParams[4], CultureInfo.InvariantCulture);
                    endMagnitude = float.Parse(effectParams[5], CultureInfo.InvariantCulture);
                }
                else
                {
                    param0Vec3 = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
                    param0Vec3.Normalize();
                    startMagnitude = float.Parse(effectParams[1], CultureInfo.InvariantCulture);
                    decayRate = float.Parse(effectParams[2], CultureInfo.InvariantCulture);
                    endMagnitude = float.Parse(effectParams[3], CultureInfo.InvariantCulture);
                }
            }
            else if (effectId == 4)
            {
                // Id 4 fills param1Vec3, not param0Vec3, with the offset and then reads a time.
                param1Vec3 = new Vector3(float.Parse(effectParams[0], CultureInfo.InvariantCulture), float.Parse(effectParams[1], CultureInfo.InvariantCulture), float.Parse(effectParams[2], CultureInfo.InvariantCulture));
                tweeningTime = float.Parse(effectParams[3], CultureInfo.InvariantCulture);
            }
            else if (effectId == 5 || effectId == 7 || effectId == 6 || effectId == 8)
            {
                // Ids 5 to 8 share one target value and a time.
                tweeningValue = float.Parse(effectParams[0], CultureInfo.InvariantCulture);
                tweeningTime = float.Parse(effectParams[1], CultureInfo.InvariantCulture);
            }

            // Values an id does not read stay at zero, and an id outside 1 to 8 matches no case,
            // so nothing is applied.
            switch (effectId)
            {
                case 1:
                    CameraCtrl.AddSimpleHarmonicMotion(param0Vec3, tweeningTime, startMagnitude, decayRate, endMagnitude);
                    return;
                case 2:
                    CameraCtrl.AddAttenuationSimpleHarmonicMotion(param0Vec3, tweeningTime, startMagnitude, decayRate, endMagnitude);
                    return;
                case 3:
                    CameraCtrl.AddRecoil(param0Vec3, startMagnitude, decayRate, endMagnitude);
                    return;
                case 4:
                    CameraCtrl.FocusPointOffsetTweening(param1Vec3, tweeningTime, callback, callbackParam);
                    return;
                case 5:
                    CameraCtrl.MagnitudeTweening(tweeningValue, tweeningTime, callback, callbackParam);
                    return;
                case 6:
                    CameraCtrl.HorizontalAngleTweening(tweeningValue, tweeningTime, callback, callbackParam);
                    return;
                case 7:
                    CameraCtrl.VerticalAngleTweening(tweeningValue, tweeningTime, callback, callbackParam);
                    return;
                case 8:
                    CameraCtrl.FOVTweening(tweeningValue, tweeningTime, callback, callbackParam);
                    return;
            }
        }

        public void BeingShot()
        {
            // Calls Hit on the hit overlay component that Init added to the main camera.
            IAmHit.Hit();
        }

        public void SetPlayerState(GlobalState.PlayerState state)
        {
            // NORMAL restores the HUD and removes black-and-white. DEAD greys the HUD, disables
            // the hit overlay and applies black-and-white. Any other state only removes
            // black-and-white and leaves the HUD alone. Bloom is applied only in NORMAL and
            // removed otherwise, and only while post effects are on.
            switch (state)
            {
                case GlobalState.PlayerState.NORMAL:
                    {
                        UGUIHUDManager.GetInstance().SetHudGrey(false);
                        BlackAndWhite.RemoveEffect();
                        if (m_bPostEffectOn) Bloom.ApplyEffect();
                    }
                    break;
                case GlobalState.PlayerState.DEAD:
                    {
                        UGUIHUDManager.GetInstance().SetHudGrey(true);
                        IAmHit.enabled = false;
                        BlackAndWhite.ApplyEffect();
                        if (m_bPostEffectOn) Bloom.RemoveEffect();
                    }
                    break;
                default:
                    {
                        BlackAndWhite.RemoveEffect();
                        if (m_bPostEffectOn) Bloom.RemoveEffect();
                    }
                    break;
            }
        }
    }
}
