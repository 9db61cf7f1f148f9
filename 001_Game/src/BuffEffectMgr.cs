/*
 * Singleton that attaches buff visuals to entities. It handles effect objects loaded by id and
 * parented to a pivot point, shader swaps on body, head and weapons, and one special effect per
 * entity. Requests for entities that are not loaded yet are queued per entity and replayed by
 * AddCachedEffect. Effects configured by buff and effects added directly by id live in two
 * separate maps of BuffEffects groups, each with its own remove methods. Loading is asynchronous,
 * so a loaded effect joins its group only in OnEffectLoaded.
 */
using UnityEngine;
using System.Collections.Generic;
using Buff;
public class BuffEffectMgr : Singleton<BuffEffectMgr>
{
    /// <summary>
    /// One deferred AddBuffEffect call, replayed later with the same arguments.
    /// </summary>
    public struct CacheInfo
    {
        public int id;
        public int pivotId;
        public BUFF_EFFECT_TYPE type;
    }

    /// <summary>
    /// Groups for effects whose BuffVo comes from buff config, keyed by entity.
    /// </summary>
    private Dictionary<EntityBase, Buff.BuffEffects> m_kBuffMap;

    /// <summary>
    /// Groups for effects added directly by effect id.
    /// </summary>
    private Dictionary<EntityBase, Buff.BuffEffects> m_kEffectMap;

    /// <summary>
    /// Requests made while an entity was not loaded; entries stay until RemoveCachedEffect.
    /// </summary>
    private Dictionary<EntityBase, List<CacheInfo>> m_kBuffDelayCache;

    private Dictionary<EntityBase, SpecialEffect> m_kSpecialEffectMap;

    private Updater m_kUpdater;

    public Updater UpdateComp
    {
        get
        {
            return m_kUpdater;
        }
    }

    public BuffEffectMgr()
    {
        m_kBuffMap = new Dictionary<EntityBase, Buff.BuffEffects>();
        m_kEffectMap = new Dictionary<EntityBase, Buff.BuffEffects>();
        m_kBuffDelayCache = new Dictionary<EntityBase, List<CacheInfo>>();
        m_kSpecialEffectMap = new Dictionary<EntityBase, Buff.SpecialEffect>();

        var updateGameObj = new GameObject();
        updateGameObj.name = "BuffEffectUpdater";
        m_kUpdater = updateGameObj.AddComponent<Updater>();
        // DontDestroyOnLoad keeps the updater object alive across scene loads, matching the
        // singleton's lifetime.
        GameObject.DontDestroyOnLoad(updateGameObj);
    }

    public enum BUFF_EFFECT_TYPE
    {
        BUFF_EFFECT = 0,
        NON_BUFF_EFFECT = 1,
    }

    /// <summary>
    /// buffId 是添加Buff特效还是添加Effect特效：FALSE buffId TRUE = effectId
    /// </summary>
    /// <param name="type">buffId 是添加Buff特效还是添加Effect特效：FALSE buffId TRUE = effectId</param>
    public void AddBuffEffect(EntityBase target, int buffId, BUFF_EFFECT_TYPE type = BUFF_EFFECT_TYPE.BUFF_EFFECT, int pivotPoint = 1)
    {
        // For an unloaded target the request is queued, not dropped, and nothing is shown until
        // AddCachedEffect runs for it.
        if (!target.IsLoaded)
        {
            List<CacheInfo> cacheList;
            m_kBuffDelayCache.TryGetValue(target, out cacheList);
            var info = new CacheInfo();
            info.id = buffId;
            info.type = type;
            info.pivotId = pivotPoint;
            if (cacheList == null)
            {
                cacheList = new List<CacheInfo>();
                cacheList.Add(info);
                m_kBuffDelayCache[target] = cacheList;
            }
            else
            {
                cacheList.Add(info);
            }
        }
        else
        {

            var effectGroup = target.propsProxy;
            if (effectGroup == null)
            {
                Logger.LogError("Target doesnt have PropsProxy Component!!");
                return;
            }

            BuffVo buffVo;
            Dictionary<EntityBase, Buff.BuffEffects> srcDic;
            switch (type)
            {
                // Buff effects take their pivot and shader settings from config, so pivotPoint is
                // ignored on this path.
                case BUFF_EFFECT_TYPE.BUFF_EFFECT:
                    srcDic = m_kBuffMap;
                    buffVo = DataEntry.buffModel.GetConfig(buffId);
                    break;
                case BUFF_EFFECT_TYPE.NON_BUFF_EFFECT:
                    srcDic = m_kEffectMap;
                    // A direct effect gets a synthetic BuffVo whose buffid and buffEffectId both
                    // equal the given id. For example, id 2005 with pivot 1 loads effect 2005 onto
                    // BuffPoint_1.
                    buffVo = new BuffVo();
                    buffVo.buffid = buffId ;
                    buffVo.buffEffectId = buffId;
					buffVo.pivotId = pivotPoint;
                    break;
                default:
                    srcDic = m_kBuffMap;
                    buffVo = DataEntry.buffModel.GetConfig(buffId);
                    break;
            }

            Buff.BuffEffects buffEffects;
            srcDic.TryGetValue(target, out buffEffects);
            if (buffEffects == null)
            {
                buffEffects = new Buff.BuffEffects(target, effectGroup);
                srcDic.Add(target, buffEffects);

            }
            

            // Only the positive key is checked. A normal effect already stored for this id stops
            // both loading and the shader step, but a stored shader effect, kept under the negated
            // id, does not.
            if (buffEffects.Effects.ContainsKey(buffVo.buffid)) return;
            // BuffEffectInfoWrapper is a struct filled in field by field, and it is boxed when
            // passed as the load callback's userdata.
            BuffEffectInfoWrapper info;
            info.attachTarget = target;
            info.buffVo = buffVo;
            info.effectGroup = buffEffects;
            // An effect id or shader id of 0 or less means none; one buff can use both.
            if (buffVo.buffEffectId > 0)
            {
                LoadEffect(info);
            }

            if (buffVo.shaderId > 0)
            {
                SetShaderEffect(info);
            }


        }

    }

