using System;
using System.Collections.Generic;
using UnityEngine;

using CameraManager;
using DG.Tweening;
using Engine;


/// <summary>
/// Unity calls the On* handlers by name when animation events fire on clips of the Animator on this
/// GameObject, so renaming a handler detaches the events that use it.
/// </summary>
public class ModAction : MonoBehaviour
{
    /// <summary>
    /// Effect ids passed to the effect manager; their decimal strings are also used as child object
    /// names, so the effect can later be found and destroyed under a buff point.
    /// </summary>
    private const int CONST_BORN_EFFECT_ID_AIR = 9990;
    private const int CONST_BORN_EFFECT_ID_LAND = 9991;

    /// <summary>
    /// Prefix for Animator state tags; a state tagged with this prefix plus a full event id is how
    /// the code recognises that the Animator has entered that event's state.
    /// </summary>
    private const string CONST_TAG_FMT = "tt_";

    private EntityBase m_owner;
    private Animator m_animator;

    /// <summary>
    /// Pending ids per layer. They are written to the Animator parameters in the next Update and
    /// then reset to -1, so each is visible for one frame; a value other than -1 also marks the
    /// layer as busy for the end and chain callbacks.
    /// </summary>
    private int m_todoEventId_up;
    private int m_todoEventId_down;
    private int m_todoEventId_all;
    /// <summary>
    /// Desired id per layer, read by IsCurState. EnsureEvent re-asserts these every frame until the
    /// Animator's state tag matches, and they stay set after the pending ids are cleared.
    /// </summary>
    private int m_curEventId_up;
    private int m_curEventId_down;
    private int m_curEventId_all;
    /// <summary>
    /// Maps a short id given to ActionBegin_Const to the full id it resolved to, so ActionEnd_Const
    /// ends that same state even if situation or weapon changed in between.
    /// </summary>
    private Dictionary<int, int> m_constevent_id_dic;
    /// <summary>
    /// Caches of Animator.StringToHash for tag strings and parameter names, filled lazily so each
    /// string is hashed once.
    /// </summary>
    private Dictionary<int, int> m_eventId2tagHashCode_dic;
    private Dictionary<string, int> m_layerName2HashCode_dic;

    private bool m_canChangeActionSpeed = true;

    /// <summary>
    /// Seconds left before GameUpdate restores speed 1; zero means no restore is pending.
    /// </summary>
    private float m_aniSpeedRecoverTime = 0;

    public ModAction()
    {
        m_todoEventId_up = -1;
        m_todoEventId_down = -1;
        m_todoEventId_all = -1;
        m_curEventId_up = -1;
        m_curEventId_down = -1;
        m_curEventId_all = -1;
        m_constevent_id_dic = new Dictionary<int, int>();
        m_eventId2tagHashCode_dic = new Dictionary<int, int>();
        m_layerName2HashCode_dic = new Dictionary<string, int>();
    }

    /// <summary>
    /// SetFootDir and the monster birth callbacks use the owner without a null check, so this must
    /// be called before they run.
    /// </summary>
    public void SetOwner(EntityBase owner)
    {
        m_owner = owner;
    }

    public void ActionBegin(int eventId, bool restart=true)
    {
        if (IsUnavailible())
            return;

        if (eventId == -1)
        {
            return;
        }

        if (!restart && IsCurState(ModAction.EventID2Layer(eventId), eventId))
        {
            return;
        }

        if (!IsEventIdExistInController(eventId))
        {
            return;
        }

        TodoEvent(eventId);
    }

    /// <summary>
    /// Chains actions: toEventId starts only while fromEventId is the current id of its own layer,
    /// and that layer may differ from toEventId's layer.
    /// </summary>
    public void ActionBegin(int fromEventId, int toEventId, bool restart = true)
    {
        if (IsUnavailible())
            return;

        ///只有当前状态是fromEventId的时候才能设置切换到toEventId状态
        int layer = EventID2Layer(fromEventId);
        if (IsCurState(layer, fromEventId))
        {
            ActionBegin(toEventId, restart);
        }
    }

