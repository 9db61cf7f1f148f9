/*
 * One resource bundle as ResourceManager holds it, from the first request on. Progress runs from 0
 * to 1 while it loads (and is 1 once loading ended, well or not); IsDone says it loaded. Its assets
 * stay reachable through MainAsset, dicObject (by asset name) and LoadAll after UnloadAssetBundle
 * has let the bundle go; Destory hands it back to the manager, which drops it from its table.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Engine
{
    public class Resource
    {
        internal readonly string m_strName;
        internal WWW m_kWWW;
        internal ushort m_usPriority;
        internal bool m_bQueued;
        internal bool m_bFinished;

        private bool m_bIsDone;
        private AssetBundle m_kBundle;
        private Object m_kMainAsset;
        private Object[] m_arrAssets = new Object[0];
        private readonly Dictionary<string, Object> m_dicObject = new Dictionary<string, Object>();

        internal Resource(string name)
        {
            m_strName = name;
        }

        public float Progress
        {
            get
            {
                if (m_bFinished)
                    return 1f;
                return m_kWWW != null ? m_kWWW.progress : 0f;
            }
        }

        public bool IsDone
        {
            get { return m_bIsDone; }
        }

        public Object MainAsset
        {
            get { return m_kMainAsset; }
        }

        public Dictionary<string, Object> dicObject
        {
            get { return m_dicObject; }
        }

        public AudioClip AudioClip
        {
            get { return m_kMainAsset as AudioClip; }
        }

        /// <summary>A copy of dicObject, which the caller may change.</summary>
        public Dictionary<string, Object> ColneObject()
        {
            return new Dictionary<string, Object>(m_dicObject);
        }

        public Object[] LoadAll()
        {
            return (Object[])m_arrAssets.Clone();
        }

        /// <summary>Lets the bundle go; the assets already loaded stay usable.</summary>
        public void UnloadAssetBundle()
        {
            if (m_kBundle != null)
            {
                m_kBundle.Unload(false);
                m_kBundle = null;
            }
        }

        public void Destory()
        {
            Destory(false, false);
        }

        /// <summary>Same as ResourceManager.DestoryResource for this resource.</summary>
        public void Destory(bool isForceRelease, bool isNonLoadRelease)
        {
            if (ResourceManager.Instance != null)
                ResourceManager.Instance.Remove(this, isForceRelease, isNonLoadRelease);
            else
                Release(isForceRelease);
        }

        /// <summary>
        /// Writes the bundle's data files (its TextAssets, e.g. a movie kept as "intro.ogv.bytes")
        /// out to storage, each to ResourceManager.GetExportFilePath(asset name), for players that
        /// read from a file.
        /// </summary>
        public void WriteSDCard()
        {
            foreach (Object asset in m_arrAssets)
            {
                TextAsset text = asset as TextAsset;
                if (text == null)
                    continue;
                string path = ResourceManager.GetExportFilePath(text.name);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, text.bytes);
            }
        }

        /// <summary>Takes the finished download: its bundle and assets, or the failure.</summary>
        internal void OnLoaded()
        {
            WWW www = m_kWWW;
            m_kWWW = null;
            m_bFinished = true;
            AssetBundle bundle = www.error == null ? www.assetBundle : null;
            www.Dispose();
            if (bundle == null)
            {
                Logger.LogError("资源加载失败: " + m_strName + " " + www.error);
                return;
            }
            m_kBundle = bundle;
            m_arrAssets = bundle.LoadAll();
            m_kMainAsset = bundle.mainAsset;
            m_dicObject.Clear();
            foreach (Object asset in m_arrAssets)
            {
                if (!m_dicObject.ContainsKey(asset.name))
                    m_dicObject.Add(asset.name, asset);
            }
            m_bIsDone = true;
        }

        /// <summary>Drops the bundle and the assets; a forced release destroys the assets too.</summary>
        internal void Release(bool isForceRelease)
        {
            if (isForceRelease)
            {
                foreach (Object asset in m_arrAssets)
                    Object.DestroyImmediate(asset, true);
            }
            UnloadAssetBundle();
            m_kWWW = null;
            m_bQueued = false;
            m_bFinished = true;
            m_bIsDone = false;
            m_kMainAsset = null;
            m_arrAssets = new Object[0];
            m_dicObject.Clear();
        }
    }
}
