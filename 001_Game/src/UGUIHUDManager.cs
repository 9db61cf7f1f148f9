/*
 * Keeps screen-space HUD elements glued to world objects: health bars and item markers, floating
 * hit numbers, arrows toward off-screen monsters and a direction tip for auto-navigation. The
 * class is a singleton. InitHud stores the main camera and starts an asynchronous bundle load.
 * OnHudLoaded then finds the templates and attaches an Updater whose LateUpdate runs
 * UpdateHudPosition and UpdateFlyNumber while SetActive(true) is in force. Bars come from a queue
 * pool and text roots from buckets keyed by image count. Every position goes from world to screen
 * pixels to anchored units of the reference resolution via ScreenToAnchroed. HudMonsterTips sets
 * m_ArrowFlag, which HudGoTips reads, so monster arrows should be refreshed before the go tip each
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using UnityEngine.UI;

/// <summary>
/// UGUI HUD管理器类
/// </summary>
public class UGUIHUDManager
{
    #region 成员变量
    /// <summary>
    /// Upward drift of a floating number in anchored units per second; over its 0.7 s life a number
    /// rises 157 * 0.7 = 109.9 units above its hit point.
    /// </summary>
    private static readonly float JUMP_SPD = 157f;
    private static readonly float MAX_SCALE = 2f;
    private static readonly float MIN_SCALE = 1f;
    /// <summary>
    /// A number's scale pulse and fade run only while its age lies strictly between
    /// SCALE_START_TIME and SCALE_END_TIME.
    /// </summary>
    private static readonly float SCALE_START_TIME = 0.1f;
    private static readonly float SCALE_END_TIME = 0.5f;
    /// <summary>
    /// Numbers older than this many seconds are queued for recycling in UpdateFlyNumber.
    /// </summary>
    private static readonly float FLY_TIME = 0.7f;
    private static UGUIHUDManager m_kInstance;

    /// <summary>
    /// When false, new HUDs start grey; SetHudGrey keeps it as the inverse of the grey state.
    /// </summary>
    private bool m_bHitEffectOn = true;              //打击效果的开关
    private bool m_bCurrentState = false;       //当前活动状态（是否Inactive）

    /// <summary>
    /// Distance from the go tip's parent origin at which SetGoPosition places the tip, in local
    /// units.
    /// </summary>
    private float m_fCircleR = 150f;

    private LinkedList<UGUIHud.Hud> m_listHPBarList;    //HUD列表
    private bool m_DepthOn = false;
    /// <summary>
    /// Coefficient of the parabola k*(t-0.1)*(t-0.5) used for scale and alpha; the constructor sets
    /// it so the parabola equals MAX_SCALE - MIN_SCALE (1.0) at t = 0.3.
    /// </summary>
    private float m_fFormularScaleFactor = 0.0f;
    /// <summary>
    /// Idle Hud objects waiting for reuse by GetHud; RecycleHud refuses duplicates.
    /// </summary>
    private Queue<UGUIHud.Hud> m_QueueHud = new Queue<UGUIHud.Hud>();                                           //对象池
    private List<UGUIHud.Hud> m_listUseHud = new List<UGUIHud.Hud>();                                           //使用中队列
    private List<ImageTextComponent.TextRoot> m_listUseTextRoot = new List<ImageTextComponent.TextRoot>();      //使用中队列
    /// <summary>
    /// Idle text roots bucketed by their ImageCount, so GetTextRoot can hand back one whose image
    /// count is near the requested length.
    /// </summary>
    private Dictionary<int, List<ImageTextComponent.TextRoot>> m_dicListTextRootByType = new Dictionary<int, List<ImageTextComponent.TextRoot>>();      //未使用队列
    public static Camera MainCamera;		        //主摄像机对象的引用
    private Camera m_camHudCamera;                  //HUD摄像机对象的引用
    private GameObject m_kHudRoot;                  //HUD根节点对象
    private RectTransform m_kHudRootTrans;
    private GameObject m_kNormalHudTemplate;        //血条模板
    private GameObject m_kItemHudTemplate;          //物品标记模板
    private GameObject m_kHudMonster;             //怪物位置指示箭头模板
    private GameObject m_kHudGoTips;              //快速寻路字体和指示箭头
    private GameObject m_kArrowTips;              //快速寻路指示箭头
    private Updater m_kUpdater;                    //HUD Updater对象
    private bool m_bInitState;
    /// <summary>
    /// Set once in InitHud from MainCamera; ScreenToAnchroed subtracts these to centre pixel
    /// coordinates.
    /// </summary>
    public static float HalfPixelWidth;           //像素宽度的一半
    public static float HalfPixelHeight;          //像素高度的一半
    /// <summary>
    /// Despite the name, holds viewport coordinates (0..1 inside the view) of off-screen monsters,
    /// mirrored when the monster is behind the camera.
    /// </summary>
    private List<Vector2> m_lMonsterViewPos;        //怪物的最新位置,屏幕坐标
    /// <summary>
    /// Anchored positions where the line from the view centre to a monster crosses the inset
    /// rectangle; arrows are placed from this list in order.
    /// </summary>
    private List<Vector2> m_lMonsterScreenPos;      //与屏幕边缘相交的位置，屏幕坐标
    /// <summary>
    /// Corners of a rectangle inset 10% from each viewport edge, listed top-left, top-right,
    /// bottom-right, bottom-left, so consecutive pairs form the top, right, bottom and left edges.
    /// </summary>
    private List<Vector2> m_lScreenPos;             //屏幕方框点坐标，屏幕坐标
    private List<EntityBase> m_lMonsterEntity;      //范围内的怪物
    private Vector2 m_lCenter;                      //屏幕中心点坐标
    /// <summary>
    /// True when HudMonsterTips showed at least one arrow; HudGoTips hides the go tip while it is
    /// set.
    /// </summary>
    private bool m_ArrowFlag;
    private bool m_FightScene;
    private Vector3 m_kDirectionPos;                //快速寻路指向点位置
    private LinkedList<FlyingNumberObj> m_kFlyingNumbers;  //正在飞的数值或者icon列表
    /// <summary>
    /// Age in seconds of each flying number, keyed by its GameObject instance ID.
    /// </summary>
    private Dictionary<int, float> m_kFlyingImgTxtAliveTime; // 飞行的时间
    /// <summary>
    /// World-space hit point each flying number follows, keyed by instance ID; it is re-projected
    /// every frame so the number tracks camera motion.
    /// </summary>
    private Dictionary<int, Vector3> m_kHitWorldPos; // 飞行的位置
    private LinkedList<FlyingNumberObj> m_listFlyingNumberDestroyList;  //回收的数值或者icon列表
    /// <summary>
    /// Horizontal drift speed per flying number, chosen on its first update.
    /// </summary>
    private Dictionary<FlyingNumberObj, float> m_kHudPosX;
    /// <summary>
    /// One HUD per target object; AddHud and AddItemHud return null for a target already present
    /// here.
    /// </summary>
    private Dictionary<GameObject, UGUIHud.Hud> m_dictObjectHudMap;     //血条拴转怪物缓存

    /// <summary>
    /// Only stores the flag.
    /// </summary>
    public bool DepthOn
    {
        get { return m_DepthOn; }
        set { m_DepthOn = value; }
    }

    /// <summary>
    /// Flying number with up to two cached Images used for fading; as a struct it is compared field
    /// by field when used as a dictionary key or removed from a LinkedList by value.
    /// </summary>
    public struct FlyingNumberObj
    {
        public GameObject gameObject;
        public RectTransform transform;
        public Image imageOne;
        public Image imageTwo;
    }
    public enum HIT_RESULT
    {
        BLOCK,
        MISS
    }
    #endregion

    #region 公共方法
    public UGUIHUDManager()
    {
        m_lMonsterEntity = new List<EntityBase>();
        m_lMonsterViewPos = new List<Vector2>();
        m_lScreenPos = new List<Vector2>();
        m_lMonsterScreenPos = new List<Vector2>();
        m_lScreenPos.Add(new Vector2(0.1f, 0.9f));
        m_lScreenPos.Add(new Vector2(0.9f, 0.9f));
        m_lScreenPos.Add(new Vector2(0.9f, 0.1f));
        m_lScreenPos.Add(new Vector2(0.1f, 0.1f));
        m_lCenter = new Vector2(0.5f,0.5f);
        m_ArrowFlag = false;
        m_kFlyingNumbers = new LinkedList<FlyingNumberObj>();
        m_kFlyingImgTxtAliveTime = new Dictionary<int, float>();
        m_kHitWorldPos = new Dictionary<int, Vector3>();
        m_listFlyingNumberDestroyList = new LinkedList<FlyingNumberObj>();
        m_kHudPosX = new Dictionary<FlyingNumberObj, float>();
        // Derivation with the constants: midTime = 0.3, fromStart = 0.2, fromEnd = -0.2, peak =
        // 0.04, so the factor is -(2 - 1) / 0.04 = -25; then -25 * (0.3-0.1) * (0.3-0.5) = 1.0 at
        // the midpoint and 0 at both ends.
        float midTime = (SCALE_START_TIME + SCALE_END_TIME) / 2;
        float fromStart = midTime - SCALE_START_TIME;
        float fromEnd = midTime - SCALE_END_TIME;
        float peak = -(fromStart * fromEnd);
        m_fFormularScaleFactor = -(MAX_SCALE - MIN_SCALE) / peak;

        // Only the first instance registers itself and creates the HUD list and object map; a
        // later instance logs an error and keeps those two fields null.
        if (m_kInstance == null)
        {
            m_listHPBarList = new LinkedList<UGUIHud.Hud>();
            m_dictObjectHudMap = new Dictionary<GameObject, UGUIHud.Hud>();
            m_kInstance = this;
        }
        else Logger.LogError("UGUIHUDManager is a singlton!");
    }
    public static UGUIHUDManager GetInstance()
    {
        if (m_kInstance == null)
        {
            // The constructor assigns m_kInstance itself, so the result of new is not stored here.
            new UGUIHUDManager();
        }
        return m_kInstance;
    }

    /// <summary>
    /// 初始化UGUI Hud
    /// </summary>
    public void InitHud(Camera cam,bool active=true)
    {
        // The bundle load is asynchronous, so m_kHudRoot, m_kUpdater and m_camHudCamera stay null
        // until OnHudLoaded runs; SetActive and the other users of those fields need the load to
        // have finished.
        MainCamera = cam;
        HalfPixelWidth = MainCamera.pixelWidth / 2f;
        HalfPixelHeight = MainCamera.pixelHeight / 2f;
        // Remembered so OnHudLoaded can apply the requested state once the canvas exists.
        m_bInitState = active;
        if (m_kHudRoot == null)
        {
            ResourceManager.Instance.DownLoadBundle(URLConst.GetUI("UGUIHudCanvas"), OnHudLoaded, 100);
        }
    }

    /// <summary>
    /// 设置HUD系统是否启动
    /// </summary>
    public void SetActive(bool value)
    {
        // Acting only on a change keeps the two LateUpdate handlers from being subscribed twice,
        // which would run each update twice per frame.
        if (value != m_bCurrentState)
        {
            if (value == false)
            {
                m_kUpdater.onLateUpdate -= UpdateHudPosition;
                m_kUpdater.onLateUpdate -= UpdateFlyNumber;
            }
            else
            {
                m_kUpdater.onLateUpdate += UpdateHudPosition;
                m_kUpdater.onLateUpdate += UpdateFlyNumber;
            }

            m_bCurrentState = value;

            if (m_camHudCamera.enabled != value)
                m_camHudCamera.enabled = value;
        }
    }

    /// <summary>
    /// 获取当前HUD系统（Updater）的活动状态
    /// </summary>
    public bool IsActive { get { return m_bCurrentState; } }

    /// <summary>
    /// 加载完成回调
    /// </summary>
    private void OnHudLoaded(object userdata)
    {
        // Templates are looked up by child name, so the prefab must contain NormalHudTemplate,
        // ItemHudTemplate, HudMonsterTips and HudGoTips (with an arrow child), and its first child
        // must hold the HUD camera.
        m_kHudRoot = ResourceManager.GetGameObject(URLConst.GetUI("UGUIHudCanvas"), false);//设置HUD的Root节点对象
        m_kHudRootTrans = m_kHudRoot.GetComponent<RectTransform>();
        m_camHudCamera = m_kHudRoot.transform.GetChild(0).gameObject.GetComponent<Camera>();
        CameraManager.UGUICameraMgr.Instance.HudCamera = m_camHudCamera;
        m_kUpdater = m_kHudRoot.AddComponent<Updater>();     //给HUD的Root节点对象添加Updater脚本
        m_kNormalHudTemplate = m_kHudRoot.transform.FindChild("NormalHudTemplate").gameObject;      //找到预设血条模板
        m_kItemHudTemplate = m_kHudRoot.transform.FindChild("ItemHudTemplate").gameObject;          //找到预设物品模板
        m_kHudMonster = m_kHudRoot.transform.FindChild("HudMonsterTips").gameObject;              //怪物位置指示箭头模板
        m_kHudGoTips = m_kHudRoot.transform.FindChild("HudGoTips").gameObject;             //快速寻路字体和指示箭头
        m_kHudGoTips.transform.localPosition = new Vector3(0, 100, -10000);
        m_kArrowTips = m_kHudGoTips.transform.FindChild("arrow").gameObject;             //快速寻路指示箭头
        for (int i = 0; i < m_kHudMonster.transform.childCount; i++)
        {
            m_kHudMonster.transform.GetChild(i).gameObject.SetActiveZExt(false);
        }
        m_kNormalHudTemplate.SetActive(false);                              //设置血条模板为SetActive(false)
        m_kItemHudTemplate.SetActiveExt(false);                             //设置物品模板为SetActive(false)
        m_kHudGoTips.SetActiveZExt(false);                                   
        Object.DontDestroyOnLoad(m_kHudRoot);                                 //设置HUD Root对象不被自动销毁
        // Pre-setting the state to the opposite value forces SetActive to see a change and apply
        // m_bInitState: true subscribes the updates, false disables the HUD camera.
        m_bCurrentState = !m_bInitState;
        SetActive(m_bInitState);
        m_kHudRoot.SetActiveExt(true);
        ImageText.InitImageText(600);
    }

    public void ShowGoTip(bool active)
    {
        // m_FightScene gates HudGoTips; with it false the tip is no longer moved or hidden by
        // HudGoTips.
        m_kHudGoTips.SetActiveZExt(active);
        m_FightScene = active;
    }
                                    
    /// <summary>
    /// 开启或关闭HUD的灰度化
    /// </summary>
    public void SetHudGrey(bool value)
    {
        // Applied to every HUD already registered; HUDs added later read m_bHitEffectOn and start
        // grey on their own.
        m_bHitEffectOn = !value;
        var kNode = m_listHPBarList.First;
        while (kNode != null)
        {
            kNode.Value.Grey = value;
            kNode = kNode.Next;
        }
    }

    /// <summary>
    /// 将一个怪物的HUD提交到HUD系统
    /// </summary>
    /// <param name="targetObj">怪物对象</param>
    /// <param name="altitude">怪物血条相对怪物模型的高度</param>
    /// <returns></returns>
    public UGUIHud.Hud AddHud(GameObject targetObj, float altitude = 2f, float restHp = 1.0f, UGUIHud.HUD_TYPE type = UGUIHud.HUD_TYPE.NORMAL, int gid = -1)
    {
        // A null target or one that already has a HUD yields null, and nothing is created.
        if (targetObj != null && !m_dictObjectHudMap.ContainsKey(targetObj))
        {
            UGUIHud.Hud kHud = GetHud(m_kNormalHudTemplate, targetObj, altitude, type, gid); //为对象添加Hud组件，标记需要绘制血条
            kHud.Value = restHp;
            m_listHPBarList.AddLast(kHud);                          //HUD系统提交血条
            m_dictObjectHudMap.Add(targetObj, kHud);                //添加怪物和血条的匹配
            if (!m_bHitEffectOn)
            {
                kHud.Grey = true;
            }
            return kHud;
        }
        else return null;
    }

    public void RecycleHud(UGUIHud.Hud kHud)
    {
        // Queue.Contains is a linear scan; it stops one Hud from being handed out twice by GetHud.
        if (!m_QueueHud.Contains(kHud))
        {
            m_QueueHud.Enqueue(kHud);
            m_listUseHud.Remove(kHud);
        }
    }

    /// <summary>
    /// Reuses a pooled Hud by re-running Init with the new template and target, or builds a new one
    /// when the queue is empty; either way the Hud is tracked as in use.
    /// </summary>
    private UGUIHud.Hud GetHud(GameObject template, GameObject target, float altitude, UGUIHud.HUD_TYPE type, int id = -1)
    {
        UGUIHud.Hud kHud;
        if (m_QueueHud.Count > 0)
        {
            kHud = m_QueueHud.Dequeue();
            kHud.Init(template, target, altitude, type, id);
        }
        else
        {
            kHud = new UGUIHud.Hud(template, target, altitude, type, id);
        }
        m_listUseHud.Add(kHud);
        return kHud;
    }

    /// <summary>
    /// 将一个物品的HUD提交到HUD系统
    /// </summary>
    /// <param name="targetObj">场景物品对象</param>
    /// <param name="altitude">物品标记相对怪物模型的高度</param>
    /// <returns></returns>
    public UGUIHud.ItemHud AddItemHud(GameObject targetObj, int itemId, float altitude = 2f)
    {
        if (targetObj != null && !m_dictObjectHudMap.ContainsKey(targetObj))
        {
            // Item markers are built new each time and never drawn from the Hud pool.
            UGUIHud.ItemHud kItemHud = new UGUIHud.ItemHud(m_kItemHudTemplate, targetObj, altitude, itemId);
            m_listHPBarList.AddLast(kItemHud);
            m_dictObjectHudMap.Add(targetObj, kItemHud);
            if (!m_bHitEffectOn)
            {
                kItemHud.Grey = true;
            }
            return kItemHud;
        }
        else return null;
    }

    /// <summary>
    /// 从HUD系统中获取一个怪物的HUD对象
    /// </summary>
    /// <param name="targetObj">怪物对象</param>
    /// <returns></returns>
    public UGUIHud.Hud GetHud(GameObject targetObj)
    {
        // Returns item markers too, typed as their Hud base.
        if (targetObj != null && m_dictObjectHudMap.ContainsKey(targetObj))
        {
            return m_dictObjectHudMap[targetObj];
        }
        else return null;
    }

    /// <summary>
    /// 将一个怪物的HUD从HUD系统中删除。
    /// </summary>
    /// <param name="targetObj">怪物对象</param>
    public void RemoveHud(GameObject targetObj)
    {
        // The target's map entry and list entry are removed before the Hud is recycled, so
        // UpdateHudPosition stops moving it on the next frame.
        if (targetObj != null && m_dictObjectHudMap.ContainsKey(targetObj))
        {
            UGUIHud.Hud kHud = m_dictObjectHudMap[targetObj];
            m_dictObjectHudMap.Remove(targetObj);
            m_listHPBarList.Remove(kHud);
            kHud.Recycle();
            kHud = null;
        }
    }

    /// <summary>
    /// 播放一个数值飞行的tween动画
    /// 这是内部接口，不要在Hud里调用。
    /// 设计这个entry的目的是统一管理数值类Obj。
    /// </summary>
    /// <param name="target"></param>
    /// <param name="pos"></param>
    [System.Obsolete("\"DO NOT\" Call it from anywhere except Hud")]
    public void ApplyFlyNumberTween(GameObject target, Vector3 pos)
    {
        // Builds the tracking record, caches the first one or two Images under a LayOut child for
        // fading, reparents the object under the HUD root and starts its clock at zero.
        if( target == null)
            return;

        FlyingNumberObj flyNumObj = new FlyingNumberObj();
        flyNumObj.gameObject = target;
        flyNumObj.transform = target.transform as RectTransform;
        var kLayOut = flyNumObj.transform.FindChild("LayOut");
        flyNumObj.imageOne = null;
        flyNumObj.imageTwo = null;
        if (kLayOut != null && kLayOut.childCount > 0)
        {
            Transform trans = flyNumObj.transform.FindChild("LayOut").GetChild(0);
            if (trans != null)
            {
                flyNumObj.imageOne = trans.GetComponent<Image>();
            }
            if (kLayOut.childCount > 1)
            {
                Transform trans2 = flyNumObj.transform.FindChild("LayOut").GetChild(1);
                if (trans2 != null)
                {
                    flyNumObj.imageTwo = trans2.GetComponent<Image>();
                }
            }
        }
        // Added at the front, so newest numbers are visited first in UpdateFlyNumber.
        m_kFlyingNumbers.AddFirst(flyNumObj);

        flyNumObj.transform.SetParentExt(m_kHudRootTrans);
        flyNumObj.gameObject.SetActiveExt(true);

        // Age and hit point are keyed by instance ID; an entry already present keeps its existing
        // age and position.
        if (!m_kFlyingImgTxtAliveTime.ContainsKey(target.GetInstanceID()))
        {
            m_kFlyingImgTxtAliveTime.Add(target.GetInstanceID(), 0.0f);
        }
        if (!m_kHitWorldPos.ContainsKey(target.GetInstanceID()))
        {
            m_kHitWorldPos.Add(target.GetInstanceID(), pos);
        }
    }

    /// <summary>
    /// Per frame: each number's stored world hit point is projected to anchored space, its age
    /// advanced, and its scale, alpha and offset set from that age; expired numbers are collected
    /// and recycled after the walk.
    /// </summary>
    private void UpdateFlyNumber(float dt)
    {
        if (m_kFlyingNumbers.Count < 1)
            return;

        var node = m_kFlyingNumbers.First;
        float aliveTime = 0;
        while (node != null)
        {
            aliveTime = m_kFlyingImgTxtAliveTime[node.Value.gameObject.GetInstanceID()];
            Vector3 hitWorldPos = m_kHitWorldPos[node.Value.gameObject.GetInstanceID()];
            Vector3 scPos = MainCamera.WorldToScreenPoint(hitWorldPos);
            Vector2 pos = ScreenToAnchroed(scPos);

            aliveTime += dt;
            // Expired numbers are collected instead of removed here, because removing a node from
            // the list mid-walk detaches it and its Next would end the loop.
            if (aliveTime > FLY_TIME)
            {
                m_listFlyingNumberDestroyList.AddLast(node.Value);
            }
            else
            {
                if (!m_kHudPosX.ContainsKey(node.Value))
                {
                    // Side is picked by the parity of the current flying count: even drifts left
                    // at 80..120 units/s, odd drifts right, so numbers spawned in turn tend to
                    // alternate sides.
                    if (m_kFlyingNumbers.Count % 2 == 0)
                    {
                        m_kHudPosX[node.Value] = Random.Range(-120f, -80f);
                    }
                    else
                    {
                        m_kHudPosX[node.Value] = Random.Range(80f, 120f);
                    }
                }
                // Scale = 0.6 * (1 + parabola): at t = 0.3 the parabola is 1.0, giving 1.2; at t =
                // 0.2 it is -25*0.1*(-0.3) = 0.75, giving 1.05. Outside the window the last scale
                // is left as is.
                if (aliveTime > SCALE_START_TIME + float.Epsilon && aliveTime < SCALE_END_TIME)
                {
                    float scaleFloat = m_fFormularScaleFactor * (aliveTime - SCALE_START_TIME) * (aliveTime - SCALE_END_TIME);
                    node.Value.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f) * (1.0f + scaleFloat);
                }

                // Alpha reuses the parabola while fading from t = 0.3: 1.0 at 0.3, 0.75 at 0.4,
                // about 0.44 at 0.45, and at 0.48 it is 0.19, which the clamp below snaps to 0;
                // after 0.5 alpha keeps its last value.
                if (aliveTime > 0.3f + float.Epsilon && aliveTime < SCALE_END_TIME)
                {
                    if (node.Value.imageOne != null)
                    {
                        float scaleFloat = m_fFormularScaleFactor * (aliveTime - SCALE_START_TIME) * (aliveTime - SCALE_END_TIME);
                        Color color = node.Value.imageOne.color;
                        color.a = scaleFloat;
                        if (color.a <= 0.2f) color.a = 0f;
                        node.Value.imageOne.color = color;
                        if (node.Value.imageTwo != null) node.Value.imageTwo.color = color;
                    }
                }

                // Offset grows linearly with age; at t = 0.5 with a drift of -100 the number sits
                // (-50, 78.5) from the projected hit point.
                node.Value.transform.anchoredPosition = pos + new Vector2(aliveTime * m_kHudPosX[node.Value], aliveTime * JUMP_SPD);
                m_kFlyingImgTxtAliveTime[node.Value.gameObject.GetInstanceID()] = aliveTime;
            }
            node = node.Next;
        }

        node = m_listFlyingNumberDestroyList.First;
        while (node != null)
        {
            // Alpha is reset to 1 before the object goes back to ImageText, so a reused number
            // does not start faded.
            if (node.Value.imageOne != null)
            {
                Color color = node.Value.imageOne.color;
                color.a = 1f;
                node.Value.imageOne.color = color;
                if (node.Value.imageTwo != null)
                {
                    node.Value.imageTwo.color = color;
                }
            }
            // Every per-number record is dropped here; an entry left in m_kHudPosX or the ID
            // dictionaries would carry its age or side into a later number that reuses the object.
            m_kFlyingNumbers.Remove(node.Value);
            m_kHudPosX.Remove(node.Value);
            m_kFlyingImgTxtAliveTime.Remove(node.Value.gameObject.GetInstanceID());
            m_kHitWorldPos.Remove(node.Value.gameObject.GetInstanceID());
            ImageText.Recycle(node.Value.gameObject);
            node = node.Next;
        }
        m_listFlyingNumberDestroyList.Clear();
    }

    /// <summary>
    /// Clears the root, removes it from the in-use list and files it in the bucket for its
    /// ImageCount, never twice in the same bucket.
    /// </summary>
    public void RecycleTextRoot(ImageTextComponent.TextRoot kTR)
    {
        if (kTR != null)
        {
            kTR.Clear();
            if (m_listUseTextRoot.Contains(kTR))
            {
                m_listUseTextRoot.Remove(kTR);
            }
            int imageCount = kTR.ImageCount;
            if (!m_dicListTextRootByType.ContainsKey(imageCount))
            {
                m_dicListTextRootByType[imageCount] = new List<ImageTextComponent.TextRoot>();
            }
            if (!m_dicListTextRootByType[imageCount].Contains(kTR))
            {
                m_dicListTextRootByType[imageCount].Add(kTR);
            }
        }
    }

    /// <summary>
    /// Searches buckets first at len, then upward to 4, then downward from len-1 to -1; for len = 2
    /// the order is 2, 3, 4, 1, 0, -1. With the default -1 the upward loop covers -1..4 and the
    /// downward loop is skipped. Only when every bucket is empty does it fetch from the pool.
    /// </summary>
    public ImageTextComponent.TextRoot GetTextRoot(IzObjectPool<ImageTextComponent.TextRoot> pool, int len = -1)
    {
        int l = len;
        ImageTextComponent.TextRoot kTR = null;
        kTR = GetTextRootByType(l);
        while (kTR == null && l < 4)
        {
            kTR = GetTextRootByType(++l);
        }
        l = len;
        while (kTR == null && l > -1)
        {
            kTR = GetTextRootByType(--l);
        }
        if (kTR == null)
        {
            kTR = pool.FetchObject(null);
        }
        // Every returned root is tracked so RemoveAllHud can recycle it.
        m_listUseTextRoot.Add(kTR);
        return kTR;
    }

    /// <summary>
    /// Takes the first root in the bucket and removes it; a missing or empty bucket gives null.
    /// </summary>
    private ImageTextComponent.TextRoot GetTextRootByType(int type)
    {
        ImageTextComponent.TextRoot kTR = null;
        if (m_dicListTextRootByType.ContainsKey(type))
        {
            List<ImageTextComponent.TextRoot> list;
            if (m_dicListTextRootByType.TryGetValue(type, out list))
            {
                if (list.Count > 0)
                {
                    kTR = list[0];
                    list.RemoveAt(0);
                }
            }
        }
        return kTR;
    }
    /// <summary>
    /// 将一个怪物的HUD从HUD系统中删除所有
    /// </summary>
    public void RemoveAllHud()
    {
        // Teardown: every registered HUD is recycled, arrows are hidden, in-use and idle text
        // roots are recycled, queued Huds are destroyed, in-use Huds recycled, and the bookkeeping
        // collections emptied.
        LinkedListNode<UGUIHud.Hud> kNode = m_listHPBarList.First;
        while (kNode != null)
        {
            kNode.Value.Recycle();
            kNode = kNode.Next;
        }

        if (m_kHudMonster != null)
        { 
            for (int i = 0; i < m_kHudMonster.transform.childCount; i++)
            {
                m_kHudMonster.transform.GetChild(i).gameObject.SetActiveZExt(false);
            }
        }

        for (int i = 0; i < m_listUseTextRoot.Count; i++)
        {
            m_listUseTextRoot[i].Recycle();
        }

        foreach (List<ImageTextComponent.TextRoot> list in m_dicListTextRootByType.Values)
        {
                for (int j = 0; j < list.Count; j++)
                {
                    list[j].Recycle();
                }
                list.Clear();
        }

        // Queued Huds are destroyed before the in-use ones are recycled; anything those Recycle
        // calls leave in m_QueueHud is emptied by the Clear below.
        while (m_QueueHud.Count>0)
        {
            m_QueueHud.Dequeue().Destory();
        }
        for (int i = 0; i < m_listUseHud.Count; i++)
        {
            m_listUseHud[i].Recycle();
        }
        if (m_kHudGoTips != null)
            m_kHudGoTips.SetActiveZExt(false);
        m_dictObjectHudMap.Clear();
        m_listHPBarList.Clear();
        m_listUseTextRoot.Clear();
        m_QueueHud.Clear();
        m_dicListTextRootByType.Clear();
        ImageText.ClearAllObjectMap();
    }

    /// <summary>
    /// Hud每帧的更新方法，由Updater每帧调用
    /// </summary>
    public void UpdateHudPosition(float dt)
    {
        // Each HUD is placed at its target's position raised by Altitude, projected to screen and
        // converted to anchored units.
        var kNode = m_listHPBarList.First;
        Vector3 tmp, viewPos;
        while (kNode != null)
        {
            tmp = kNode.Value.TargetTrans.position;
            tmp += new Vector3(0, kNode.Value.Altitude, 0);
            viewPos = MainCamera.WorldToScreenPoint(tmp);
            kNode.Value.HudBarTrans.anchoredPosition = ScreenToAnchroed(viewPos);

            if (!(kNode.Value is UGUIHud.ItemHud))
            {
                // The back bar drains toward the current value at ReduceRate per second and snaps
                // up when the value rises; with back 0.8, value 0.5, ReduceRate 0.5 and dt 0.02 it
                // moves to 0.79, and an overshoot below the value is corrected by the snap on the
                // next frame.
                if (kNode.Value.BackBar.value > kNode.Value.Value)
                {
                    kNode.Value.BackBar.value -= kNode.Value.ReduceRate * dt;
                }
                else if (kNode.Value.BackBar.value < kNode.Value.Value)
                {
                    kNode.Value.BackBar.value = kNode.Value.Value;
                }

                if (kNode.Value.AmmorBackBar.value > kNode.Value.AmmorValue)
                {
                    kNode.Value.AmmorBackBar.value -= kNode.Value.ReduceRate * dt;
                }
                else if (kNode.Value.AmmorBackBar.value < kNode.Value.AmmorValue)
                {
                    kNode.Value.AmmorBackBar.value = kNode.Value.AmmorValue;
                }
            }
            kNode.Value.UpdateText(dt);
            kNode = kNode.Next;
        }
    }

    /// <summary>
    /// Z component of the 2D cross product; its sign tells on which side of pt2 the vector pt1
    /// lies.
    /// </summary>
    private float CrossMul(Vector2 pt1, Vector2 pt2)
    {
        return pt1.x * pt2.y - pt1.y * pt2.x;
    }

    // 根据叉积性质，函数功能实现
    /**
     * 函数功能：判断以（line1Start，line1End）为端点的线段与以（line2Start，line2End）为端点的线段是否相交* 输入：四个端点line[0]、line[1]、line[2]、line[3]
     * 返回值：true(相交), false(不相交)
     */
    private bool CheckCrose(Vector2 line1Start, Vector2 line1End, Vector2 line2Start, Vector2 line2End)
    {
        // Vectors are taken from line1End to line2Start, line2End and line1Start; a product of the
        // two cross products that is zero or negative means line2's endpoints lie on opposite
        // sides of the line through line1, or on it.
        Vector2 line2StartTolip;
        line2StartTolip.x = line2Start.x - line1End.x;
        line2StartTolip.y = line2Start.y - line1End.y;
        Vector2 line2EnddTolip;
        line2EnddTolip.x = line2End.x - line1End.x;
        line2EnddTolip.y = line2End.y - line1End.y;
        Vector2 line1StartTolip;
        line1StartTolip.x = line1Start.x - line1End.x;
        line1StartTolip.y = line1Start.y - line1End.y;
        return CrossMul(line2StartTolip, line1StartTolip) * CrossMul(line2EnddTolip, line1StartTolip) <= 0;
    }

    /// <summary>
    /// 判断怪物和屏幕的四个点构成的线段是否相交
    /// </summary>
    /// <param name="line1Start"></param>
    /// <param name="line1End"></param>
    /// <param name="line2Start"></param>
    /// <param name="line2End"></param>
    /// <returns></returns>
    private bool CheckTwoLineCrose(Vector2 line1Start, Vector2 line1End, Vector2 line2Start, Vector2 line2End)
    {
        // Both straddle tests must pass for the segments to cross; touching at an endpoint counts
        // as crossing because zero passes each test.
        return CheckCrose(line1Start, line1End, line2Start, line2End) && CheckCrose(line2Start, line2End, line1Start, line1End);
    }

    /// <summary>
    /// 计算两个线段的交点
    /// </summary>
    private Vector2 Intersection(Vector2 u1, Vector2 u2, Vector2 v1, Vector2 v2)
    {
        // Solves for t along u1 to u2. For the top edge (0.1,0.9) to (0.9,0.9) and a line from
        // (0.5,0.5) to (0.5,1.5), t = 0.4/0.8 = 0.5, giving (0.5, 0.9). Parallel lines make the
        // divisor zero, so callers test for a crossing first.
        Vector2 result = u1;
        float t = ((u1.x - v1.x) * (v1.y - v2.y) - (u1.y - v1.y) * (v1.x - v2.x))
                       / ((u1.x - u2.x) * (v1.y - v2.y) - (u1.y - u2.y) * (v1.x - v2.x));
        result.x += (u2.x - u1.x) * t;
        result.y += (u2.y - u1.y) * t;
        return result;
    }

    /// <summary>
    /// Pixels are centred on the screen and scaled to the reference resolution; on a
    /// 1920-pixel-wide camera, x = 1440 becomes (1440-960)/1920 = 0.25 of DEFAULT_SCREEN_WIDTH.
    /// </summary>
    public static Vector2 ScreenToAnchroed(Vector3 screenPoint)
    {
        float posX = (screenPoint.x - HalfPixelWidth) / (MainCamera.pixelWidth) * GameTools.DEFAULT_SCREEN_WIDTH;
        float posY = (screenPoint.y - HalfPixelHeight) / (MainCamera.pixelHeight) * GameTools.DEFAULT_SCREEN_HEIGHT;
        return new Vector2(posX, posY);
    }

    /// <summary>
    /// Same target space as ScreenToAnchroed but from viewport coordinates; (0.9, 0.5) maps to (0.4
    /// * width, 0).
    /// </summary>
    public static Vector2 ViewToAnchroed(Vector3 viewPoint)
    {
        float posX = (viewPoint.x-0.5f) * GameTools.DEFAULT_SCREEN_WIDTH;
        float posY = (viewPoint.y-0.5f) * GameTools.DEFAULT_SCREEN_HEIGHT;
        return new Vector2(posX, posY);
    }

    /// <summary>
    /// 怪物箭头指示
    /// </summary>
    public void HudMonsterTips()
    {
        // Collects nearby monsters from the main role, keeps those outside the viewport, finds
        // where the centre-to-monster line leaves the inset rectangle, and shows up to five arrows
        // there, rotated to point outward.
        m_lMonsterEntity.Clear();
        m_lMonsterViewPos.Clear();
        m_lMonsterScreenPos.Clear();
        EntityManager.Instance.FindMonsterInCircle(EntityMainRole.Instance.position, 500, ref m_lMonsterEntity, EntityMainRole.Instance.camp, 5);
        //找出在屏幕外的怪物
        for (int i = 0; i < m_lMonsterEntity.Count; i++)
        {
            Vector3 pos = MainCamera.WorldToViewportPoint(m_lMonsterEntity[i].position);
            if (pos.x > 1 || pos.x < 0 || pos.y > 1 || pos.y < 0)
            {
                // A point behind the camera projects mirrored through the view centre, so (1,1) -
                // pos flips its x and y back to the side the monster is on.
                if (pos.z >= 0)
                {
                    m_lMonsterViewPos.Add(pos);
                }
                else
                {
                    Vector3 temp = new Vector3(1, 1, 0) - pos;
                    m_lMonsterViewPos.Add(temp);
                }
            }
        }
        //获取方框边缘线
        for (int i = 0; i < m_lMonsterViewPos.Count; i++)
        {
            // An edge is tested only when the monster lies on its side of the centre; a line
            // through a rectangle corner can meet two edges and add two points for one monster.
            if (m_lMonsterViewPos[i].y >= 0.5)
            {
                if (CheckTwoLineCrose(m_lScreenPos[0], m_lScreenPos[1], m_lCenter, m_lMonsterViewPos[i]))
                {
                    var pos = Intersection(m_lScreenPos[0], m_lScreenPos[1], m_lCenter, m_lMonsterViewPos[i]);
                    var screenPos = ViewToAnchroed(pos);
                    m_lMonsterScreenPos.Add(screenPos);
                }
            }
            if (m_lMonsterViewPos[i].y < 0.5)
            {
                if(CheckTwoLineCrose(m_lScreenPos[2], m_lScreenPos[3], m_lCenter, m_lMonsterViewPos[i]))
                {
                    var pos = Intersection(m_lScreenPos[2], m_lScreenPos[3], m_lCenter, m_lMonsterViewPos[i]);
                    var screenPos = ViewToAnchroed(pos);
                    m_lMonsterScreenPos.Add(screenPos);
                }
            }
            if(m_lMonsterViewPos[i].x >=0.5)
            {
                if (CheckTwoLineCrose(m_lScreenPos[1], m_lScreenPos[2], m_lCenter, m_lMonsterViewPos[i]))
                {
                    var pos = Intersection(m_lScreenPos[1], m_lScreenPos[2], m_lCenter, m_lMonsterViewPos[i]);
                    var screenPos = ViewToAnchroed(pos);
                    m_lMonsterScreenPos.Add(screenPos);
                }
            }
            if (m_lMonsterViewPos[i].x < 0.5)
            {
                if (CheckTwoLineCrose(m_lScreenPos[3], m_lScreenPos[0], m_lCenter, m_lMonsterViewPos[i]))
                {
                    var pos = Intersection(m_lScreenPos[3], m_lScreenPos[0], m_lCenter, m_lMonsterViewPos[i]);
                    var screenPos = ViewToAnchroed(pos);
                    m_lMonsterScreenPos.Add(screenPos);
                }
            }
        }
        //将所有箭头设置在隐藏位置
        for (int i = 0; i < m_kHudMonster.transform.childCount; i++)
        {
            m_kHudMonster.transform.GetChild(i).gameObject.SetActiveZExt(false);
            m_ArrowFlag = false;
        }
        //显示箭头
        for (int i = 0; i < m_lMonsterScreenPos.Count; i++)
        {
            // At most five arrows are shown, and the arrow root must have at least that many
            // children for GetChild(i).
            if (i < 5)
            {
                m_ArrowFlag = true;
                GameObject tmpArrow = m_kHudMonster.transform.GetChild(i).gameObject;
                tmpArrow.SetActiveZExt(true);
                // Angle comes from x alone: x at the inset edge (0.4 * width) gives 0, pointing
                // right, and x = 0 gives 90, pointing up; x = 0.2 * width gives 45. Quadrant fixes
                // follow: lower-right negates, upper-left gives 180 - rot (135 for x = -0.2 *
                // width), lower-left gives -180 + rot.
                float rot = 90 - Mathf.Abs(m_lMonsterScreenPos[i].x  * 2 / (GameTools.DEFAULT_SCREEN_WIDTH * 0.8f)* 90);
                if (m_lMonsterScreenPos[i].x > 0 && m_lMonsterScreenPos[i].y < 0)
                {
                    rot = 0 - rot;
                }
                if (m_lMonsterScreenPos[i].x < 0 && m_lMonsterScreenPos[i].y > 0)
                {
                    rot = 180 - Mathf.Abs(rot);
                }
                if (m_lMonsterScreenPos[i].x < 0 && m_lMonsterScreenPos[i].y < 0)
                {
                    rot = -180 + Mathf.Abs(rot);
                }
                tmpArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,rot));
                tmpArrow.transform.localPosition = new Vector3(m_lMonsterScreenPos[i].x, m_lMonsterScreenPos[i].y, tmpArrow.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// 获取HUD根节点
    /// </summary>
    public RectTransform hudRootRectTrans
    {
        // Null until the canvas bundle has loaded.
        get
        {
            if (m_kHudRoot == null) return null;
            return m_kHudRoot.transform as RectTransform;
        }
    }

    #endregion

    /// <summary>
    /// 自动寻路怪物坐标换算
    /// </summary>
    private void SetGoPosition(int zone)
    {
        // zone is the quadrant of the target relative to the main role on screen: 1 upper-right, 2
        // upper-left, 3 lower-left, 4 lower-right. The acute angle from the absolute differences
        // is turned into a 0..360 angle, the tip placed on a circle of radius m_fCircleR at that
        // angle, and the arrow rotated to match. With equal differences and zone 2, angle = 135
        // and the tip sits near (-106.1, 106.1). Any other zone leaves the angle at 0.
        Vector3 uiPos = MainCamera.WorldToScreenPoint(m_kDirectionPos);
        Vector3 mainPos = MainCamera.WorldToScreenPoint(EntityMainRole.Instance.position);
        float diffX = Mathf.Abs(mainPos.x - uiPos.x);
        float diffY = Mathf.Abs(mainPos.y - uiPos.y);
        float angle = 0;
        if (zone == 1)
        {
            angle = Mathf.Atan2(diffY, diffX) * 180 / Mathf.PI;
        }
        else if (zone == 2)
        {
            angle = 180 - Mathf.Atan2(diffY, diffX) * 180 / Mathf.PI;
        }
        else if (zone == 3)
        {
            angle = Mathf.Atan2(diffY, diffX) * 180 / Mathf.PI + 180;
        }
        else if (zone == 4)
        {
            angle = 360 - Mathf.Atan2(diffY, diffX) * 180 / Mathf.PI;
        }
        float calAngle = angle * Mathf.PI / 180;
        float rotX = m_fCircleR * Mathf.Cos(calAngle);
        float rotY = m_fCircleR * Mathf.Sin(calAngle);
        m_kHudGoTips.transform.localPosition = new Vector3(rotX, rotY, m_kHudGoTips.transform.localPosition.z);
        m_kArrowTips.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    /// <summary>
    /// Runs only after ShowGoTip(true); while monster arrows are visible the tip is hidden instead.
    /// </summary>
    public void HudGoTips()
    {
        if(m_FightScene)
        {
            if(m_ArrowFlag)
            {
                m_kHudGoTips.SetActiveZExt(false);
                return;
            }
            Vector3 mainPos = MainCamera.WorldToViewportPoint(EntityMainRole.Instance.position);
            m_kDirectionPos = EntityManager.Instance.FindNavPoint();
            //unity坐标换算
            Vector3 uiPos = MainCamera.WorldToScreenPoint(m_kDirectionPos);
            Vector3 mPos = MainCamera.WorldToScreenPoint(EntityMainRole.Instance.position);

            // A zero vector from FindNavPoint is treated as no target and hides the tip.
            if (m_kDirectionPos.magnitude != 0)
            {
                m_kHudGoTips.SetActiveZExt(true);
                // When the target matches the main role exactly in x or y, no zone matches, and
                // the tip is shown at its previous position.
                if (uiPos.x > mPos.x && uiPos.y > mPos.y)
                {
                    SetGoPosition(1);
                }
                else if (uiPos.x < mPos.x && uiPos.y > mPos.y)
                {
                    SetGoPosition(2);
                }
                else if (uiPos.x < mPos.x && uiPos.y < mPos.y)
                {
                    SetGoPosition(3);
                }
                else if (uiPos.x > mPos.x && uiPos.y < mPos.y)
                {
                    SetGoPosition(4);
                }
            }
            else
            {
                m_kHudGoTips.SetActiveZExt(false);
            }
        }
    }

}