    /// <summary>
    /// Ignored unless the id is still current, so a late end for an action that was already
    /// replaced does not disturb the newer one; otherwise the layer falls back to its default
    /// action.
    /// </summary>
    public void ActionEnd(int eventId)
    {
        if (IsUnavailible())
            return;

        int layer = EventID2Layer(eventId);

        if (IsCurState(layer, eventId))
        {
            LayerBackToDefault(layer);
        }
    }

    public void ActionContinue(int eventId)
    {
        if (IsUnavailible())
            return;

        m_canChangeActionSpeed = false;

        int layer = EventID2Layer(eventId);

        if (IsCurState(layer, eventId))
        {
            SetActionSpeed(1, 0);
        }
    }

    /// <summary>
    /// Resolves a short id through situation and weapon before starting it; a failed resolution
    /// stores -1 here, and ActionBegin then ignores it.
    /// </summary>
    public void ActionBegin_Const(int eventId, bool restart = true)
    {
        if (IsUnavailible())
            return;

        int nRealEventId = GetFullEventId(eventId);
        
        m_constevent_id_dic[eventId] = nRealEventId;

        ActionBegin(nRealEventId, restart);
    }

    public void ActionEnd_Const(int eventId)
    {
        if (IsUnavailible())
            return;

        int nRealEventId = 0;

        // With no recorded entry, TryGetValue leaves 0, so ActionEnd is asked to end id 0 on the
        // all layer.
        m_constevent_id_dic.TryGetValue(eventId, out nRealEventId);


        ActionEnd(nRealEventId);
    }

    /// <summary>
    /// Short ids listed here get a layer (1 for 2, 4, 5, 6 and 20; 2 for 1 and 3; 3 for the rest)
    /// and are expanded to the best matching full id. Any other id, including -1 and ids that are
    /// already full, is returned unchanged. Example: 3 with situation 1 and weapon 2 first tries
    /// 203012.
    /// </summary>
    public int GetFullEventId(int eventId)
    {
        if (IsUnavailible())
            return -1;

        switch (eventId)
        {
            case 1:
                return GetFullEventId(2, eventId, GetSituation(), GetWeaponType());
            case 2:
                return GetFullEventId(1, eventId, GetSituation(), GetWeaponType());
            case 3:
                return GetFullEventId(2, eventId, GetSituation(), GetWeaponType());
            case 4:
                return GetFullEventId(1, eventId, GetSituation(), GetWeaponType());
            case 5:
                return GetFullEventId(1, eventId, GetSituation(), GetWeaponType());
            case 6:
                return GetFullEventId(1, eventId, GetSituation(), GetWeaponType());


            case 20:
                return GetFullEventId(1, eventId, GetSituation(), GetWeaponType());
            case 21:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 22:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 23:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 24:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 25:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 26:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 30:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 31:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 35:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
            case 36:
                return GetFullEventId(3, eventId, GetSituation(), GetWeaponType());
        }
        return eventId;
    }

    private int GetFullEventId(int layer, int eventId, int situation, int weapontype)
    {
        // Full ids pack layer, action, situation and weapon type in decimal: layer 1, action 2,
        // situation 3 and weapon 4 give 102034. The fields stay apart only while weapontype is
        // below 10 and situation below 100.
        int nrealstate = layer * 100000 + eventId * 1000 + situation * 10 + weapontype;

        /// 检测场景状态+武器状态 
        if (IsEventIdExistInController(nrealstate))
        {
            return nrealstate;
        }

        /// 检测武器状态
        nrealstate = layer * 100000 + eventId * 1000 + weapontype;
        if (IsEventIdExistInController(nrealstate))
        {
            return nrealstate;
        }

        /// 检测场景状态
        nrealstate = layer * 100000 + eventId * 1000 + situation * 10;
        if (IsEventIdExistInController(nrealstate))
        {
            return nrealstate;
        }

        /// 默认无武器状态
        nrealstate = layer * 100000 + eventId * 1000;
        if (IsEventIdExistInController(nrealstate))
        {
            return nrealstate;
        }

        // Reached only when all four candidates are missing. For action 2 on layer 1, the last
        // candidate 102000 always counts as existing while a controller is set.
        return -1;
    }

