/*
 * Renders 3D particle effects into UI RawImages. Each EffectFilmingCrew owns an off-screen camera;
 * InitForUse gives that camera a RenderTexture sized from a RenderTextureInfo, and the effect
 * object is parented 10 units in front of it. UIParticleEffectManager fetches crews from a pool,
 * keys active ones by their RenderTexture, and records which UI objects show each texture. It
 * finds crews by effect id, so targets showing the same effect share one camera. When a crew's
 * last user is recycled, its effect is handed to an id-keyed cache, which AttachEffect checks
 * before loading from a path.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using LuaInterface;

namespace UIParticleUtils
{
    /// <summary>
    /// InitForUse reads Width, Height, Depth and color from this.
    /// </summary>
    internal class RenderTextureInfo
    {
        public int Width;
        public int Height;
        public int Depth = 24;
        public RenderTextureFormat Format = RenderTextureFormat.Default;
        public RenderTextureReadWrite ReadWrite = RenderTextureReadWrite.Default;
        /// <summary>
        /// Color.clear here means InitForUse applies its default background.
        /// </summary>
        public Color color = Color.clear;
    }

    /// <summary>
    /// One off-screen camera plus the effect object it films. InitData builds the camera under the
    /// root passed in, InitForUse prepares it for a use, and Clear hides the effect and deactivates
    /// the camera.
    /// </summary>
    [Serializable]
    internal class EffectFilmingCrew : IzPoolElement
    {
        Camera m_kCamera;
        GameObject m_kFilmingTarget = null;
        GameObject filmCrewRoot = null;

        /// <summary>
        /// Effect id being filmed. GetEffectFilmCrew matches on it, and AttachEffect's load
        /// callback compares it to detect that the crew was reassigned.
        /// </summary>
        int m_iTargetId = 0;

        public EffectFilmingCrew()
        {
            // do nothing here
        }

        /// <summary>
        /// The camera sees only the effect, model, ground and NPC layers. It clears to a solid
        /// color, has a 50-unit far plane, and starts inactive until InitForUse.
        /// </summary>
        GameObject CreateUGUIParticleEffectCamera()
        {
            GameObject _obj = new GameObject("UGUIParticleEffectCamera");
            Camera _cm = _obj.AddComponent<Camera>();
            _obj.SetActiveExt(false);
            _obj.layer = LayerName.iEffectLayer;
            _cm.clearFlags = CameraClearFlags.SolidColor;
            // One bit per layer index.
            _cm.cullingMask = (1 << _obj.layer);
            _cm.cullingMask |= (1 << LayerName.iModelLayer);
            _cm.cullingMask |= (1 << LayerName.iGroundLayer);
            _cm.cullingMask |= (1 << LayerName.iNPCLayer);

            _cm.farClipPlane = 50f;
            _cm.fieldOfView = 45f;
            _obj.ResetAll();
            return _obj;
        }

        public void InitData(object param = null)
        {
            filmCrewRoot = param as GameObject;
            //Camera
            GameObject _obj = CreateUGUIParticleEffectCamera();
            _obj.SetParentExt(filmCrewRoot.transform, false);
            m_kCamera = _obj.GetComponent<Camera>();
            // Places cameras 1000 units apart along x by the root's child count, well beyond the
            // 50-unit far plane. Example: a camera that makes the root's third child goes to
            // x=3000.
            m_kCamera.gameObject.transform.localPosition = new Vector3(1000 * filmCrewRoot.transform.childCount, 0, 0);
        }

        public void InitForUse(object param = null)
        {
            RenderTextureInfo info = param as RenderTextureInfo;
            // Without info the camera keeps its old texture and stays inactive.
            if (info == null) return;

            RenderTexture _tex = m_kCamera.targetTexture;
            // The existing texture is reused only when width and height match; otherwise it is
            // released and destroyed before a new one is made.
            if (_tex == null || _tex.width != info.Width || _tex.height != info.Height)
            {
                if (_tex != null)
                {
                    _tex.Release();
                    UnityEngine.Object.Destroy(_tex);
                }
                _tex = new RenderTexture(info.Width, info.Height, info.Depth);
                _tex.filterMode = FilterMode.Trilinear; // important
            }
            m_kCamera.targetTexture = _tex;
            if (info.color != Color.clear)
            {
                m_kCamera.backgroundColor = info.color;
            }
            else
            {
                // Default background when no color is given; its alpha is 0.02.
                m_kCamera.backgroundColor = new Color(0.847f, 0.596f, 0.4745f, 0.02f);
            }
            m_kCamera.gameObject.SetActiveExt(true);
        }

        //For IzObjectPool usage
        public void Clear()
        {
            // Hides the filmed effect and drops the reference without destroying it; the manager
            // handles caching or destroying before it returns the crew.
            if (m_kFilmingTarget != null)
                m_kFilmingTarget.SetActiveExt(false);
            m_kFilmingTarget = null;

            m_kCamera.gameObject.transform.localPosition = new Vector3(1000 * filmCrewRoot.transform.childCount, 0, 0);
            m_kCamera.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
            m_kCamera.gameObject.SetActiveExt(false);
        }

        public void Recycle()
        {
            // do nothing here
        }

        public void Destroy()
        {
            if (m_kCamera != null)
            {
                m_kCamera.Destroy();
            }
        }

        public Camera camera
        {
            get { return m_kCamera; }
        }

        public GameObject Target
        {
            get { return m_kFilmingTarget; }
            set { m_kFilmingTarget = value; }
        }
        
        public int TargetId
        {
            get { return m_iTargetId; }
            set { m_iTargetId = value; }
        }
    }
}

public class UIParticleEffectManager
{
    /// <summary>
    /// Set by the constructor; a second construction only logs an error, and that instance's fields
    /// stay null.
    /// </summary>
    static UIParticleEffectManager m_kInstance = null;

    /// <summary>
    /// Pool size and initial dictionary capacity; the target cache gets twice this, 20.
    /// </summary>
    static readonly int m_iPoolSize = 10;

    IzObjectPool<UIParticleUtils.EffectFilmingCrew> m_kFilmingCrew = null;
    /// <summary>
    /// Keyed by the crew's RenderTexture, which is what RecycleEffect can recover from a RawImage.
    /// </summary>
    Dictionary<RenderTexture, UIParticleUtils.EffectFilmingCrew> m_dictActiveCamera;
    /// <summary>
    /// UI objects currently showing each texture; when a set empties, the crew goes back to the
    /// pool.
    /// </summary>
    Dictionary<RenderTexture, HashSet<GameObject>> m_dictUsersOfFilmCrew;
    IzObjectCache<int, GameObject> m_cacheFilmingTarget = null;

    GameObject m_kEffectGroup = null;

    public delegate string GetPathFunc(int id);
    
    public delegate void ResourcesLoaded(GameObject filmTarget, object param = null);

    public UIParticleEffectManager()
    {
        if (m_kInstance == null)
        {
            m_dictActiveCamera = new Dictionary<RenderTexture, UIParticleUtils.EffectFilmingCrew>(m_iPoolSize);
            m_dictUsersOfFilmCrew = new Dictionary<RenderTexture, HashSet<GameObject>>(m_iPoolSize);
            m_cacheFilmingTarget = new IzObjectCache<int, GameObject>(m_iPoolSize * 2);

            UIParticleUtils.RenderTextureInfo info = new UIParticleUtils.RenderTextureInfo();
            info.Width = 100;
            info.Height = 100;
            info.Depth = 1; // Attention here!
            // DO NOT set it to 24

            m_kEffectGroup = new GameObject();
            m_kEffectGroup.name = "UIEffectGroup";
            // Parked at (-1000,-1000,-1000), kept across scene loads, and handed to the crew pool.
            m_kEffectGroup.transform.position = new Vector3(-1000,-1000,-1000);
            GameObject.DontDestroyOnLoad(m_kEffectGroup);

            m_kFilmingCrew = new IzObjectPool<UIParticleUtils.EffectFilmingCrew>(m_iPoolSize, m_kEffectGroup);

            m_kInstance = this;
        }
        else Logger.LogError("UIParticleEffectManager is a singleton!");
    }

    /// <summary>
    /// The constructor stores itself in m_kInstance, so the result of new is not needed here.
    /// </summary>
    public static UIParticleEffectManager GetInstance()
    {
        if (m_kInstance == null)
        {
            new UIParticleEffectManager();
        }

        return m_kInstance;
    }
    
    private static string DefaultGetPathFunc(int effectId)
    {
        return URLConst.GetUIParticleEffect(effectId);
    }

    // id -----> effect id
    // target ---> UI texture target to show effect
    // callback ---> extra callback to run after effect shot
    // effectPath ---> special path to get effect
    public void AttachEffectForLua(int effectId, GameObject target,
        LuaFunction luaFunc = null, object param = null, string effectPath = "", bool doNotUseCache = false
       )
    {
        // Adapts the Lua function to ResourcesLoaded. It calls the function with the loaded object
        // and the original param, ignoring callbackParam.
        ResourcesLoaded paramLoaded = delegate(GameObject tmpTarget, object callbackParam) 
        {
            if (luaFunc != null)
            {
                luaFunc.Call(new object[] { tmpTarget, param });
            }
        };
        // Passes null as param because the closure already captures it.
        AttachEffect(effectId, target, paramLoaded, null, effectPath, doNotUseCache);
    }

    public void AttachEffect(int effectId, GameObject target,
        ResourcesLoaded callback = null,object param = null, string effectPath = "", bool doNotUseCache = false
        )
    {
        // The target's rect size, truncated to int, sizes the texture only when a new crew is
        // fetched. Example: a 256.7×128.2 rect gives 256×128. A crew already filming effectId is
        // shared whatever its size.
        UIParticleUtils.RenderTextureInfo info = new UIParticleUtils.RenderTextureInfo();
        Rect _rect = target.GetComponent<RectTransform>().rect;
        info.Width = (int)_rect.width;
        info.Height = (int)_rect.height;

        RawImage _img = target.GetComponent<RawImage>();
        if (_img == null)
        {
            Logger.LogError("Not a Valid Effect Container");
            return;
        }

        // Reuses a crew already filming this effect; otherwise fetches one and indexes it by its
        // new texture.
        UIParticleUtils.EffectFilmingCrew filmingCrew = GetEffectFilmCrew(effectId);
        if (filmingCrew == null)
        {
            filmingCrew = m_kFilmingCrew.FetchObject(info);
            m_dictActiveCamera.Add(filmingCrew.camera.targetTexture, filmingCrew);
        }
        filmingCrew.TargetId = effectId;

        _img.texture = filmingCrew.camera.targetTexture;

        // Makes sure a user set exists, then records this target so RecycleEffect knows when the
        // last user leaves; adding the same target twice has no effect.
        if (m_dictUsersOfFilmCrew.ContainsKey(filmingCrew.camera.targetTexture))
        {
            if (m_dictUsersOfFilmCrew[filmingCrew.camera.targetTexture] == null)
            {
                m_dictUsersOfFilmCrew[filmingCrew.camera.targetTexture] = new HashSet<GameObject>();
            }
        }
        else
        {
            m_dictUsersOfFilmCrew.Add(filmingCrew.camera.targetTexture, new HashSet<GameObject>());
        }
        m_dictUsersOfFilmCrew[filmingCrew.camera.targetTexture].Add(target);

        GameObject _filmTarget = null;
        // Prefers the crew's current effect, then a cached object for this id. The crew's Target
        // takes the cache result even when it is null.
        if (filmingCrew.Target != null)
        {
            _filmTarget = filmingCrew.Target;
        }
        else
        {
            _filmTarget = m_cacheFilmingTarget.GetObject(effectId);

            filmingCrew.Target = _filmTarget;
        }

        // Loads only when nothing was found and caching is allowed. With doNotUseCache set and no
        // target, nothing is shown and callback does not run.
        if (_filmTarget == null && !doNotUseCache)
        {
            string resPath = URLConst.GetUIParticleEffect(effectId);
            if (effectPath.CompareTo("") == 0)
            {
                resPath = URLConst.GetUIParticleEffect(effectId);
            }
            else
            {
                resPath = effectPath;
            }

            IzModelCache.ON_MODEL_LOADED callback1 = delegate(GameObject kGO, object callbackParam)
            {
                // By load time the crew may have been recycled or given another effect id; in that
                // case the loaded object is destroyed instead of attached.
                if (!m_dictActiveCamera.ContainsValue(filmingCrew) || filmingCrew.TargetId != effectId)
                {
                    kGO.Destroy();
                    return;
                }
                GameObject _effect = kGO;
                filmingCrew.Target = _effect;
                _effect.SetParentExt(filmingCrew.camera.transform, false);
                // 10 units in front of the camera, inside its 50-unit far plane.
                _effect.transform.localPosition = new Vector3(0, 0, 10);
                _effect.SetActiveExt(true);

                if (callback != null)
                {
                    callback(_effect, param);
                }
            };
            IzModelCache.ms_kSig.GetModel(resPath, callback1, null, 100, false);
        }
        else if (_filmTarget != null)
        {
            // A reused effect is re-parented and shown, and callback runs right away instead of
            // after a load.
            _filmTarget.SetParentExt(filmingCrew.camera.transform, false);
            _filmTarget.SetActiveExt(true);

            if (callback != null)
            {
                callback(_filmTarget, param);
            }
        }
    }

    /// <summary>
    /// Works like AttachEffect but with a given effect object and a black background. The id cache
    /// is not consulted, and callback receives the crew's camera as its second argument.
    /// </summary>
    public void AttachEffectWithInstance(int effectId, GameObject target, GameObject effectInstance,
        ResourcesLoaded callback = null, object param = null
        )
    {
        UIParticleUtils.RenderTextureInfo info = new UIParticleUtils.RenderTextureInfo();
        Rect _rect = target.GetComponent<RectTransform>().rect;
        info.Width = (int)_rect.width;
        info.Height = (int)_rect.height;
        info.color = Color.black; 	

		RawImage _img = target.GetComponent<RawImage>();
        if (_img == null)
        {
            Logger.LogError("Not a Valid Effect Container");
            return;
        }

        UIParticleUtils.EffectFilmingCrew filmingCrew = GetEffectFilmCrew(effectId);

        if (filmingCrew == null)
        {
            filmingCrew = m_kFilmingCrew.FetchObject(info);
            m_dictActiveCamera.Add(filmingCrew.camera.targetTexture, filmingCrew);
        }
        filmingCrew.TargetId = effectId;

        _img.texture = filmingCrew.camera.targetTexture;

        if (m_dictUsersOfFilmCrew.ContainsKey(filmingCrew.camera.targetTexture))
        {
            if (m_dictUsersOfFilmCrew[filmingCrew.camera.targetTexture] == null)
            {
                m_dictUsersOfFilmCrew[filmingCrew.camera.targetTexture] = new HashSet<GameObject>();
            }
        }
        else
        {
            m_dictUsersOfFilmCrew.Add(filmingCrew.camera.targetTexture, new HashSet<GameObject>());
        }
        m_dictUsersOfFilmCrew[filmingCrew.camera.targetTexture].Add(target);

        GameObject effectInCache = null;
        if (filmingCrew.Target != null)
        {
            effectInCache = filmingCrew.Target;
        }
        else
        {
            // Here effectInCache is null, so the crew's Target is cleared before effectInstance is
            // assigned.
            filmingCrew.Target = effectInCache;
        }

        if (effectInCache == null)
        {
            if (effectInstance != null)
            {
                filmingCrew.Target = effectInstance;

                effectInstance.SetActiveExt(false);

                Vector3 backup = filmingCrew.camera.transform.localPosition;

                // After the instance is placed 10 units in front of the camera, setting parent to
                // null keeps that world position, but the instance no longer follows the camera.
                effectInstance.SetParentExt(filmingCrew.camera.transform, false);
                effectInstance.transform.localPosition = new Vector3(0, 0, 10);
                effectInstance.transform.parent = null;

                effectInstance.SetActiveExt(true);

                if (callback != null)
                {
                    callback(effectInstance, filmingCrew.camera);
                }
            }
        }
        else
        {
            effectInCache.SetParentExt(filmingCrew.camera.transform, false);
            effectInCache.SetActiveExt(true);

            if (callback != null)
            {
                callback(effectInCache, filmingCrew.camera);
            }
        }
    }

	// obj ---> object has {the same parent as UIParticleUtils.EffectFilmingCrew.camera}
	// targetCache ---> push effect into cache or destroy
    public void RecycleEffect(GameObject obj, bool targetCache = true)
    {
        // obj is a UI object passed to an Attach method; its RawImage texture locates the crew.
        // Nothing happens if it has no RawImage or texture, for example when recycled twice.
        RawImage _img = obj.GetComponent<RawImage>();
        if (_img == null || _img.texture == null)
            return;

        RenderTexture _texture = _img.texture as RenderTexture;
        _img.texture = null;

        // The dictionary indexers throw KeyNotFoundException if the texture is not a tracked crew
        // texture.
        UIParticleUtils.EffectFilmingCrew filmingCrew = m_dictActiveCamera[_texture];
        m_dictUsersOfFilmCrew[_texture].Remove(obj);

        // Other users keep the crew running; only the last one triggers caching, the return to the
        // pool and removal of both entries.
        if (m_dictUsersOfFilmCrew[_texture].Count == 0)
        {
            GameObject disabledTarget = null;
            if (filmingCrew.Target != null)
            {
                // With caching, whatever PushIntoCache returns is destroyed below; without it, the
                // crew's target itself is destroyed.
                disabledTarget = targetCache ? m_cacheFilmingTarget.PushIntoCache(filmingCrew.TargetId, filmingCrew.Target) : filmingCrew.Target;
            }

            m_kFilmingCrew.ReturnObject(filmingCrew);
            m_dictActiveCamera.Remove(_texture);

            if (disabledTarget != null)
            {
                // An object equal to the player's gameObject is never destroyed here.
                if (UtilsExtends.m_kPlayer.gameObject != null && UtilsExtends.m_kPlayer.gameObject.Equals(disabledTarget))
                {

                }
                else
                {
                    disabledTarget.Destroy();
                }
                   
            }

            m_dictUsersOfFilmCrew.Remove(_texture);
        }
    }

    // Attention: ONLY used when switching scene, remove all effects
    public void RecycleAllEffects()
    {
        // Clears every user's RawImage and caches each crew's target, destroying whatever the
        // cache returns. Each crew is returned and removed from the camera map. Unlike
        // RecycleEffect there is no player check, and caching is always on.
        foreach (KeyValuePair<RenderTexture, HashSet<GameObject>> kvp in m_dictUsersOfFilmCrew)
        {
            RenderTexture _texture = kvp.Key;
            foreach (var user in kvp.Value)
            {
                RawImage _img = user.GetComponent<RawImage>();
                if (_img == null || _img.texture == null)
                    continue;
                _img.texture = null;
            }

            UIParticleUtils.EffectFilmingCrew filmingCrew = m_dictActiveCamera[_texture];
            // Only m_dictActiveCamera and the inner set change during the loop; the outer
            // dictionary is cleared after it.
            kvp.Value.Clear();

            GameObject disabledTarget = null;
            if (filmingCrew.Target != null)
            {
                disabledTarget = m_cacheFilmingTarget.PushIntoCache(filmingCrew.TargetId, filmingCrew.Target);
            }
            m_kFilmingCrew.ReturnObject(filmingCrew);
            if (disabledTarget != null)
            {
                disabledTarget.Destroy();
            }
            m_dictActiveCamera.Remove(_texture);
        }
        m_dictUsersOfFilmCrew.Clear();
    }

    /// <summary>
    /// Linear scan that returns the first active crew with this id, or null.
    /// </summary>
    UIParticleUtils.EffectFilmingCrew GetEffectFilmCrew(int effectId)
    {
        foreach (var kvp in m_dictActiveCamera)
        {
            if (kvp.Value.TargetId == effectId)
            {
                return kvp.Value;
            }
        }

        return null;
    }
}
