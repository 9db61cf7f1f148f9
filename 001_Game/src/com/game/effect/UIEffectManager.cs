/*
 * Turns an effect ID into a Resources path and loads that template. Under the requested parent it
 * builds a wrapper object that holds a clone of the template, then restarts every particle system
 * in the wrapper. CreateUIEffect runs through CreateInternalUIEffect, CreateEffect and
 * CreateInternalEffect into EffectLoaded, all synchronously. The request in progress sits in
 * curEffectVo and curEffectUrl, which GetHierEffectObj and EffectLoaded read, so each creation
 * must finish before the next one starts. When needCache is set, templates are cached by URL in
 * resDictionary and wrappers in effectDictionary. RemoveEffect and RemoveAllUIEffect destroy
 * wrappers and drop their records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.game.effect
{
    public class UIEffectManager
    {
        /// <summary>
        /// Name of the Unity layer the wrapper is moved to; LayerMask.NameToLayer returns -1 if no
        /// layer with this name is defined.
        /// </summary>
        private const string UI_EFFECT_LAYER = "UIEffect";
        #region tool
        public static UIEffectManager GetInstance()
        {
            return instance;
        }

        public static UIEffectManager instance = instance == null ? new UIEffectManager() : UIEffectManager.instance;

        #endregion



        /// <summary>
        /// Wrappers already placed in the scene, keyed by URL such as "Effect/30002"; an entry is
        /// added only when the request has needCache set.
        /// </summary>
        private IDictionary<string, GameObject> effectDictionary;
        /// <summary>
        /// Loaded templates by URL, so Resources.Load runs once for each cached URL.
        /// </summary>
        private IDictionary<string, GameObject> resDictionary;
        /// <summary>
        /// Every request that passed the URL check in CreateEffect, except ones whose load later
        /// failed; RemoveAllUIEffect walks this list.
        /// </summary>
        private IList<UIEffect> autoDestroyEffectList;


        /// <summary>
        /// Scratch state for the request being built: set in CreateInternalEffect and read by
        /// GetHierEffectObj and EffectLoaded.
        /// </summary>
        private UIEffect curEffectVo;
        private string curEffectUrl;
        private string curLayer
        {
            get { return UI_EFFECT_LAYER; }
        }

        private UIEffectManager()
        {
            resDictionary = new Dictionary<string, GameObject>();
            effectDictionary = new Dictionary<string, GameObject>();
            autoDestroyEffectList = new List<UIEffect>();
        }

        /// <summary>
        /// True for null, empty or whitespace-only text, for example "  ".
        /// </summary>
        public static bool isEmpty(string param)
        {
            return ((param == null || param.Trim().Length <= 0) ? true : false);
        }

        private static bool isIdValid(string id)
        {
            // "0" counts as no ID, the same as empty text.
            if (isEmpty(id) || "0" == id)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// For example, "30002" gives "Effect/30002", while "0" or null gives an empty string,
        /// which makes CreateInternalUIEffect return without doing anything.
        /// </summary>
        public string GetUIEffectUrl(string effectId)
        {
            if (!isIdValid(effectId)) return string.Empty;
            return "Effect/" + effectId;
        }

        public static bool IsValidConfigParam(string param)
        {
            // The "0" test compares the untrimmed text, so " 0 " passes here although isIdValid
            // would trim-check it only for emptiness.
            return param != null && param.Trim().Length > 0 && "0" != param;
        }

        private void CreateInternalUIEffect( GameObject parent,string url , Vector3 pos, float scale ,UIEffect.EffectCallback playedCallBack, bool needCache, UIEffect.EffectCreateCallback createdCallBack,float lastTime = 0f)
        {
            if (isEmpty(url)) return;
            UIEffect vo = new UIEffect();
            vo.URL = url;
            vo.basePosition = pos;
            // Every request made here is marked auto-destroy and UI, so CreateEffect records it
            // and RemoveAllUIEffect later clears it.
            vo.autoDestroy = true;
            vo.isUIEffect = true;
            vo.PlayedCallback = playedCallBack;
            vo.CreatedCallback = createdCallBack;
			vo.needCache = needCache;
			vo.lastTime = lastTime;
            vo.target = parent;
            vo.scale = scale;
            CreateEffect(vo);
        }

		/// <summary>
		/// Public entry point; the defaults give scale 1 and caching on. lastTime is only stored on
		/// the request.
		/// </summary>
		public void CreateUIEffect(GameObject parent ,string effectId, Vector3 pos, float scale = 1.0f, UIEffect.EffectCallback playedCallBack = null, bool needCache = true,  UIEffect.EffectCreateCallback createdCallBack = null, float lastTime = 0f)
        {
            string url = GetUIEffectUrl(effectId);
			CreateInternalUIEffect(parent, url, pos, scale, playedCallBack, needCache, createdCallBack, lastTime);
        }

        private void CreateEffect(UIEffect vo)
        {
            if (!IsValidConfigParam(vo.URL)) return;
            if (vo.autoDestroy)
            {
                autoDestroyEffectList.Add(vo);
            }

            CreateInternalEffect(vo);
        }

        private void CreateInternalEffect(UIEffect vo) {
            curEffectVo = vo;
            curEffectUrl = vo.URL;

            // A cached template skips Resources.Load; a missing resource yields null, which
            // EffectLoaded reports.
            if (!resDictionary.ContainsKey(curEffectUrl))
            {
                GameObject tempObj = Resources.Load(curEffectUrl) as UnityEngine.GameObject;
                EffectLoaded(tempObj);
            }
            else
            {
                EffectLoaded(resDictionary[curEffectUrl]);
            }
        }
		
		/// <summary>
		/// Builds or reuses the wrapper for a URL. On a cache hit the stored wrapper is returned
		/// unchanged, so the new request's parent, position and scale are not applied.
		/// </summary>
		private GameObject GetHierEffectObj(string baseEffectUrl,GameObject effectObj)
        {
            GameObject hierObj;
            if (!effectDictionary.ContainsKey(baseEffectUrl))
            {
                // dictKey is set in both branches so that RemoveEffect and RemoveAllUIEffect can
                // match this request to its wrapper.
                curEffectVo.dictKey = baseEffectUrl;
                hierObj =  new GameObject();
               
                GameObject cloneEffect;
                Transform hierTransform;
                hierTransform = hierObj.transform;
                // The wrapper sits at the parent's origin with no rotation and unit scale, so
                // basePosition and scale act relative to the parent.
                hierTransform.parent = curEffectVo.target.transform;
                hierTransform.localPosition = Vector3.zero;
                hierTransform.localRotation = Quaternion.identity;
                hierTransform.localScale = Vector3.one;
                hierObj.layer = curEffectVo.target.layer;
                hierObj.name = curEffectVo.dictKey;
                cloneEffect = GameObjectExt.Instantiate(effectObj) as GameObject;
                cloneEffect.SetParentExt(hierObj.transform, false);                    
                cloneEffect.transform.localPosition = curEffectVo.basePosition;
                // Multiplies the template's own scale: a template at 2 with scale 0.5 ends at 1.
                cloneEffect.transform.localScale *= curEffectVo.scale;
                hierObj.SetLayer(LayerMask.NameToLayer(curLayer));
                cloneEffect.SetActiveExt(true);
                // Without caching the wrapper is still built, but it is not stored, so
                // GetUIEffectGameObject and RemoveEffect cannot find it by URL.
                if (curEffectVo.needCache)
                {
                    lock (effectDictionary)
                    {
                        effectDictionary.Add(curEffectVo.dictKey, hierObj);
                    }
				}
            }
            else
            {
                curEffectVo.dictKey = baseEffectUrl;
                hierObj = effectDictionary[curEffectVo.dictKey];
            }
            return hierObj;
        }

        private void ResetParticleSystem(GameObject effectObj)
        {
            ParticleSystem[] psArray = effectObj.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in psArray)
            {
                ps.Clear();
                // Time 0 with restart true rewinds each system to its start. withChildren is false
                // because GetComponentsInChildren already returns every child system.
                ps.Simulate(0, false, true);
                ps.Play();
            }
        }

        private void EffectLoaded(GameObject effectObj)
        {            
            // A template is cached only when the load succeeded and needCache is set, so a failed
            // load is tried again on the next request.
            if (!resDictionary.ContainsKey(curEffectUrl) && null != effectObj && curEffectVo.needCache)
            {
                resDictionary.Add(curEffectUrl, effectObj);                           
            }

            if (null == effectObj)
            {
                // Logs the failure, drops the request's record and stops; no wrapper is built and
                // no callback runs.
                Logger.LogError(this, "特效加载出错：特效url" + curEffectVo.URL);
                autoDestroyEffectList.Remove(curEffectVo);
                return;
            }

            GameObject baseEffectObj = effectObj;
            GameObject curEffectObj = GetHierEffectObj(curEffectUrl, baseEffectObj);
          
            if (null == curEffectObj)
            {
                return;
            }

            curEffectObj.SetActiveExt(true);
            // The created callback runs before the controller is set and the particles restart.
            if (null != curEffectVo.CreatedCallback)
            {
                curEffectVo.CreatedCallback(curEffectObj);
            }

            // A reused wrapper keeps its component, which is enabled again and given the newest
            // request.
            UIEffectControler uiEffetControler = curEffectObj.GetComponent<UIEffectControler>();
            if (null == uiEffetControler)
            {
                uiEffetControler = curEffectObj.AddComponent<UIEffectControler>();
            }
            else {
                uiEffetControler.enabled = true;
            }
            uiEffetControler.SetVo(curEffectVo);
            ResetParticleSystem(curEffectObj);
        }

		
        private GameObject GetEffectGameObject(string url)
        {
            if (isEmpty(url))
            {
                return null;
            }

            if (effectDictionary.ContainsKey(url))
            {
                return effectDictionary[url];
            }

            return null;
        }
				
		/// <summary>
		/// Returns the cached wrapper, or null for an invalid ID or an effect built without
		/// caching.
		/// </summary>
		public GameObject GetUIEffectGameObject(string effectId)
		{
			string url = GetUIEffectUrl (effectId);
			return GetEffectGameObject (url);
		}

        public void RemoveEffect(string effectUrl)
        {
            // Only null is rejected; an unknown key leaves the dictionary unchanged.
            if (null == effectUrl) return;
            if (effectDictionary.ContainsKey(effectUrl))
            {
                GameObjectExt.Destroy(effectDictionary[effectUrl]);
            }
            lock (effectDictionary)
            {
                effectDictionary.Remove(effectUrl);
            }
            foreach (UIEffect vo in autoDestroyEffectList)
            {
                if (vo.dictKey != null && vo.dictKey.Equals(effectUrl))
                {
                    autoDestroyEffectList.Remove(vo);
                    // Stops right after the first matching record is removed, so the foreach never
                    // moves on over the changed list.
                    break;
                }
            }
        }

        public void RemoveAllUIEffect()
        {
            // Walks from the end because RemoveEffect deletes records from this same list.
            for (int i = autoDestroyEffectList.Count - 1; i >= 0; i--)
            {
                UIEffect vo = autoDestroyEffectList[i];
                if (vo.isUIEffect)
                {
                    RemoveEffect(vo.dictKey);
                }
            }
        }
    }
}