    public void SetFootDir(float dirx, float diry)
    {
        if (IsUnavailible())
            return;

        // Scales the foot blend direction by 0.9 while the owner is shooting, so dirx 1.0 becomes
        // 0.9.
        GetAnimator().SetFloat("FOOT_DIR_X", dirx * (m_owner.IsShooting()?0.9f:1.0f));
        GetAnimator().SetFloat("FOOT_DIR_Y", diry * (m_owner.IsShooting() ? 0.9f : 1.0f));
    }

    public void SetActionSpeed(string paramStr)
    {
        if(GetAnimator() == null)
        {
            return;
        }

        // StrToList must yield at least two elements that are boxed floats; the casts below unbox,
        // so an int or double element throws InvalidCastException.
        object[] param = BTTool.Instance.StrToList(paramStr);


        float speed = (float)param[0];
        float t = (float)param[1]; 

        SetActionSpeed(speed, t); 
    }

    /// <summary>
    /// Sets the speed for the whole Animator and arms the restore timer; a t of 0 keeps the speed
    /// until another call changes it.
    /// </summary>
    public void SetActionSpeed(float speed, float t)
    {
        if (IsUnavailible())
            return;

        GetAnimator().speed = speed;
        m_aniSpeedRecoverTime = t;
    }
    /// <summary>
    /// Must be called each frame from outside. Example with t 0.5 and dt 0.2: the timer goes 0.3,
    /// 0.1, then -0.1, and speed returns to 1 with the timer back at 0; only a negative remainder
    /// triggers the restore.
    /// </summary>
    public void GameUpdate(float dt)
    {
        if (m_aniSpeedRecoverTime > 0)
        {
            m_aniSpeedRecoverTime -= dt;
        }

        if (m_aniSpeedRecoverTime < 0)
        {
            SetActionSpeed(1, 0);
        }
    }

    /// <summary>
    /// Resets the event ids and the const map when no owner has been assigned yet, leaving the two
    /// hash caches as the constructor built them.
    /// </summary>
    void Awake()
    {
        if (m_owner == null)
        {
            m_todoEventId_up = -1;
            m_todoEventId_down = -1;
            m_todoEventId_all = -1;
            m_curEventId_up = -1;
            m_curEventId_down = -1;
            m_curEventId_all = -1;
            m_constevent_id_dic = new Dictionary<int, int>();
        }
    }

    void Update()
    {
        if (IsUnavailible())
            return;

        WriteEventToUnity(1, m_todoEventId_up);
        WriteEventToUnity(2, m_todoEventId_down);
        WriteEventToUnity(3, m_todoEventId_all);
        TodoEvent(-1);

        EnsureEvent();
    }

    /// <summary>
    /// The int parameter must be the current event, as IsCallBackEventValid checks, and the first
    /// string element must unbox to int. The overload receives the int parameter as the from-id and
    /// that element as the id to start, and runs only when that element's layer has no pending id.
    /// </summary>
    void OnAction(AnimationEvent evt)
    {
        if (IsUnavailible())
            return;

		if (!IsCallBackEventValid(evt))
            return;

        int eventId = evt.intParameter;

        object[] param = BTTool.Instance.StrToList(evt.stringParameter);

        int preEvent = (int)param[0];

        int layer = EventID2Layer(preEvent);

        if (!IsLayerBusy(layer))
        {
            ActionBegin(eventId, preEvent);
        }
    }

