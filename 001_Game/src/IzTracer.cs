/*
 * Wraps one tracer model identified by a numeric id: LoadRes fetches its GameObject through
 * IzModelCache, OnResLoaded wraps its Animator, and Attach/Update parent it and tick its
 * animation. Release(true) hands the tracer, with its loaded object, to IzTracerCache for reuse by
 * id; Release(false) destroys the object. Loading is asynchronous, so m_bLoading, m_bReleased and
 * m_bNeedCache record what happened before the model arrived. OnResLoaded reads them to decide
 * whether to parent and report success, or to destroy the object. Only the most recent finish
 * callback is kept.
 */
using UnityEngine;

public class IzTracer
{
    /// <summary>
    /// bSucceed is true only when a GameObject with an Animator is ready.
    /// </summary>
    public delegate void ON_RES_LOAD_FINISH(IzTracer kTracer, bool bSucceed);

    protected GameObject m_kGO = null;
    protected AnimatorWrap m_kAniWrap = null;
    protected GameObject m_kParent = null;
    /// <summary>
    /// uint.MaxValue means no id is assigned yet, or the object was destroyed.
    /// </summary>
    protected uint m_uiTracerID;
    protected bool m_bReleased;
    protected bool m_bNeedCache;

    bool m_bLoading;
    /// <summary>
    /// A newer LoadRes or a Release overwrites this, so earlier callers waiting on the same load
    /// are not notified.
    /// </summary>
    ON_RES_LOAD_FINISH m_fnLastResLoadFinish = null;

    public IzTracer()
    {
        m_bReleased = false;
        m_uiTracerID = uint.MaxValue;
        m_bNeedCache = true;
        m_bLoading = false;
    }

    public uint id
    {
        get { return m_uiTracerID; }
    }

    public AnimatorWrap aniWrap
    {
        get { return m_kAniWrap; }
    }

    /// <summary>
    /// Clearing the callback at the end means a load still in flight reports nothing after release.
    /// </summary>
    public void Release(bool bCache = true)
    {
        m_bNeedCache = bCache;

        // Without caching the object is destroyed and the id reset, so this instance can only load
        // again from scratch.
        if (!bCache)
        {
            m_kAniWrap = null;
            if (null != m_kGO)
            {
                GameObjectExt.Destroy(m_kGO);
                m_kGO = null;
            }
            m_uiTracerID = uint.MaxValue;
        }
        else
        {
            // Filed under the current id while the GameObject and AnimatorWrap stay alive; a
            // tracer that never ran LoadRes is filed under uint.MaxValue.
            IzTracerCache.ms_kSig.ReclaimTracer(this);
        }

        m_kParent = null;
        m_bReleased = true;
        m_fnLastResLoadFinish = null;
    }

    /// <summary>
    /// Three cases: a load in progress only swaps in the new callback, an already loaded object
    /// calls back at once with true, and otherwise a model request starts. Clearing m_bReleased
    /// lets a cached tracer be handed out again.
    /// </summary>
    public void LoadRes(uint uiID, ON_RES_LOAD_FINISH fnFinish = null)
    {
        m_bReleased = false;
        if (m_bLoading)
        {
            m_fnLastResLoadFinish = fnFinish;
        }
        else if (null != m_kGO)
        {
            if (null != fnFinish)
            {
                fnFinish(this, true);
            }
        }
        else
        {
            // The lambda captures uiID so the callback can name the tracer in its error log.
            IzModelCache.ON_MODEL_LOADED fnLoaded = (kGO, kArg) => OnResLoaded(uiID, kGO);
            string strUrl = URLConst.GetTracer(uiID.ToString());

            // The id is assigned before the request, so a Release(true) during loading still files
            // the tracer under the right key.
            m_uiTracerID = uiID;
            IzModelCache.ms_kSig.GetModel(strUrl, fnLoaded, null, 100, false);

            m_bLoading = true;
            m_fnLastResLoadFinish = fnFinish;
        }
    }

    /// <summary>
    /// Runs when IzModelCache delivers the model; the order of checks below decides whether the
    /// object is kept, destroyed or reported.
    /// </summary>
    void OnResLoaded(uint uiID, GameObject kGO)
    {
        m_bLoading = false;

        // On failure m_kGO stays null, so a later LoadRes requests the model again.
        if (null == kGO)
        {
            if (null != m_fnLastResLoadFinish)
            {
                m_fnLastResLoadFinish(this, false);
            }
            return;
        }

        // Released without caching while loading: the object is stored only so Release(false) can
        // destroy it.
        if (m_bReleased && !m_bNeedCache)
        {
            m_kGO = kGO;
            Release(false);
            return;
        }

        // Every usable tracer needs an Animator; without one the object is destroyed and the
        // caller gets false.
        Animator kAnimator = kGO.GetComponent<Animator>();
        if (null == kAnimator)
        {
            Logger.LogError("Can not find Animator on Tracer: " + uiID.ToString());
            if (null != m_fnLastResLoadFinish)
            {
                m_fnLastResLoadFinish(this, false);
            }
            m_kGO = kGO;
            Release(false);
            return;
        }

        m_kGO = kGO;
        m_kAniWrap = new AnimatorWrap(kAnimator);

        // Released with caching while loading: the object and wrap are kept for the cache, but
        // nothing is parented or reported.
        if (!m_bReleased)
        {
            if (null != m_kParent)
            {
                kGO.transform.parent = m_kParent.transform;
            }
            if (null != m_fnLastResLoadFinish)
            {
                m_fnLastResLoadFinish(this, true);
            }
        }
    }

    /// <summary>
    /// The parent is remembered even before the model exists, and OnResLoaded applies it on
    /// arrival.
    /// </summary>
    public void Attach(GameObject kParent)
    {
        m_kParent = kParent;

        if (null != m_kGO)
        {
            m_kGO.transform.parent = kParent.transform;
        }
    }

    /// <summary>
    /// Unparents the object but keeps m_kParent, so Update keeps ticking the animator.
    /// </summary>
    public void Detach()
    {
        if (null == m_kParent || null == m_kGO)
        {
            return;
        }

        m_kGO.transform.parent = null;
    }

    /// <summary>
    /// The animator advances only while a parent is set and the model has loaded.
    /// </summary>
    public void Update(float fIntervalTime)
    {
        if (null == m_kParent || null == m_kAniWrap)
        {
            return;
        }

        m_kAniWrap.Update(fIntervalTime);
    }
}
