/*
 * Loads a scene's map. SceneController.EnterMap hands it the scene id and the map id (the scene's
 * prefab id, "%03d"); the loader shows the loading screen afresh, fetches the map bundle
 * "map/<mapId>.assetbundle" through ResourceManager, instantiates its main asset as the scene's root
 * GameObject and calls back with it. While it runs, isLoading is set and UpdateLoadingManager cycles
 * the loading tips; hasEnterScene turns true with the first map and stays so until the account is
 * switched. The scene that receives the root owns it (SceneBase destroys it on leaving).
 */
using UnityEngine;
using Engine;

public class SceneLoaderMgr : Singleton<SceneLoaderMgr>
{
    public delegate void ON_LOAD_FINISH(GameObject kSceneGO);

    /// <summary>A map has been loaded since the game (or the account) started.</summary>
    public static bool hasEnterScene = false;

    /// <summary>A map load is running.</summary>
    public static bool isLoading = false;

    /// <summary>The scene whose map was loaded last.</summary>
    public int curSceneId = 0;

    private string m_strLoadingURL = null;
    private int m_iLoadingSceneId = 0;
    private ON_LOAD_FINISH m_fnLoadFinish = null;

    /// <summary>
    /// Starts loading the map of sceneId. mode is 1 for the city and 2 for the other scenes. A load
    /// started while another runs replaces it: only the last one calls back.
    /// </summary>
    public void Load(int sceneId, string mapId, ON_LOAD_FINISH fnFinish, object kArg, int mode)
    {
        string strURL = ResourceManager.mapAssetPath + mapId + ".assetbundle";

        isLoading = true;
        m_strLoadingURL = strURL;
        m_iLoadingSceneId = sceneId;
        m_fnLoadFinish = fnFinish;

        DefaultUI.Reset();
        SetLoadingVo();
        UpdateLoadingManager.Instance.enabled = true;

        ResourceManager.DownLoadCallBack fnLoaded = (object kData) => OnMapLoaded(strURL);
        ResourceManager.Instance.DownLoadBundle(strURL, fnLoaded, ResourceManager.SCENE_ELEMENT_PRIORITY);
    }

    /// <summary>Shows the next loading tip (loadingTips_conf, in turn).</summary>
    public void SetLoadingVo()
    {
        if (DataEntry.loadingModel == null)
            return;

        UpdateLoadingManager.Instance.LoadingInfo = DataEntry.loadingModel.GetLoadTipsVoById(DataEntry.loadingModel.GetLoadIndex());
        UIMainLoading.Instance.SetTip(UpdateLoadingManager.Instance.LoadingInfo.TipContentA);
    }

    private void OnMapLoaded(string strURL)
    {
        if (strURL != m_strLoadingURL)
            return;     // a newer load replaced this one

        ON_LOAD_FINISH fnFinish = m_fnLoadFinish;
        m_fnLoadFinish = null;
        m_strLoadingURL = null;
        isLoading = false;
        UpdateLoadingManager.Instance.enabled = false;

        Resource res = ResourceManager.Instance.GetResource(strURL, false);
        GameObject kRawGO = res.IsDone ? res.MainAsset as GameObject : null;
        if (kRawGO == null)
        {
            Logger.LogError("场景地图加载失败: " + strURL);
            return;
        }

        GameObject kSceneGO = GameObjectExt.Instantiate(kRawGO) as GameObject;
        kSceneGO.name = kRawGO.name;
        res.UnloadAssetBundle();

        curSceneId = m_iLoadingSceneId;
        hasEnterScene = true;

        if (fnFinish != null)
            fnFinish(kSceneGO);
    }
}
