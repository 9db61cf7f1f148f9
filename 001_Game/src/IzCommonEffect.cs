/*
 * One effect instance, made by IzCommonEffectManager.CreateEffect(effect id). LoadResByType loads
 * the effect's model ("effect/<id>", through IzModelCache) and calls back; the model waits hidden
 * until Play shows it. Hit and end come from the model's animation events (IzCommonEffectEvent,
 * added to the model) or, for an effect whose events are not baked in, from the times given with
 * SetNotCacheEffectHitTime/EndTime, counted from Play. At its end a timed effect is destroyed; an
 * effect ended by its animation is hidden when played ONCE and plays on when FOREVER. Release(true)
 * gives the effect back to the manager for reuse, Release(false) destroys its model.
 */
using UnityEngine;
using Engine;

public enum EFFECT_PLAY_MODE
{
    ONCE = 0,
    FOREVER = 1,
}

public class IzCommonEffect
{
    public delegate void ON_LOAD_RES_FINISH(IzCommonEffect kEffect, bool bSucceed, object kArg);
    public delegate void ON_END(IzCommonEffect kEffect, string strAniName, object kArg);
    public delegate void ON_HIT(IzCommonEffect kEffect, string strAniName, object kArg);

    public GameObject m_kGO = null;
    public Transform m_kTRS = null;

    protected uint m_uiEffectID;
    protected bool m_bReleased = false;
    protected bool m_bNeedCache = true;
    bool m_bLoading = false;
    ON_LOAD_RES_FINISH m_fnLoadFinish = null;
    object m_kLoadArg = null;

    ON_END m_fnEnd = null;
    ON_HIT m_fnHit = null;
    object m_kHitArg = null;
    object m_kPlayArg = null;
    EFFECT_PLAY_MODE m_ePlayMode = EFFECT_PLAY_MODE.ONCE;

    float m_fEndTime = -1f;
    float m_fHitTime = -1f;
    float m_fPlayTime = 0f;
    bool m_bHitDone = false;

    public IzCommonEffect(uint uiEffectID)
    {
        m_uiEffectID = uiEffectID;
    }

    public uint id
    {
        get { return m_uiEffectID; }
    }

    /// <summary>Made ready for another user by IzCommonEffectManager.</summary>
    public void Reuse()
    {
        m_bReleased = false;
        m_bNeedCache = true;
    }

    public void LoadResByType(ON_LOAD_RES_FINISH fnFinish, object kArg = null)
    {
        m_fnLoadFinish = fnFinish;
        m_kLoadArg = kArg;

        if (m_bLoading)
            return;

        if (m_kGO != null)
        {
            CallLoadFinish(true);
            return;
        }

        m_bLoading = true;
        IzModelCache.ON_MODEL_LOADED fnLoaded = (kGO, kModelArg) => OnResLoaded(kGO);
        IzModelCache.ms_kSig.GetModel(URLConst.GetEffect(m_uiEffectID.ToString()), fnLoaded, null, ResourceManager.EFFECT_PRIORITY);
    }

    void OnResLoaded(GameObject kGO)
    {
        m_bLoading = false;

        if (kGO == null)
        {
            Logger.LogError("特效加载失败: " + m_uiEffectID);
            CallLoadFinish(false);
            return;
        }

        m_kGO = kGO;
        m_kTRS = kGO.transform;
        m_kGO.SetActive(false);

        IzCommonEffectEvent kEvent = m_kGO.GetComponent<IzCommonEffectEvent>();
        if (kEvent == null)
            kEvent = m_kGO.AddComponent<IzCommonEffectEvent>();
        kEvent.m_kEffect = this;

        if (m_bReleased)
        {
            if (!m_bNeedCache)
                Release(false);
            return;
        }

        CallLoadFinish(true);
    }

    void CallLoadFinish(bool bSucceed)
    {
        ON_LOAD_RES_FINISH fnFinish = m_fnLoadFinish;
        m_fnLoadFinish = null;
        if (fnFinish != null)
            fnFinish(this, bSucceed, m_kLoadArg);
    }

    public void Play(object kArg = null, EFFECT_PLAY_MODE eMode = EFFECT_PLAY_MODE.ONCE)
    {
        if (m_kGO == null || m_bReleased)
            return;

        m_kPlayArg = kArg;
        m_ePlayMode = eMode;
        m_fPlayTime = 0f;
        m_bHitDone = false;

        m_kGO.SetActive(true);

        if (m_fEndTime >= 0f || m_fHitTime >= 0f)
            IzCommonEffectManager.ms_kSig.Active(this);
    }

    public void Stop()
    {
        IzCommonEffectManager.ms_kSig.Deactive(this);
        if (m_kGO != null)
            m_kGO.SetActive(false);
    }

    public void Release(bool bCache = true)
    {
        if (m_bReleased && (bCache || !m_bNeedCache))
            return;

        m_bNeedCache = bCache;
        m_bReleased = true;
        IzCommonEffectManager.ms_kSig.Deactive(this);

        m_fnLoadFinish = null;
        m_fnEnd = null;
        m_fnHit = null;
        m_kHitArg = null;
        m_kPlayArg = null;
        m_fEndTime = -1f;
        m_fHitTime = -1f;

        if (!bCache)
        {
            if (m_kGO != null)
                GameObjectExt.Destroy(m_kGO);
            m_kGO = null;
            m_kTRS = null;
        }
        else
        {
            if (m_kGO != null)
                m_kGO.SetActive(false);
            IzCommonEffectManager.ms_kSig.ReclaimEffect(this);
        }
    }

    /// <summary>The effect ends this many seconds after Play, and is then destroyed.</summary>
    public void SetNotCacheEffectEndTime(float fTime)
    {
        m_fEndTime = fTime;
    }

    /// <summary>The effect hits this many seconds after Play.</summary>
    public void SetNotCacheEffectHitTime(float fTime)
    {
        m_fHitTime = fTime;
    }

    public void SetEndCallback(ON_END fnEnd)
    {
        m_fnEnd = fnEnd;
    }

    public void SetHitCallback(ON_HIT fnHit, object kArg)
    {
        m_fnHit = fnHit;
        m_kHitArg = kArg;
    }

    public void OnHit(string strAniName)
    {
        if (m_fnHit != null)
            m_fnHit(this, strAniName, m_kHitArg);
    }

    public void OnEnd(string strAniName)
    {
        if (m_fnEnd != null)
            m_fnEnd(this, strAniName, m_kPlayArg);

        if (m_ePlayMode == EFFECT_PLAY_MODE.ONCE && m_kGO != null)
            m_kGO.SetActive(false);
    }

    /// <summary>Counts the time of a timed effect; false once it has ended.</summary>
    public bool UpdateTime(float dt)
    {
        m_fPlayTime += dt;

        if (!m_bHitDone && m_fHitTime >= 0f && m_fPlayTime >= m_fHitTime)
        {
            m_bHitDone = true;
            OnHit(string.Empty);
        }

        if (m_fEndTime >= 0f && m_fPlayTime >= m_fEndTime)
        {
            if (m_fnEnd != null)
                m_fnEnd(this, string.Empty, m_kPlayArg);
            Release(false);
            return false;
        }

        return m_fEndTime >= 0f || !m_bHitDone;
    }
}
