/*
 * Shows per-entity buff visuals: a ground-level foot effect whose named children are switched by
 * ShowEffect and HideEffect, and a body effect built from the buff's configured effect and kept at
 * the owner's center. Loaded prefabs are held in static fields, so every instance shares one foot
 * prefab and one body prefab per buff id, and only the first load of each goes through the
 * asynchronous bundle download. LoadFootEffect must have produced the foot instance before
 * ShowEffect or HideEffect do anything. OnUpdate keeps both instances following the owner, and
 * Release destroys them.
 */
using UnityEngine;
using System.Collections.Generic;


public class BuffStatusEffect
{
    /// <summary>
    /// 脚底特效的GameObject
    /// </summary>
    protected GameObject m_kFootGO = null;
    /// <summary>
    /// 脚底特效的URL
    /// </summary>
    protected string m_strFootURL = null;
    /// <summary>
    /// 身体上特效的GameObject
    /// </summary>
    protected GameObject m_kBodyGO = null;
    /// <summary>
    /// 身体上特效的URL
    /// </summary>
    protected string m_strBodyURL = null;

    /// <summary>
    /// 模型
    /// </summary>
    protected Transform m_kMonster = null;

    public static Object m_FootEffectObject = null;    //加载的脚下prefab
    public static Dictionary<int, Object> m_dicBodyEffectObject = new Dictionary<int, Object>(); //加载的身体prefab
    private Dictionary<string, Transform> m_dicFootTrans; //已经加载的脚下prefab  格式为 特效名称+Transform

    protected EntityBase owner;
    //默认当前正在播放的是脚下特效
    private string m_strCurEffectName = string.Empty;

    public BuffStatusEffect(EntityBase owner)
    {
        m_dicFootTrans = new Dictionary<string, Transform>();
        this.owner = owner;
    }

    /// <summary>
    /// 加载脚底特效
    /// </summary>
    /// <param name="effectid">特效ID</param>
    public void LoadFootEffect(string effectid = "FootEffect")
    {
        // Scene type 1 gets no foot effect, so ShowEffect and HideEffect return false there.
        if (SceneController.Instance.CurrentScene.SceneType == 1)
            return;
        m_strFootURL = URLConst.GetEffect(effectid);
        if (m_FootEffectObject != null)
        {
            SetFootEffect(); //如果obj已经存在，直接设置为脚底特效
        }
        else
        {
            // The callback reads the bundle by m_strFootURL when it fires, caches its main asset
            // for all instances, builds this instance's foot effect and then unloads the bundle.
            Engine.ResourceManager.DownLoadCallBack callBack = delegate(object kData)
            {
                Engine.Resource res = Engine.ResourceManager.Instance.GetResource(m_strFootURL, false);
                m_FootEffectObject = res.MainAsset;   //存储加载后的prefab
                SetFootEffect(); //从res里面加载一次prefab
                res.UnloadAssetBundle();
            } ;
            Engine.ResourceManager.Instance.DownLoadBundle(m_strFootURL, callBack, (ushort)100);
        }
    }

    private void SetFootEffect()
    {
        if (m_FootEffectObject == null) return;
        m_kFootGO = GameObjectExt.Instantiate(m_FootEffectObject) as GameObject;     //property GameObject after Instantiate
        m_kFootGO.transform.position = owner.position;
        // The foot is dropped onto the scene surface under the owner and lifted 0.01; if that
        // point is higher than the owner, the owner's own position is used instead.
        m_kFootGO.transform.position = Engine.GameTools.GetHitPositionInScene(owner.position) + Vector3.up * 0.01f;
        if (m_kFootGO.transform.position.y > owner.position.y)
        {
            m_kFootGO.transform.position = owner.position;
        }
        UtilsExtends.SetParentExt(m_kFootGO, SceneController.Instance.CurrentScene.effectTrans,false);
        UtilsExtends.SetActiveExt(m_kFootGO, true);
        owner.showBuffStatusEffect = false;
        // Children are indexed by name; with duplicate names only the first is kept, and only the
        // child named shadow starts visible.
        m_dicFootTrans.Clear();
        for (int i = 0; i < m_kFootGO.transform.childCount; i++)
        {
            Transform child = m_kFootGO.transform.GetChild(i);
            string effectname = child.name;
            if (!m_dicFootTrans.ContainsKey(effectname))
                {
                    child.gameObject.SetActive(effectname == "shadow");
                    m_dicFootTrans[effectname] = child;
                }
        }
    }

