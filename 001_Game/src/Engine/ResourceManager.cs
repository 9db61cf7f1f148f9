/*
 * Loads the game's resource bundles, a component on the Driver object. A bundle is named by its
 * path under the bundle folder ("ui/UGUIMainView.assetbundle", see URLConst) and read through WWW
 * from the local cache folder, else the shipped bundle folder, else RemoteBundlePath when one is
 * set (a remote bundle is then kept in the cache).
 *
 * On Start it reads the bundle version list (the cache's version.txt, else the shipped one, else
 * the remote one): one bundle a line, followed by the bundles it depends on, all separated by
 * spaces or tabs; blank lines and lines starting with # are skipped. Then, a frame or more after
 * AddComponent, it calls bundleVersionLoaded.
 *
 * Downloads are queued by priority (higher first) and run a few at a time from Update; a bundle's
 * dependencies are loaded with it. The callbacks of a request always run from a later Update, also
 * when everything was loaded already: the per-asset callback as each asked-for bundle ends, the
 * fail callback for each that could not be loaded, and the completion callback with the userData
 * once all, dependencies included, have ended. GetResource hands out the one Resource per name,
 * made on first request, so a Resource got before a download is the one the download fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Engine
{
    public class ResourceManager : MonoBehaviour
    {
        public delegate void BundleVersionLoaded();
        public delegate void DownLoadCallBack(object userData);
        public delegate void DownLoadCallBackPerAsset(Resource res, int listCount, int index);
        public delegate void DownloadBeginCallBack(object userData);
        public delegate void DownLoadFailCallBack(Resource res, object userData);

        public const ushort FREELOAD_PRIORITY = 1;
        public const ushort SOUND_PRIORITY = 90;
        public const ushort DEFAULT_PRIORITY = 100;
        public const ushort SCENE_ELEMENT_PRIORITY = 110;
        public const ushort DROP_THING_PRIORITY = 140;
        public const ushort MONSTER_PRIORITY = 150;
        public const ushort EFFECT_PRIORITY = 160;
        public const ushort ROLE_PRIORITY = 300;
        public const ushort MY_ROLE_PRIORITY = 400;
        public const ushort UI_PRIORITY = 500;

        private const string VERSION_FILE = "version.txt";
        private const int MAX_LOADING = 5;

        private static string s_strLocalBundlePath;
        private static string s_strLocalCacheBundlePath;
        private static string s_strLocalVersionPath;
        private static string s_strLocalCacheVersionPath;

        public static ResourceManager Instance { get; set; }

        /// <summary>Folder of the map bundles.</summary>
        public static string mapAssetPath
        {
            get { return "map/"; }
        }

        /// <summary>The shipped bundles: "bundles/" under Application.dataPath unless set.</summary>
        public static string LocalBundlePath
        {
            get { return s_strLocalBundlePath ?? Path.Combine(Application.dataPath, "bundles") + "/"; }
            set { s_strLocalBundlePath = value; }
        }

        /// <summary>Bundles written at run time: "bundles/" under Application.persistentDataPath unless set.</summary>
        public static string LocalCacheBundlePath
        {
            get { return s_strLocalCacheBundlePath ?? Path.Combine(Application.persistentDataPath, "bundles") + "/"; }
            set { s_strLocalCacheBundlePath = value; }
        }

        /// <summary>An http:// folder to fetch bundles the local folders lack; none unless set.</summary>
        public static string RemoteBundlePath { get; set; }

        public static string LocalVersionPath
        {
            get { return s_strLocalVersionPath ?? LocalBundlePath + VERSION_FILE; }
            set { s_strLocalVersionPath = value; }
        }

        public static string LocalCacheVersionPath
        {
            get { return s_strLocalCacheVersionPath ?? LocalCacheBundlePath + VERSION_FILE; }
            set { s_strLocalCacheVersionPath = value; }
        }

        public BundleVersionLoaded bundleVersionLoaded;
        public Action<WWW> bundleVersionBegin;

        private readonly Dictionary<string, Resource> m_dicResource = new Dictionary<string, Resource>();
        private readonly List<string> m_listBundles = new List<string>();
        private readonly Dictionary<string, string[]> m_dicDepends = new Dictionary<string, string[]>();
        private readonly List<Resource> m_listWaiting = new List<Resource>();
        private readonly List<Resource> m_listLoading = new List<Resource>();
        private readonly List<DownloadTask> m_listTask = new List<DownloadTask>();
        private readonly List<KeyValuePair<string, Action<DownloadTask>>> m_listFreeTime = new List<KeyValuePair<string, Action<DownloadTask>>>();

        public bool isLoading
        {
            get { return m_listWaiting.Count > 0 || m_listLoading.Count > 0; }
        }

        void Awake()
        {
            Instance = this;
        }

        IEnumerator Start()
        {
            string path = LocalVersionPath;
            if (File.Exists(LocalCacheVersionPath))
                path = LocalCacheVersionPath;
            else if (!File.Exists(path) && !string.IsNullOrEmpty(RemoteBundlePath))
                path = RemoteBundlePath + VERSION_FILE;

            WWW www = new WWW(ToURL(path));
            if (bundleVersionBegin != null)
                bundleVersionBegin(www);
            yield return www;

            if (www.error != null)
                Logger.LogError("资源版本列表读取失败: " + path + " " + www.error);
            else
                ReadVersionList(www.text);
            www.Dispose();

            if (bundleVersionLoaded != null)
                bundleVersionLoaded();
        }

        void Update()
        {
            while (m_listLoading.Count < MAX_LOADING && m_listWaiting.Count > 0)
            {
                Resource res = m_listWaiting[0];
                foreach (Resource r in m_listWaiting)
                {
                    if (r.m_usPriority > res.m_usPriority)
                        res = r;
                }
                m_listWaiting.Remove(res);
                res.m_bQueued = false;
                res.m_kWWW = new WWW(BundleURL(res.m_strName));
                m_listLoading.Add(res);
            }

            for (int i = 0; i < m_listLoading.Count; )
            {
                Resource res = m_listLoading[i];
                if (!res.m_kWWW.isDone)
                {
                    i++;
                    continue;
                }
                m_listLoading.RemoveAt(i);
                bool remote = res.m_kWWW.url.StartsWith("http", StringComparison.OrdinalIgnoreCase);
                byte[] bytes = remote && res.m_kWWW.error == null ? res.m_kWWW.bytes : null;
                res.OnLoaded();
                if (bytes != null && res.IsDone)
                    WriteResourceToLocal(bytes, res.m_strName);
            }

            if (m_listFreeTime.Count > 0 && !isLoading && m_listTask.Count == 0)
            {
                KeyValuePair<string, Action<DownloadTask>> free = m_listFreeTime[0];
                m_listFreeTime.RemoveAt(0);
                DownloadTask task = DownLoadBundle(free.Key, null, FREELOAD_PRIORITY);
                if (free.Value != null)
                    free.Value(task);
            }

            foreach (DownloadTask task in m_listTask.ToArray())
                CheckTask(task);
        }

        // Runs the callbacks that are due; a task leaves the list before its completion callback.
        private void CheckTask(DownloadTask task)
        {
            if (task.m_bBroken)
                return;
            if (!task.m_bBegun)
            {
                task.m_bBegun = true;
                if (task.m_kBeginCallBack != null)
                    task.m_kBeginCallBack(task.m_kUserData);
            }
            bool finished = true;
            for (int i = 0; i < task.m_arrRes.Length; i++)
            {
                Resource res = task.m_arrRes[i];
                if (!res.m_bFinished)
                {
                    finished = false;
                    continue;
                }
                if (task.m_arrReported[i] || task.m_bBroken)
                    continue;
                task.m_arrReported[i] = true;
                if (!res.IsDone && task.m_kFailCallBack != null)
                    task.m_kFailCallBack(res, task.m_kUserData);
                if (task.m_kCallBackPerAsset != null)
                    task.m_kCallBackPerAsset(res, task.m_arrRes.Length, i);
            }
            foreach (Resource dep in task.m_listDepends)
                finished &= dep.m_bFinished;
            if (!finished || task.m_bBroken || !m_listTask.Remove(task))
                return;
            if (task.m_kCallBack != null)
                task.m_kCallBack(task.m_kUserData);
        }

        private void ReadVersionList(string text)
        {
            m_listBundles.Clear();
            m_dicDepends.Clear();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] items = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string name = UnifyPathNoLower(items[0]);
                string[] depends = new string[items.Length - 1];
                for (int i = 1; i < items.Length; i++)
                    depends[i - 1] = UnifyPathNoLower(items[i]);
                if (!m_dicDepends.ContainsKey(name))
                    m_listBundles.Add(name);
                m_dicDepends[name] = depends;
            }
        }

        private string BundleURL(string name)
        {
            string cache = LocalCacheBundlePath + name;
            if (File.Exists(cache) || Directory.Exists(cache))
                return ToURL(cache);
            string local = LocalBundlePath + name;
            if (File.Exists(local) || Directory.Exists(local) || string.IsNullOrEmpty(RemoteBundlePath))
                return ToURL(local);
            return RemoteBundlePath + name;
        }

        private static string ToURL(string path)
        {
            return path.Contains("://") ? path : "file://" + Path.GetFullPath(path);
        }

        // Queues a resource that is neither loaded nor loading; a failed one is tried again.
        private void Enqueue(Resource res, ushort priority)
        {
            if (res.m_bQueued)
            {
                res.m_usPriority = Math.Max(res.m_usPriority, priority);
                return;
            }
            if (res.IsDone || res.m_kWWW != null)
                return;
            res.m_bFinished = false;
            res.m_bQueued = true;
            res.m_usPriority = priority;
            m_listWaiting.Add(res);
        }

        private void AddDepends(DownloadTask task, string name, ushort priority)
        {
            string[] depends;
            if (!m_dicDepends.TryGetValue(name, out depends))
                return;
            foreach (string dep in depends)
            {
                Resource res = GetResource(dep);
                if (task.m_listDepends.Contains(res))
                    continue;
                task.m_listDepends.Add(res);
                Enqueue(res, priority);
                AddDepends(task, dep, priority);
            }
        }

        public Resource GetResource(string name, bool isload = false)
        {
            name = UnifyPathNoLower(name);
            Resource res;
            if (!m_dicResource.TryGetValue(name, out res))
            {
                res = new Resource(name);
                m_dicResource.Add(name, res);
            }
            if (isload)
                Enqueue(res, DEFAULT_PRIORITY);
            return res;
        }

        public bool IsDone(string assetName)
        {
            Resource res;
            return m_dicResource.TryGetValue(UnifyPathNoLower(assetName), out res) && res.IsDone;
        }

        /// <summary>
        /// Drops the resource: its bundle is unloaded and, when forced, its assets destroyed. One still
        /// waiting or loading is only dropped with isNonLoadRelease; the requests on it then end.
        /// </summary>
        public void DestoryResource(string str, bool isForceRelease, bool isNonLoadRelease = false)
        {
            Resource res;
            if (m_dicResource.TryGetValue(UnifyPathNoLower(str), out res))
                Remove(res, isForceRelease, isNonLoadRelease);
        }

        internal void Remove(Resource res, bool isForceRelease, bool isNonLoadRelease)
        {
            bool pending = res.m_bQueued || res.m_kWWW != null;
            if (pending && !isNonLoadRelease)
                return;
            Resource current;
            if (m_dicResource.TryGetValue(res.m_strName, out current) && current == res)
                m_dicResource.Remove(res.m_strName);
            m_listWaiting.Remove(res);
            m_listLoading.Remove(res);
            res.Release(isForceRelease);
        }

        public DownloadTask DownLoadBundle(string bundleName, DownLoadCallBack callBack, ushort priority)
        {
            return DownLoadBundles(new string[] { bundleName }, callBack, null, null, null, null, priority);
        }

        public DownloadTask DownLoadBundle(string bundleName, DownLoadCallBack callBack, object userData, ushort priority)
        {
            return DownLoadBundles(new string[] { bundleName }, callBack, null, userData, null, null, priority);
        }

        public DownloadTask DownLoadBundle(string bundleName, DownLoadCallBack callBack, DownLoadCallBackPerAsset callBackPer, object userData, DownloadBeginCallBack beginCallBack, DownLoadFailCallBack failCallBack, ushort priority)
        {
            return DownLoadBundles(new string[] { bundleName }, callBack, callBackPer, userData, beginCallBack, failCallBack, priority);
        }

        public DownloadTask DownLoadBundles(string[] bundleNames, DownLoadCallBack callBack)
        {
            return DownLoadBundles(bundleNames, callBack, null, null, null, null, DEFAULT_PRIORITY);
        }

        public DownloadTask DownLoadBundles(string[] bundleNames, DownLoadCallBack callBack, ushort priority)
        {
            return DownLoadBundles(bundleNames, callBack, null, null, null, null, priority);
        }

        public DownloadTask DownLoadBundles(string[] bundleNames, DownLoadCallBack callBack, ushort priority, DownLoadCallBackPerAsset callBackPer)
        {
            return DownLoadBundles(bundleNames, callBack, callBackPer, null, null, null, priority);
        }

        public DownloadTask DownLoadBundles(string[] bundleNames, DownLoadCallBack callBack, object userData, ushort priority)
        {
            return DownLoadBundles(bundleNames, callBack, null, userData, null, null, priority);
        }

        public DownloadTask DownLoadBundles(string[] bundleNames, DownLoadCallBack callBack, DownLoadCallBackPerAsset callBackPer, object userData, DownloadBeginCallBack beginCallBack, DownLoadFailCallBack failCallBack, ushort priority)
        {
            DownloadTask task = new DownloadTask();
            task.m_arrRes = new Resource[bundleNames.Length];
            task.m_arrReported = new bool[bundleNames.Length];
            task.m_kCallBack = callBack;
            task.m_kCallBackPerAsset = callBackPer;
            task.m_kUserData = userData;
            task.m_kBeginCallBack = beginCallBack;
            task.m_kFailCallBack = failCallBack;
            for (int i = 0; i < bundleNames.Length; i++)
            {
                Resource res = GetResource(bundleNames[i]);
                task.m_arrRes[i] = res;
                Enqueue(res, priority);
                AddDepends(task, res.m_strName, priority);
            }
            m_listTask.Add(task);
            return task;
        }

        /// <summary>The mean Progress of the bundles the running requests wait for; 1 when none runs.</summary>
        internal float GetTaskProgress()
        {
            float sum = 0f;
            int count = 0;
            foreach (DownloadTask task in m_listTask)
            {
                foreach (Resource res in task.m_arrRes)
                {
                    sum += res.Progress;
                    count++;
                }
                foreach (Resource res in task.m_listDepends)
                {
                    sum += res.Progress;
                    count++;
                }
            }
            return count == 0 ? 1f : sum / count;
        }

        /// <summary>Loads the bundle at the lowest priority once nothing else is loading.</summary>
        public void AddFreeTimeLoad(string assetName, Action<DownloadTask> act)
        {
            RemoveFreeTimeLoad(assetName);
            m_listFreeTime.Add(new KeyValuePair<string, Action<DownloadTask>>(assetName, act));
        }

        public void RemoveFreeTimeLoad(string assetName)
        {
            m_listFreeTime.RemoveAll(kv => kv.Key == assetName);
        }

        /// <summary>Drops the request: its callbacks no longer run, and bundles only it still waits for leave the queue.</summary>
        public void BreakDownload(DownloadTask task)
        {
            if (task == null || !m_listTask.Remove(task))
                return;
            task.m_bBroken = true;
            List<Resource> used = new List<Resource>(task.m_arrRes);
            used.AddRange(task.m_listDepends);
            foreach (Resource res in used)
            {
                if (!res.m_bQueued || m_listTask.Exists(t => t.Uses(res)))
                    continue;
                m_listWaiting.Remove(res);
                res.m_bQueued = false;
            }
        }

        public void LoadResource(Resource res)
        {
            if (!m_dicResource.ContainsKey(res.m_strName))
                m_dicResource.Add(res.m_strName, res);
            Enqueue(res, DEFAULT_PRIORITY);
        }

        /// <summary>The bundles of the version list under dir, in list order, with their dependencies if asked.</summary>
        public List<string> GetResourcesByDir(string dir, bool includeDepends)
        {
            dir = UnifyPathNoLower(dir);
            List<string> result = new List<string>();
            foreach (string name in m_listBundles)
            {
                if (!name.StartsWith(dir, StringComparison.Ordinal))
                    continue;
                if (!result.Contains(name))
                    result.Add(name);
                if (includeDepends)
                {
                    foreach (string dep in m_dicDepends[name])
                    {
                        if (!result.Contains(dep))
                            result.Add(dep);
                    }
                }
            }
            return result;
        }

        /// <summary>How many bundles of the version list depend on this one.</summary>
        public int GetDependedncied(string path)
        {
            path = UnifyPathNoLower(path);
            int count = 0;
            foreach (string[] depends in m_dicDepends.Values)
            {
                if (Array.IndexOf(depends, path) >= 0)
                    count++;
            }
            return count;
        }

        public List<Resource> GetDependencies(string assetName)
        {
            List<Resource> result = new List<Resource>();
            string[] depends;
            if (m_dicDepends.TryGetValue(UnifyPathNoLower(assetName), out depends))
            {
                foreach (string dep in depends)
                    result.Add(GetResource(dep));
            }
            return result;
        }

        public bool HaveDepends(string path)
        {
            string[] depends;
            return m_dicDepends.TryGetValue(UnifyPathNoLower(path), out depends) && depends.Length > 0;
        }

        /// <summary>Stores a bundle's bytes in the cache folder, where later loads find it first.</summary>
        public void WriteResourceToLocal(byte[] bytes, string path)
        {
            string file = LocalCacheBundlePath + UnifyPathNoLower(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
        }

        /// <summary>Forward slashes, no doubled or leading one; the case is kept.</summary>
        public static string UnifyPathNoLower(string path)
        {
            path = path.Replace('\\', '/');
            while (path.Contains("//"))
                path = path.Replace("//", "/");
            return path.TrimStart('/');
        }

        /// <summary>Where an asset written out of a bundle goes (Resource.WriteSDCard): under persistentDataPath.</summary>
        public static string GetExportFilePath(string assetName)
        {
            return Path.Combine(Application.persistentDataPath, UnifyPathNoLower(assetName));
        }

        /// <summary>
        /// A new instance of the loaded bundle's main GameObject, named like it, or null when the bundle
        /// is not loaded. Without useCache the bundle is dropped afterwards (the instance stays).
        /// </summary>
        public static GameObject GetGameObject(string path, bool useCache = true)
        {
            Resource res = Instance.GetResource(path);
            GameObject prefab = res.MainAsset as GameObject;
            if (prefab == null)
            {
                Logger.LogError("资源未加载: " + path);
                return null;
            }
            GameObject go = Object.Instantiate(prefab);
            go.name = prefab.name;
            if (!useCache)
                Instance.DestoryResource(path, false);
            return go;
        }

        /// <summary>Loads a UI bundle (URLConst.GetUI), puts an instance of its object under the parent and hands it on.</summary>
        public void LoadUI(string name, Transform parent, Action<GameObject> loaded)
        {
            string url = URLConst.GetUI(name);
            DownLoadBundle(url, o =>
            {
                GameObject go = GetGameObject(url);
                go.transform.SetParent(parent, false);
                loaded(go);
            }, UI_PRIORITY);
        }
    }
}
