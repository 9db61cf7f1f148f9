/*
 * Loads assets together with their dependencies through a shared loader, and tracks how long each
 * dependency must stay in memory. Initialize must run first, because it parses the JSON record
 * that supplies both the dependency lists and the per-asset memory codes. GetObjects counts
 * REFERENCE-mode dependencies, takes them off the pending-delete set, loads the ones not yet
 * loaded, and returns objects in the order requested. Release reverses the count. Dependencies
 * that reach zero wait until DeleteZeroReferrencedAsset frees them, while ONCEONLY dependencies
 * are freed at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using LitJson;

namespace Game.Asset {
  public class ObjectPool {
    public const string ASSET_RECORD_FILE_NAME = "_resources.mk";
    private const string TEMP_POSTFIX = "_temp";
    private const string SLASH = "/";
    private const string DOLLAR = "$";

    public static ObjectPool Instance { get; private set; }

    // The low bit of an asset's record: 0 frees the loaded WWW right away, 1 keeps it.
    public class UNLOAD_STRATEGY {
      public const int DIRECT_UNLOAD = 0;
    }

    public static string ASSET_ROOT_PATH = "";
    private static AssetRecord _assetRecord;
    /// <summary>
    /// Live count for each REFERENCE-mode dependency; an entry is added on first use and removed
    /// when it drops back to zero.
    /// </summary>
    private static Dictionary<string, int> _assetReferenceCountDict;
    /// <summary>
    /// Dependencies whose count reached zero; they stay loaded until DeleteZeroReferrencedAsset
    /// runs or a new request pulls them back out.
    /// </summary>
    private static HashSet<string> _assetToDeletePhysicalPathSet;
    private static AssetLoader _assetLoader;

    static ObjectPool(){
      // The static constructor creates the single instance, and its private constructor fills the
      // static dictionaries, so they exist before Initialize.
      Instance = new ObjectPool();
    }

    private ObjectPool()
    {
      _assetReferenceCountDict = new Dictionary<string, int>();
      _assetToDeletePhysicalPathSet = new HashSet<string>();
    }

    /// <summary>
    /// Must be called before any Get or Release, since it sets the loader and parses the record
    /// those methods read.
    /// </summary>
    public void Initialize(string rootPath, string jsonContent,int deleteAssetInterval = 60) {
      _assetLoader = AssetLoader.Instance;
      SetDeleteAssetInterval(deleteAssetInterval);
      ASSET_ROOT_PATH = rootPath + "Resources/";
      _assetRecord = JsonMapper.ToObject<AssetRecord>(jsonContent);
    }

    public void SetDeleteAssetInterval(int interval) {
      // Only values above 60 replace the loader's interval; the default 60, or 30, leaves it as it
      // was.
      if (interval > 60)
        AssetLoader.DELETE_ASSET_INTERVAL = interval;
    }

    internal List<string> GetDependAssetPhysicalPathList(string path) {
      if (!_assetRecord.assetDependenceDict.ContainsKey(path)) {
        Logger.LogError("Key not found!!  " + path);
      }
      // The path must be a record key; an unknown one is logged, and then the indexer throws
      // KeyNotFoundException.
      return _assetRecord.assetDependenceDict[path];
    }

    public void GetScene(string path, Action<UnityEngine.Object> callback) {
      GetObject(path, callback);
    }

    public void GetAudioClips(string[] paths, Action<AudioClip[]> callback) {
      // The loaded objects are ignored and each clip is fetched again by physical path; an object
      // that is not an AudioClip becomes null.
      GetObjects(paths, (objs) => OnAudiosLoaded(paths, callback));
    }

    void OnAudiosLoaded(string[] paths, Action<AudioClip[]> callback) {
      AudioClip[] audios = new AudioClip[paths.Length];
      for (int i = 0; i < paths.Length; ++i) {
        audios[i] = _assetLoader.GetActiveObject(ConvertPathToPhysicalPath(paths[i])) as AudioClip;
      }
      callback(audios);
    }

    public void GetGameObject(string path, Action<GameObject> callback) {
      GetGameObjects(new string[] { path }, (gos) => callback(gos[0]));
    }

    public void GetGameObjects(string[] paths, Action<GameObject[]> callback) {
      GetObjects(paths, (objs) => OnGameObjectsLoaded(paths, callback));
    }

    void OnGameObjectsLoaded(string[] paths,Action<GameObject[]> callback) {
      GameObject[] gos = new GameObject[paths.Length];
      for (int i = 0; i < paths.Length; ++i) {
        // Each result is a fresh instance, tagged with the requested path rather than the physical
        // one so it can be released later.
        GameObject go = GameObjectExt.Instantiate(_assetLoader.GetActiveObject(ConvertPathToPhysicalPath(paths[i]))) as GameObject;
        AddAssetAutoReleaser(go, paths[i]);
        gos[i] = go;
      }
      callback(gos);
    }

    void AddAssetAutoReleaser(GameObject go, string path) {
      AssetAutoReleaser assetAutoReleaser = go.AddComponent<AssetAutoReleaser>();
      assetAutoReleaser.path = path;
    }

    public void GetObject(string path, Action<UnityEngine.Object> callback) {
      GetObjects(new string[] { path}, (objs) => callback(objs[0]));
    }

    /// <summary>
    /// Dependencies shared between requested paths are listed once per path and are not
    /// de-duplicated before loading; the callback gets objects in the same order as paths.
    /// </summary>
    public void GetObjects(string[] paths, Action<UnityEngine.Object[]> callback) {
      List<string> dependAssetPhysicalPathList = new List<string>();

      for (int i = 0; i < paths.Length; ++i) {
        string path = paths[i];
        dependAssetPhysicalPathList.AddRange(GetDependAssetPhysicalPathList(path));
        IncreaseAssetReference(path);
      }

      // Done before loading, so that a dependency which hit zero earlier is not freed by the next
      // DeleteZeroReferrencedAsset while it is in use again.
      RemoveFromToDeleteAssetPhysicalPathSet(dependAssetPhysicalPathList);

      List<string> assetPhysicalPathListToLoad = GetAssetPhysicalPathListToLoad(dependAssetPhysicalPathList);

      _assetLoader.LoadAssetList(assetPhysicalPathListToLoad, () => OnObjectsLoaded (paths, callback));
    }

    private void OnObjectsLoaded(string[] paths, Action<UnityEngine.Object[]> callback) {
      UnityEngine.Object[] objs = new UnityEngine.Object[paths.Length];
      for (int i = 0; i < paths.Length; ++i) {

        UnityEngine.Object obj = _assetLoader.GetActiveObject(ConvertPathToPhysicalPath(paths[i]));
        // Strips the "_temp" marker from the shared loaded object's name, so "Hero_temp" becomes
        // "Hero".
        if (obj != null && !string.IsNullOrEmpty(obj.name)) {
          obj.name = obj.name.Replace(TEMP_POSTFIX, "");
        }
        
        objs[i] = obj;
      }
      callback(objs);
    }

    private List<string> GetAssetPhysicalPathListToLoad(List<string> dependPhysicalPathList) {
      List<string> pathToLoad = new List<string>();

      for (int i = 0; i < dependPhysicalPathList.Count; ++i) {
        string dependPath = dependPhysicalPathList[i];
        if (!_assetLoader.IsAssetLoaded(dependPath)) {
          pathToLoad.Add(dependPath);
        }
      }
      return pathToLoad;
    }

    internal UnityEngine.Object GetAssemblyObject(string physicalPath) {
      return _assetLoader.GetActiveObject(physicalPath);
    }

    private string ConvertPathToPhysicalPath(string path) {
      // Slashes become dollar signs and ".u" is appended: "UI/Main" becomes "UI$Main.u".
      return path.Replace(SLASH, DOLLAR) + ".u";
    }

    private void IncreaseAssetReference(string physicalPath) {
      List<string> dependPhsicalPathList = GetDependAssetPhysicalPathList(physicalPath);
      for (int i = 0; i < dependPhsicalPathList.Count; ++i) {
        string dependPhysicalPath = dependPhsicalPathList[i];
        // Only REFERENCE-mode dependencies are counted; a record value of 9 gives 9 >> 1 = 4,
        // which matches.
        if (GetMemoryStrategy(dependPhysicalPath) == AssetMemoryMode.REFERENCE) {
          if (!_assetReferenceCountDict.ContainsKey(dependPhysicalPath)) {
            _assetReferenceCountDict.Add(dependPhysicalPath, 0);
          }
          ++_assetReferenceCountDict[dependPhysicalPath];
        }
      }
    }

    private void DecreaseAssetRefence(string path) {
      List<string> dependPhysicalPathList = GetDependAssetPhysicalPathList(path);
      for (int i = 0; i < dependPhysicalPathList.Count; ++i) {
        string dependPhysicalPath = dependPhysicalPathList[i];
        if (GetMemoryStrategy(dependPhysicalPath) == AssetMemoryMode.REFERENCE) {
          // Release must follow a matching Get for the same path; otherwise the key is missing and
          // this decrement throws.
          --_assetReferenceCountDict[dependPhysicalPath];
          if (_assetReferenceCountDict[dependPhysicalPath] == 0) {
            _assetReferenceCountDict.Remove(dependPhysicalPath);
            // A zero count only queues the path; nothing is freed until DeleteZeroReferrencedAsset
            // runs.
            AddToDeleteAssetPhysicalPathSet(dependPhysicalPath);
          }

        } else if (GetMemoryStrategy(dependPhysicalPath) == AssetMemoryMode.ONCEONLY) {
          // ONCEONLY dependencies keep no count and are freed on every release of a path that
          // lists them.
          DeleteAssetImmediate(dependPhysicalPath);
        }
      }
    }

    private int GetMemoryStrategy(string physicalPath) {
      // The strategy sits above the low bit: 5 >> 1 = 2 is ONCEONLY, and 17 >> 1 = 8 is FOREVER,
      // which neither counting nor release touches.
      return _assetRecord.assetMemoryDict[physicalPath] >> 1;
    }

    internal int GetUnloadStrategy(string physicalPath) {
      return _assetRecord.assetMemoryDict[physicalPath] & 1;
    }

    private void AddToDeleteAssetPhysicalPathSet(string path) {
      _assetToDeletePhysicalPathSet.Add(path);
    }

    private void RemoveFromToDeleteAssetPhysicalPathSet(List<string> dependAssetPhysicalPathList) {
      for (int i = 0; i< dependAssetPhysicalPathList.Count; i++){
        string dependAssetPhysicalPath = dependAssetPhysicalPathList[i];
        if (_assetToDeletePhysicalPathSet.Contains(dependAssetPhysicalPath)) {
          _assetToDeletePhysicalPathSet.Remove(dependAssetPhysicalPath);
        }
      }
    }

    private void DeleteAssetImmediate(string physicalPath) {
      _assetLoader.DeleteAssetImmediate(physicalPath);
    }

    public void DeleteZeroReferrencedAsset() {
      foreach (string physicalPath in _assetToDeletePhysicalPathSet) {
        DeleteAssetImmediate(physicalPath);
      }
      _assetToDeletePhysicalPathSet.Clear();
    }

    private void LogReference() {
      var e = _assetReferenceCountDict.GetEnumerator();
      while (e.MoveNext()) {
        var key = e.Current.Key;
        Logger.Log("LogReferenceCount: " + key + "  " +_assetReferenceCountDict[key]);
      }
    }

    public void Release(string path) {
      Logger.Log(string.Format("ReleaseAsset: {0}", path));
      DecreaseAssetRefence(path);
    }

    public void RemovePresistWww(string path) {
      _assetLoader.RemovePresistWww(ConvertPathToPhysicalPath(path));
    }

    // Debug
    public static Dictionary<string, List<string>> GetActiveAssetDict() {
      // Before Initialize an empty dictionary is returned; afterwards the loader's own dictionary
      // is returned, so changes to it affect the loader.
      if(_assetLoader==null){
        return  new Dictionary<string, List<string>>();
      } else {
        return _assetLoader._activeAssetDict;
      }
    }

    public static HashSet<string> GetAssetToDeletePhysicalPathSet() {
      if (_assetLoader == null) {
        return new HashSet<string>();
      } else {
        return _assetToDeletePhysicalPathSet;
      }
    }
  }
}