    /// <summary>
    /// Applies the speed and restore time from the event's string unless ActionContinue has locked
    /// speed for the current action.
    /// </summary>
    void OnActionSpeed(AnimationEvent evt)
    {
        if (IsUnavailible())
            return;

		if (!IsCallBackEventValid(evt))
            return;

        if (!m_canChangeActionSpeed)
        {
            return;
        }

        SetActionSpeed(evt.stringParameter);
    }

    void OnTimeScale(AnimationEvent evt)
    {
        if (IsUnavailible())
            return;

		if (!IsCallBackEventValid(evt))
            return;
        // Passes the raw string to the current scene's time-scale handler; nothing happens while
        // no scene is current.
        if (null != SceneController.Instance.CurrentScene)
            SceneController.Instance.CurrentScene.OnTimeScale(evt.stringParameter);
    }

    void OnEnd(AnimationEvent evt)
    {
        if (IsUnavailible())
            return;

		if (!IsCallBackEventValid(evt))
            return;

        int eventId = evt.intParameter;

        int layer = EventID2Layer(eventId);

        // Returns the layer to default only if no new id is pending there and the event is still
        // current, so an end that fires in the same frame as a newly queued action is dropped.
        if (!IsLayerBusy(layer) && IsCurState(layer, eventId))
        {
            LayerBackToDefault(layer);
        }
    }

    void OnAllEnd(AnimationEvent evt)
    {
        if (IsUnavailible())
            return;

		if (!IsCallBackEventValid(evt))
            return;

        int eventId = evt.intParameter;

        int layer = EventID2Layer(eventId);

        // Unlike OnEnd, the busy check is on the all layer while the current check is on the
        // event's own layer, and the reset restores both the up and down defaults.
        if (!IsLayerBusy(3) && IsCurState(layer, eventId))
        {
            LayerBackToDefault(3);
        }
    }

    void OnChangeWeapon_Hide(AnimationEvent evt)
    {

    }

    void OnDead(AnimationEvent evt)
    {
        if (IsUnavailible())
            return;

		if (!IsCallBackEventValid(evt))
            return;
        if (m_owner != null)
        {
            m_owner.OnDieEnd();
        }
    }

    void OnBorn_Begin(AnimationEvent evt)
    {
        // The birth callbacks from here on act on the global camera, UI and effects without
        // checking the event against the current action.
        Singleton<CameraMgr>.Instance.MainCamera.enabled = true;
        Singleton<CameraMgr>.Instance.MainCamera.fieldOfView = 30f;
    }

    void OnBorn_CameraReset(AnimationEvent evt)
    {
        FbCamera controller = Singleton<CameraMgr>.Instance.CameraCtrl;
        controller.followingType = FOLLOWING_TYPE.ENTITY;

        // After the camera reset completes, removes the BuffPoint_1 child named after the owner's
        // ToString, shows the HUD and battle panel with the auto-fight, quit and weapon-switch
        // buttons hidden and the finger guide shown, and destroys GuideMask under UGUIRootCanvas.
        FbCamera.STATE_TWEENING_CALLBACK h = (kArg) =>
        {
            if (m_owner != null)
            {
                if (m_owner.BuffPoint_1.FindChild(m_owner.ToString()) != null)
                {
                    UtilsExtends.Destroy(m_owner.BuffPoint_1.FindChild(m_owner.ToString()).gameObject);
                }
            }
            UGUIHUDManager.GetInstance().SetActive(true);
            Singleton<BattlePanelView>.Instance.loadBattlePanelUI(true);
            Singleton<BattlePanelView>.Instance.BattlePanelObj.transform.FindChild("BattlebtnAutoFight").gameObject.SetActiveExt(false);
            Singleton<BattlePanelView>.Instance.BattlePanelObj.transform.FindChild("BattlebtnQuit").gameObject.SetActiveExt(false);
            Singleton<BattlePanelView>.Instance.BattlePanelObj.transform.FindChild("BattleSwitchWeaponUI").gameObject.SetActiveExt(false);
            Singleton<BattlePanelView>.Instance.BattlePanelObj.transform.parent.FindChild("UGUIFinger").gameObject.SetActiveExt(true);
            GameObject root = GameObject.Find("UGUIRootCanvas");
            UnityEngine.Object.Destroy(root.transform.FindChild("GuideMask").gameObject);
        };
        controller.Reset(h, 2.0f);
    }