    // 新的AddEffect接口
    public void AddEffectWithEffectId(EntityBase target, int effectId, int pivotPoint)
    {
        AddBuffEffect(target, effectId, BUFF_EFFECT_TYPE.NON_BUFF_EFFECT, pivotPoint);
    }

    /// <summary>
    /// Replays every queued request in order but leaves the queue in place. A later call replays
    /// them again unless RemoveCachedEffect runs, and only the duplicate check in AddBuffEffect
    /// then stops effects that are already stored.
    /// </summary>
    public void AddCachedEffect(EntityBase target)
    {
        List<CacheInfo> cacheList;
        m_kBuffDelayCache.TryGetValue(target, out cacheList);
        if (cacheList != null)
        {
            for (int i = 0; i < cacheList.Count; i++)
            {
                AddBuffEffect(target, cacheList[i].id, cacheList[i].type, cacheList[i].pivotId);
            }
             
        }
    }

    public void RemoveCachedEffect(EntityBase target)
    {
        m_kBuffDelayCache.Remove(target);
    }

    /// <summary>
    /// Searches only the buff-config map; effects added by id need RemoveEffect. A group left empty
    /// is dropped from the map.
    /// </summary>
    public void RemoveBuffEffect(EntityBase target, int buffId)
    {
        if (target == null)
            return;
        Buff.BuffEffects buffEffects;
        m_kBuffMap.TryGetValue(target, out buffEffects);
        if (buffEffects == null) return;

        buffEffects.RemoveEffect(buffId);

        if (buffEffects.Effects.Count == 0)
        {
            m_kBuffMap.Remove(target);
        }
    }

    public void RemoveEffect(EntityBase target, int effectId)
    {
        if (target == null)
            return;
        Buff.BuffEffects buffEffects;
        m_kEffectMap.TryGetValue(target, out buffEffects);
        if (buffEffects == null) return;

        buffEffects.RemoveEffect(effectId);

        if (buffEffects.Effects.Count == 0)
        {
            m_kEffectMap.Remove(target);
        }
    }

    /// <summary>
    /// Clears every buff-config effect on the target; direct effects and special effects are left
    /// alone.
    /// </summary>
    public void RemoveBuffEffect(EntityBase target)
    {
        if (target == null)
            return;
        if (!m_kBuffMap.ContainsKey(target))
            return;
        Buff.BuffEffects buffEffects = m_kBuffMap[target];
        buffEffects.RemoveAllEffect();

        m_kBuffMap.Remove(target);
    }

    public void AddGhostEffect(EntityBase target, float freq, float aliveTime, float radius)
    {
        var info = new Buff.GhostEffectParam();
        info.Freq = freq;
        info.AliveTime = aliveTime;
        info.Radius = radius;
        info.TargetEntity = target;
        Buff.Ghost effect = new Buff.Ghost();
        effect.InitEffect(info);
        // Any existing special effect is cleared first; without this, the Add below would throw on
        // a duplicate key.
        RemoveSpecialEffect(target);
        m_kSpecialEffectMap.Add(target, effect);
    }

    public void RemoveSpecialEffect(EntityBase target)
    {
        Buff.SpecialEffect effect;
        m_kSpecialEffectMap.TryGetValue(target, out effect);
        if (effect != null)
        {
            m_kSpecialEffectMap.Remove(target);
            effect.Clear();
            effect = null;
        }
    }

    public void PauseBuffEffect(EntityBase target, int buffId)
    {
    }

    public void NextStep(EntityBase target, int buffId)
    {
    }