    private void LoadBodyEffect(int buffid)
    {
        BuffVo vo = DataEntry.buffModel.GetConfig(buffid);
        m_strBodyURL = URLConst.GetEffect(vo.buffEffectId.ToString());
        // The URL is copied to a local so the download callback fetches the resource this call
        // requested, even if a later call overwrites m_strBodyURL first.
        string strBodyURL = m_strBodyURL;
        Object obj;
        m_dicBodyEffectObject.TryGetValue(buffid, out obj);
        if(obj != null)
        {
            SetBodyEffect(obj);
        }
        else
        {
            Engine.ResourceManager.DownLoadCallBack callBack =delegate(object kData)
            {
                Engine.Resource res = Engine.ResourceManager.Instance.GetResource(strBodyURL, false);
                // The loaded prefab is cached by buff id for all instances before this instance's
                // body effect is built.
                obj = res.MainAsset;   //存储加载后的prefab
                m_dicBodyEffectObject[buffid] = obj;
                SetBodyEffect(obj);
                res.UnloadAssetBundle();
            };
            Engine.ResourceManager.Instance.DownLoadBundle(m_strBodyURL, callBack, (ushort)100);
        }
    }

    private void SetBodyEffect(Object obj)
    {
        if (obj == null) return;
        m_kBodyGO = GameObjectExt.Instantiate(obj) as GameObject;   //property GameObject after Instantiate
        // The body effect sits 0.3 above the owner's center, and OnUpdate applies the same offset
        // each frame.
        m_kBodyGO.transform.position = owner.centerPos + UnityEngine.Vector3.up * 0.3f;
        UtilsExtends.SetParentExt(m_kBodyGO, SceneController.Instance.CurrentScene.effectTrans,false);
        UtilsExtends.SetActiveExt(m_kBodyGO, true);
    }
    /// <summary>
    /// Update
    /// </summary>
    public void OnUpdate(float dt)
    {
        if (m_kFootGO!=null)
        {
            // The foot follows the owner on X and Z but keeps the height chosen when it was
            // spawned.
            m_kFootGO.transform.position = new Vector3(owner.position.x,m_kFootGO.transform.position.y,owner.position.z);
        }
        if (m_kBodyGO != null)
        {
            m_kBodyGO.transform.position = owner.centerPos + UnityEngine.Vector3.up * 0.3f;
        }
    }

    /// <summary>
    /// 根据特效名称播放特效
    /// 脚底的特效默认有播放过
    /// 注意 当前特效名称可能是错误的
    /// </summary>
    public bool ShowEffect(string effectId)
    {
        // Returns false and changes nothing while no foot instance exists or when the id is empty.
        if (m_dicFootTrans == null || m_kFootGO == null || string.IsNullOrEmpty(effectId))
            return false;

        //关闭之前的播放
        if (!string.IsNullOrEmpty(m_strCurEffectName))
        {
            // Hiding the previous effect also destroys the current body effect.
            HideEffect(m_strCurEffectName,true);
        }

        //显示当前的播放
        m_strCurEffectName = effectId;
        // The name is recorded even when no foot child has it, so a later HideEffect with no id
        // finds no child and only destroys the body effect.
        if (m_dicFootTrans.ContainsKey(effectId))
        {
            // A shown child is reset to its local origin, undoing the -10000 offset that
            // HideEffect uses to hide it.
            m_dicFootTrans[effectId].gameObject.transform.localPosition = UnityEngine.Vector3.zero;
            UtilsExtends.SetActiveExt(m_dicFootTrans[effectId].gameObject, true);
        }

        //加载身体特效
        int intBuffId;
        // Only numeric ids load a body effect, with the number taken as a buff id. For example,
        // "1203" loads buff 1203's effect, while "shadow" loads none.
        if (int.TryParse(effectId, out intBuffId))
        {
            LoadBodyEffect(intBuffId);
        }
        return true;
    }

    /// <summary>
    /// 指定特效或者当前正在播放的特效
    /// 脚底下的特效默认只做隐藏的操作
    /// 身体上的特效一律隐藏
    /// </summary>
    public bool HideEffect(string effectId = null ,bool hideFoot = true)
    {
        if (m_dicFootTrans == null || m_kFootGO == null)
            return false;

        if (string.IsNullOrEmpty(effectId))
        {
            // A null or empty id means the effect last passed to ShowEffect.
            effectId = m_strCurEffectName;
        }
        // For a name with no foot child, only the body effect is destroyed and false is returned.
        if (!m_dicFootTrans.ContainsKey(effectId))
        {
            GameObjectExt.Destroy(m_kBodyGO);
            return false;
        }
        if (m_dicFootTrans.ContainsKey(effectId) && hideFoot)
        {
            // Foot children are hidden by moving them far below their parent rather than
            // deactivating them; with hideFoot false the child stays in place and only the body
            // effect goes.
            m_dicFootTrans[effectId].gameObject.transform.localPosition = new UnityEngine.Vector3(0, -10000, 0);
        }
        GameObjectExt.Destroy(m_kBodyGO);
        return true;
    }


    public void Release(bool bCache = true)
    {
        // Both instances are destroyed and their fields cleared, while the static prefab caches
        // stay for later loads.
        GameObjectExt.Destroy(m_kBodyGO);
        m_kBodyGO = null;
        GameObjectExt.Destroy(m_kFootGO); 
        m_kFootGO = null;
    }
}