    void OnBorn_Teach(AnimationEvent evt)
    {
        Singleton<ScriptTriggerManager>.Instance.Trigger("VIEW_ONSHOW", "1");
        Singleton<ScriptTriggerManager>.Instance.Trigger("VIEW_ONSHOW", "20");
    }

    void OnBorn_Shake(AnimationEvent evt)
    {
        FbCamera.STATE_TWEENING_CALLBACK h = (param) => { };
        // The shake is vertical, with a random signed amplitude in [-1, 1]; the completion
        // callback does nothing.
        Vector3 a = new Vector3(0, UnityEngine.Random.Range(-1.0f, 1.0f), 0);
        Singleton<CameraMgr>.Instance.CameraCtrl.AddAttenuationSimpleHarmonicMotion(a, 0.5f, 1.0f, 0.15f, 0.0f, h);
    }

    void OnBorn_Blur_Begin(AnimationEvent evt)
    {
        // Turned on here and off only by OnBorn_Blur_End, so a clip needs both events to avoid
        // leaving blur on.
        Singleton<CameraMgr>.Instance.MotionBlurOn = true;
    }

    void OnBorn_Blur_End(AnimationEvent evt)
    {
        Singleton<CameraMgr>.Instance.MotionBlurOn = false;
    }

    void OnBorn_Effect_Begin_Land(AnimationEvent evt)
    {
        // On a successful load, the effect object is named after its id and parented to the main
        // role's BuffPoint_1, not to this owner's; a failed load is ignored.
        IzCommonEffect.ON_LOAD_RES_FINISH h = (kEffect, bSucceed, kArg) =>
        {
            if (bSucceed)
            {
                kEffect.m_kGO.name = ModAction.CONST_BORN_EFFECT_ID_LAND.ToString();
                UtilsForLua.SetParents(EntityMainRole.Instance.BuffPoint_1.gameObject, kEffect.m_kGO);
                kEffect.Play();
            }
        };

        IzCommonEffectManager.ms_kSig.CreateEffect(CONST_BORN_EFFECT_ID_LAND).LoadResByType(h);
    }

    void OnBorn_Effect_End_Air(AnimationEvent evt)
    {
        if (m_owner != null)
        {
            // Finds the owner's BuffPoint_4 child by the air effect id string and destroys it if
            // present.
            var child = m_owner.BuffPoint_4.FindChild(ModAction.CONST_BORN_EFFECT_ID_AIR.ToString());
            if (child != null) child.gameObject.Destroy();
        }
    }

