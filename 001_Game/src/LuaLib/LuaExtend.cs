/*
 * Static helpers called from Lua. LuaExtend resets objects and reads or sets the global time
 * scale. LuaExtendLib builds layer masks from layer names, raycasts against a single layer,
 * forwards resource, bundle and model cache requests to engine singletons, and does vector
 * arithmetic. Lists come in as Lua table values, and completion is reported by calling the
 * supplied Lua function.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using Engine;
using LuaInterface;

namespace LuaLib
{
    public class LuaExtend
    {
        public static void ResetGameObject(GameObject kGO)
        {
            if (kGO != null)
            {
                UtilsExtends.ResetAll(kGO);
            }
        }

        /// <summary>
        /// Scales game time globally. GetTime below reads real time and is unaffected by this
        /// value.
        /// </summary>
        public static void SetTimeScale(float fTime)
        {
            Time.timeScale = fTime;
        }

        public static float GetTimeScale()
        {
            return Time.timeScale;
        }
    }

    public class LuaExtendLib
    {
        /// <summary>
        /// Turns a layer index into a one-bit mask, e.g. layer 8 gives 1 &lt;&lt; 8 = 256.
        /// </summary>
        public static int GetLayerMask(int layer)
        {
            return 1 << layer;
        }

        public static bool IsNullObj(Object obj)
        {
            return obj == null; ;
        }

        /// <summary>
        /// Casts with unlimited distance and only the named layer in the mask, so hits on other
        /// layers are ignored.
        /// </summary>
        public static bool CheckHitByLayer(Ray ray, string layerName)
        {
            int _layerMask = GetLayerMask(LayerMask.NameToLayer(layerName));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, _layerMask))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same cast as CheckHitByLayer, but a miss returns Vector3.zero, so a miss and a hit at
        /// the origin give the same result.
        /// </summary>
        public static Vector3 GetHitPointByLayer(Ray ray, string layerName)
        {
            int _layerMask = GetLayerMask(LayerMask.NameToLayer(layerName));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, _layerMask))
            {
                return hit.point;
            }
            return Vector3.zero;
        }

        public static bool IsResourceDone(string bundlePath)
        {
            return ResourceManager.Instance.IsDone(bundlePath);
        }

        public static Resource GetResource(string bundlePath)
        {
            return ResourceManager.Instance.GetResource(bundlePath, false);
        }

        /// <summary>
        /// ORs in one bit per named layer, e.g. layers 0 and 5 give 1 | 32 = 33. Every table value
        /// must be a string, or the foreach cast throws.
        /// </summary>
        public static int BuildCullingMask(LuaTable layerList)
        {
            string[] layers = new string[layerList.Values.Count];
            int layer = 0;
            foreach (string layerName in layerList.Values)
            {
                layer |= 1 << LayerMask.NameToLayer(layerName);
            }
            return layer;
        }

        /// <summary>
        /// An empty list calls the Lua function once with null. Otherwise the Lua function receives
        /// each WWW the loader hands to the delegate, and that WWW is disposed as soon as the call
        /// returns, so Lua must finish with it inside the callback.
        /// </summary>
        public static void DownLoadWwws(LuaTable urlList, LuaFunction luaLoadFinishedFun)
        {
            int i = 0;
            List<string> urlArr = new List<string>();
            foreach (object item in urlList.Values)
            {
                urlArr.Add(item.ToString());
            }
            if (urlArr.Count <= 0 && luaLoadFinishedFun != null)
                luaLoadFinishedFun.Call(null);
            else
                GameTools.simpleLoader.Load(urlArr, delegate(WWW www)
                {
                    if (luaLoadFinishedFun != null)
                    {
                        luaLoadFinishedFun.Call(www);
                    }
                    www.Dispose();
                }, null, null);
        }

        /// <summary>
        /// The Lua function gets no arguments on either path. The data the bundle loader passes to
        /// the delegate is dropped, and priority is forwarded unchanged.
        /// </summary>
        public static void DownLoadBundles(LuaTable urlList, LuaFunction luaLoadFinishedFun, ushort priority)
        {
            int i = 0;
            string[] urlArr = new string[urlList.Values.Count];
            foreach (object item in urlList.Values)
            {
                urlArr[i++] = item.ToString();
            }
            if (urlArr.Length <= 0 && luaLoadFinishedFun != null)
                luaLoadFinishedFun.Call();
            else
            {
                ResourceManager.DownLoadCallBack cb = delegate(object kData)
                {
                    if (luaLoadFinishedFun != null)
                    {
                        luaLoadFinishedFun.Call();
                    }
                };
                ResourceManager.Instance.DownLoadBundles(urlArr, cb, priority, null);
            }
        }

        //--模型缓存接口
        public static void ClearAllModelCache()
        {
            IzModelCache.ms_kSig.ClearAllCache();
        }
        public static void ReclaimModel(string strURL, GameObject gameObject)
        {
            IzModelCache.ms_kSig.ReclaimModel(strURL, gameObject);
        }
        public static void ClearModelCache(string strURL)
        {
            IzModelCache.ms_kSig.ClearCache(strURL);
        }
        /// <summary>
        /// The Lua function receives the URL, the object and true, or false when the cache delivers
        /// null, so one callback handles both outcomes.
        /// </summary>
        public static void GetModel(string strURL, LuaFunction luaModelReadyFun, ushort priority)
        {
            IzModelCache.ON_MODEL_LOADED ON_READY = delegate(GameObject kGO, object kArg)
            {
                if (kGO == null)
                {
                    if (luaModelReadyFun != null)
                    {
                        luaModelReadyFun.Call(strURL, kGO, false);
                    }
                }
                else
                {
                    if (luaModelReadyFun != null)
                    {
                        luaModelReadyFun.Call(strURL, kGO, true);
                    }
                }
            };
            IzModelCache.ms_kSig.GetModel(strURL, ON_READY, null, priority, false);
        }

        public static void InitGameRes()
        {
        }

        public static Vector3 SubVector3(Vector3 v1, Vector3 v2)
        {
            return v1 - v2;
        }

        public static Vector3 AddVector3(Vector3 v1, Vector3 v2)
        {
            return v1 + v2;
        }

        public static Vector3 MulVector3(Vector3 v, float f)
        {
            return v * f;
        }

        /// <summary>
        /// Real seconds since startup, unaffected by the time scale.
        /// </summary>
        public static float GetTime()
        {
            return Time.realtimeSinceStartup ;
        }

        public static void Destory(string bundlePath)
        {
            ResourceManager.Instance.DestoryResource(bundlePath, true, true);
        }
    }
}
