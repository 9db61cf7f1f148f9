/*
 * Makes and keeps the IzCommonEffect instances (one manager, made by GameApp at start). An
 * effect released with caching waits here, by effect id, for the next CreateEffect of that id.
 * Effects playing with a timed hit or end are ticked every frame (TickManager).
 */
using System.Collections.Generic;
using UnityEngine;
using Engine;

public class IzCommonEffectManager : ITick
{
    static public IzCommonEffectManager ms_kSig = null;

    protected Dictionary<uint, List<IzCommonEffect>> m_mapCache = null;
    protected List<IzCommonEffect> m_listActive = null;

    public IzCommonEffectManager()
    {
        if (ms_kSig != null)
        {
            Debug.LogError("This is a singlon: IzCommonEffectManager");
        }
        else
        {
            ms_kSig = this;

            m_mapCache = new Dictionary<uint, List<IzCommonEffect>>();
            m_listActive = new List<IzCommonEffect>();
            TickManager.Instance.AddTick(this);
        }
    }

    public IzCommonEffect CreateEffect(uint uiEffectID)
    {
        List<IzCommonEffect> listEffect;
        if (m_mapCache.TryGetValue(uiEffectID, out listEffect) && listEffect.Count > 0)
        {
            IzCommonEffect kEffect = listEffect[listEffect.Count - 1];
            listEffect.RemoveAt(listEffect.Count - 1);
            kEffect.Reuse();
            return kEffect;
        }

        return new IzCommonEffect(uiEffectID);
    }

    public void ReclaimEffect(IzCommonEffect kEffect)
    {
        List<IzCommonEffect> listEffect;
        if (!m_mapCache.TryGetValue(kEffect.id, out listEffect))
        {
            listEffect = new List<IzCommonEffect>();
            m_mapCache[kEffect.id] = listEffect;
        }

        if (!listEffect.Contains(kEffect))
            listEffect.Add(kEffect);
    }

    public void Active(IzCommonEffect kEffect)
    {
        if (!m_listActive.Contains(kEffect))
            m_listActive.Add(kEffect);
    }

    public void Deactive(IzCommonEffect kEffect)
    {
        m_listActive.Remove(kEffect);
    }

    public void OnTick(float dt)
    {
        IzCommonEffect[] arrActive = m_listActive.ToArray();
        for (int i = 0; i < arrActive.Length; i++)
        {
            if (m_listActive.Contains(arrActive[i]) && !arrActive[i].UpdateTime(dt))
                m_listActive.Remove(arrActive[i]);
        }
    }
}