    public void OnShow_End(AnimationEvent evt)
    {
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_SHOW_ACTION_END);
    }

    public void OnMonsterBorn_Begin(AnimationEvent evt)
    {
        // Forwards the int parameter to the owner without checking the event against the current
        // action.
        m_owner.BornActionBegin(evt.intParameter);
    }

    public void OnMonsterBorn_End(AnimationEvent evt)
    {
        m_owner.BornActionEnd(evt.intParameter);
    }

    private void TodoEvent(int eventId)
    {
        if (IsUnavailible())
            return;

        // Queues eventId on its layer and records it as current, while -1 only clears pending ids.
        // A new action (one not already current) restores speed 1 and re-enables speed events.
        int layer = EventID2Layer(eventId);

        if (eventId != -1 && !IsCurState(layer, eventId))
        {
            SetActionSpeed(1, 0);
            m_canChangeActionSpeed = true;
        }

        switch (layer)
        {
            case 1:
                // Queuing on the up or down layer cancels a pending all-layer id and drops a
                // current all-layer action.
                m_todoEventId_up = eventId;
                m_todoEventId_all = -1;
                if (eventId != -1)
                {
                    m_curEventId_up = eventId;
                    if (!IsCurState(3, -1))//connot change,last action is 3
                    {
                        m_curEventId_all = -1;
                    }
                }
                break;

            case 2:
                m_todoEventId_down = eventId;
                m_todoEventId_all = -1;
                if (eventId != -1)
                {
                    m_curEventId_down = eventId;
                    if (!IsCurState(3, -1))//connot change,last action is 3
                    {
                        m_curEventId_all = -1;
                    }
                }
                break;

            case 3:
                // Queuing on the all layer cancels pending up and down ids, sets up to the
                // resolved default for short id 2, and sets down to -1, since GetFullEventId
                // returns -1 unchanged.
                m_todoEventId_all = eventId;
                m_todoEventId_up = -1;
                m_todoEventId_down = -1;
                if (eventId != -1)
                {
                    m_curEventId_all = eventId;
                    m_curEventId_up = GetFullEventId(2);
                    m_curEventId_down = GetFullEventId(-1);
                }
                break;
            default:
                Debug.Log("unckown layer1 " + layer);
                break;
        }
    }

    private void WriteEventToUnity(int layer, int eventId)
    {
        switch (layer)
        {
            case 1:
                // Parameter name hashes come from the cache, and a -1 id is written unchanged.
                GetAnimator().SetInteger(EventName2HashCode("EVENT_ID_UP"), eventId);
                break;
            case 2:
                GetAnimator().SetInteger(EventName2HashCode("EVENT_ID_DOWN"), eventId);
                break;
            case 3:
                GetAnimator().SetInteger(EventName2HashCode("EVENT_ID_ALL"), eventId);
                break;
            default:
                Debug.Log("unknown layer2 " + layer);
                break;
        }
    }

    private void EnsureEvent()
    {
        if (m_curEventId_up != -1)
        {
            // Re-asserts a current id whose tag the Animator does not show yet, so a one-frame
            // parameter pulse the Animator missed is repeated.
            if (!IsCurStateInUnity(1, m_curEventId_up))
            {
                WriteEventToUnity(1, m_curEventId_up);
            }
        }

        if (m_curEventId_down != -1)
        {
            // A current down action whose action field is 3 is re-resolved every frame, so the
            // default down action follows situation and weapon changes: 203000 becomes 203012 once
            // situation 1 and weapon 2 have a matching state.
            if (FullEventId2ActionID(m_curEventId_down) == 3)
            {
                m_curEventId_down = GetFullEventId(3);
            }

            if (!IsCurStateInUnity(2, m_curEventId_down))
            {
                WriteEventToUnity(2, m_curEventId_down);
            }
        }

        if (m_curEventId_all != -1)
        {
            if (!IsCurStateInUnity(3, m_curEventId_all))
            {
                WriteEventToUnity(3, m_curEventId_all);
            }
        }
    }

    private int FullEventId2ActionID(int fullEventId)
    {
        // Extracts the action field: 203012 % 100000 = 3012, then / 1000 = 3; -1 gives 0.
        return (fullEventId % 100000) / 1000;
    }

    private Animator GetAnimator()
    {
        // Caches the Animator on this GameObject and, on every call, forces it enabled, silences
        // warnings and sets AlwaysAnimate culling so it keeps updating and firing events off
        // screen. IsUnavailible runs this at most entry points, so these settings are re-applied
        // continually.
        if (m_animator == null)
        {
            m_animator = GetComponent<Animator>();
        }

        if (m_animator != null)
        {
            if (!m_animator.enabled)
            {
                m_animator.enabled = true;
            }

            if (m_animator.logWarnings)
            {
                m_animator.logWarnings = false;
            }

            if (m_animator.cullingMode != AnimatorCullingMode.AlwaysAnimate)
            {
                m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
        }

        return m_animator;
    }

    private bool IsCurState(int layer, int eventId)
    {
        // Compares against this component's desired ids, not the Animator's real state;
        // IsCurState(3, -1) is true when no all-layer action is current.
        switch (layer)
        {
            case 1:
                return eventId == m_curEventId_up;
            case 2:
                return eventId == m_curEventId_down;
            case 3:
                return eventId == m_curEventId_all;
            default:
                Debug.Log("unknown layer6 " + layer);
                break;
        }
        return false;
    }

    private bool IsCurStateInUnity(int layer, int eventId)
    {
        AnimatorStateInfo stateinfo = GetCurrentAnimatorState(layer);

        // For layer 2 with id 3, also reports true whenever an all-layer action is current.
        if (layer == 2 && eventId == 3)
        {
            return !IsCurState(3, -1) || stateinfo.tagHash == EventId2TagHashCode(eventId);
        }

        return stateinfo.tagHash == EventId2TagHashCode(eventId);
    }

    private bool IsLayerBusy(int layer)
    {
        // A layer is busy while it holds a pending id that Update has not written yet.
        switch (layer)
        {
            case 1:
                return m_todoEventId_up != -1;
            case 2:
                return m_todoEventId_down != -1;
            case 3:
                return m_todoEventId_all != -1;
            default:
                Debug.Log("unknown layer3 " + layer);
                break;
        }
        return false;
    }

    public static int EventID2Layer(int eventId)
    {
        // Below 100000, which covers short ids and -1, and from 300000 up the id belongs to the
        // all layer; 1xxxxx is up and 2xxxxx is down.
        if (eventId < 100000)
        {
            return 3;
        }
        else if (eventId < 200000)
        {
            return 1;
        }
        else if (eventId < 300000)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    public static string EventID2Tag(int eventId)
    {
        // Gives the tag a controller state needs for IsCurStateInUnity to recognise it, e.g.
        // 102000 gives tt_102000.
        return CONST_TAG_FMT + eventId;
    }

    public static int Layer2LayerIndex(int layer)
    {
        // With layer_total fixed at 2, layer 1 maps to Animator layer index 1 and every other
        // value to index 0, so the down and all layers share the base layer.
        int layer_total = 2;

        if (layer_total >= 3)
        {
            //3层以上都是规范中的ALL层 (3n | action n = 1,2,...,max_n)
            return layer;
        }


        if (layer_total == 1)
        {
            return 0;
        }
        else if (layer_total == 2)
        {
            if (layer == 1)
                return 1;

            return 0;
        }
        else
        {
            Debug.Log("no layer~~~~~~~");
            return 0;
        }
    }

    public static string Layer2EventName(int layer)
    {
        switch (layer)
        {
            case 1:
                return "EVENT_ID_UP";
            case 2:
                return "EVENT_ID_DOWN";
            case 3:
                return "EVENT_ID_ALL";
            default:
                Debug.Log("unknown layer9 " + layer);
                break;
        }
        // Unknown layers fall back to the all-layer parameter name.
        return "EVENT_ID_ALL";
    }

    public bool IsSwapingWeapon()
    {
        // True when the current up action's field is 4 or 5, e.g. 104030 gives 4.
        int actionId = FullEventId2ActionID(m_curEventId_up);
        return actionId == 4 || actionId == 5;
    }

    private bool IsUnavailible()
    {
        return GetAnimator() == null;
    }

    private AnimatorStateInfo GetCurrentAnimatorState(int layer)
    {
        int index = Layer2LayerIndex(layer);
        int layerCount = GetAnimator().layerCount;
        // Falls back to index 0 when the controller has fewer layers than the mapped index.
        index = index < layerCount ? index : 0;
        return GetAnimator().GetCurrentAnimatorStateInfo(index);
    }

    private bool IsCallBackEventValid(AnimationEvent evt)
    {
        int eventId = evt.intParameter;

        int layer = EventID2Layer(eventId);

        // Drops events that do not belong to the current action on their layer.
        if (!IsCurState(layer, eventId))
            return false;

        int index = Layer2LayerIndex(layer);

        AnimatorStateInfo currStateinfo = GetCurrentAnimatorState(index);


        float a = evt.time;
        // Playhead within the current loop: a 2 s clip at normalizedTime 1.25 gives 0.5 s, so an
        // event at 0.4 s is accepted and one at 0.6 s is rejected.
        float b = currStateinfo.length * (currStateinfo.normalizedTime % 1);

        Animator animator = GetAnimator();

        // During a transition, an event is accepted outright if the current state is not the
        // event's state. Otherwise its normalized position must not exceed transition progress
        // times the configured duration: an event at 0.03 of the clip with duration 0.07 passes
        // once progress reaches about 0.43.
        if (animator.IsInTransition(index))
        {
            if (currStateinfo.tagHash != EventId2TagHashCode(eventId))
            {
                return true;
            }

            float rate = evt.time / currStateinfo.length;
            float duration = GetEventDuration(eventId);

            if (rate <= animator.GetAnimatorTransitionInfo(index).normalizedTime * duration)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (a > b)
            {
                return false;
            }

            return true;
        }


    }

    //退到默认状态
    private void LayerBackToDefault(int layer)
    {
        // The defaults are short id 2 for the up layer and short id 3 for the down layer, each
        // resolved through ActionBegin_Const; resetting the all layer, or an unknown layer,
        // restarts both.
        switch (layer)
        {
            case 1:
                ActionBegin_Const(2);
                break;
            case 2:
                ActionBegin_Const(3);
                break;
            case 3:
                ActionBegin_Const(2);
                ActionBegin_Const(3);
                break;
            default:
                Debug.Log("unknown layer10 " + layer);
                ActionBegin_Const(2);
                ActionBegin_Const(3);
                break;
        }
    }

    private int GetSituation()
    {
        // Without an owner, situation and weapon type are both 0, so all four resolution
        // candidates collapse to the bare full id.
        if (m_owner != null)
        {
            return m_owner.GetSituation();
        }
        return 0;
    }

    private int GetWeaponType()
    {
        if (m_owner != null)
        {
            return m_owner.CurrentWeaponType;
        }

        return 0;
    }

    private bool IsEventIdExistInController(int eventId)
    {
        // An id exists when the stateModel config for the controller's name has an entry for it;
        // 102000 counts for any controller, and with no controller nothing exists.
        RuntimeAnimatorController controller = GetAnimator().runtimeAnimatorController;

        if (controller == null)
        {
            return false;
        }

        if (eventId == 102000)//bullet default state
        {
            return true;
        }

        return DataEntry.stateModel.GetConfig(GameTools.GetRuntimeAnimatorControllerName(controller), eventId) != null;
    }

    private float GetEventDuration(int eventId)
    {
        // Used as a factor on transition progress in IsCallBackEventValid; 0.07 is returned when
        // there is no controller, for 102000, or when no config entry exists.
        RuntimeAnimatorController controller = GetAnimator().runtimeAnimatorController;

        if (controller == null)
        {
            return 0.07f;
        }

        if (eventId == 102000)//bullet default state
        {
            return 0.07f;
        }

        ModelStateVo stateVo = DataEntry.stateModel.GetConfig(GameTools.GetRuntimeAnimatorControllerName(controller), eventId);

        if (stateVo == null)
        {
            return 0.07f;
        }

        return stateVo.duration;
    }

    private int EventId2TagHashCode(int id)
    {
        // Hashes the same "tt_" plus id string that EventID2Tag builds, and caches the result per
        // id.
        int ret = 0;
        if (!m_eventId2tagHashCode_dic.TryGetValue(id, out ret))
        {
            ret = Animator.StringToHash(CONST_TAG_FMT + id);
            m_eventId2tagHashCode_dic[id] = ret;
        }

        return ret;
    }

    private int EventName2HashCode(string name)
    {
        int ret = 0;
        if (!m_layerName2HashCode_dic.TryGetValue(name, out ret))
        {
            ret = Animator.StringToHash(name);
            m_layerName2HashCode_dic[name] = ret;
        }

        return ret;
    }
}