    /// <summary>
    /// Loading is asynchronous: the info wrapper travels as userdata, and OnEffectLoaded finishes
    /// the attach.
    /// </summary>
    private void LoadEffect(Buff.BuffEffectInfoWrapper info)
    {

        string url = URLConst.GetEffect(info.buffVo.buffEffectId.ToString());
        IzModelCache.ms_kSig.GetModel(url, OnEffectLoaded, info, 100, false);
    }
    private void OnEffectLoaded(GameObject kGO, System.Object userdata)
    {
        Buff.BuffEffectInfoWrapper info = (Buff.BuffEffectInfoWrapper)userdata;
        string url = URLConst.GetEffect(info.buffVo.buffEffectId.ToString());

        GameObject effect = kGO;
        // The pivot is a child named from the pivot id, so pivotId 3 gives BuffPoint_3. If
        // PropsProxy has no such object, the loaded effect is neither attached nor recorded.
        var pointName = "BuffPoint_" + info.buffVo.pivotId.ToString();
        if (info.effectGroup.Props.GetGameObject(pointName) == null)
            return;
        var pivot = info.effectGroup.Props.GetGameObject(pointName).transform;
        effect.transform.SetParentExt(pivot, false);

        Buff.NormalEffect normalEffect = new Buff.NormalEffect();
        normalEffect.Target = effect;
        normalEffect.AttachTarget = pivot.gameObject;
        normalEffect.InitEffect();

        // The effect is recorded under the buff id before activation. If another load for the same
        // id finished first, AddEffect keeps that earlier one.
        info.effectGroup.AddEffect(info.buffVo.buffid, normalEffect);
        effect.SetActiveExt(true);
    }




    private void SetShaderEffect(BuffEffectInfoWrapper info)
    {
        // Allows only one shader effect per group, matching the HasShader check in
        // BuffEffects.AddEffect.
        if (info.effectGroup.HasShader) return;
        Buff.ShaderEffect shaderEffect = new Buff.ShaderEffect();
        shaderEffect.AttachTarget = info.effectGroup.Props.GetGameObject("Body");
        if (info.effectGroup.Props.GetGameObject("Head_C") != null)
        {
            // The head and weapon targets are the first child of each named mount point, not the
            // mount point itself.
            shaderEffect.TargetHead = info.effectGroup.Props.GetGameObject("Head_C").transform.GetChild(0).gameObject;
        }
        else shaderEffect.TargetHead = null;

        if (WeaponNeedToSwapShader(info.buffVo.shaderId))
        {
            GameObject rWeapon = info.effectGroup.Props.GetGameObject("Weapon_R");
            GameObject lWeapon = info.effectGroup.Props.GetGameObject("Weapon_L");
            if (rWeapon != null)
            {
                Transform w1 = null;
                if (rWeapon.transform.childCount >= 1) w1 = rWeapon.transform.GetChild(0);
                if (w1 != null)
                {
                    shaderEffect.TargetRightHandWeapon = w1.gameObject;
                }
                else shaderEffect.TargetRightHandWeapon = null;
            }
            if (lWeapon != null)
            {
                Transform w2 = null;
                if (lWeapon.transform.childCount >= 1) w2 = lWeapon.transform.GetChild(0);
                if (w2 != null)
                {
                    shaderEffect.TargetLeftHandWeapon = w2.gameObject;
                }
                else shaderEffect.TargetLeftHandWeapon = null;
            }
        }

        // The original body and head shaders come from the entity that owns this PropsProxy's
        // GameObject; the weapon original is left null.
        var e = EntityManager.GetInstance().GetEntityByGameObject(info.effectGroup.Props.gameObject);
        shaderEffect.OriginTargetShader = e.DefaultBodyShader;
        shaderEffect.OriginTargetHeadShader = e.DefaultHeadShader;
       
        int shaderId = info.buffVo.shaderId;

        // The id may be rewritten before use; see ShaderIdSpecialProcess.
        ShaderIdSpecialProcess(ref shaderId, info.attachTarget);
        shaderEffect.InitEffect(shaderId);

        info.effectGroup.AddEffect(info.buffVo.buffid, shaderEffect);
    }

    /// <summary>
    /// Only shader ids 3 and 4 also swap weapon materials.
    /// </summary>
    private bool WeaponNeedToSwapShader(int shaderId)
    {
        switch (shaderId)
        {
            case 3: return true;
            case 4: return true;
        }
        return false;
    }

    /// <summary>
    /// Rewrites id 3 to 4 only for an EntityPlayer whose camp differs from
    /// EntityMainRole.Instance's. The main role, same-camp players, non-player entities and every
    /// other id keep their value; for example, a player from another camp with id 3 ends up with 4.
    /// </summary>
    private void ShaderIdSpecialProcess(ref int shaderId, EntityBase target)
    {
        if (shaderId == 3)
        {
            if (target is EntityMainRole) return;
            if (target is EntityPlayer)
            {
                if ((target as EntityPlayer).camp == EntityMainRole.Instance.camp)
                {
                    return;
                }
                else
                {
                    shaderId = 4;
                }
            }
            else
            {
                return;
            }
        }
    }


}
