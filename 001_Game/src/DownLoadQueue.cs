/*
 * Runs one batch of bundle downloads at a time, passes each finished asset on to the caller, and
 * calls back once the whole batch is done. A non-null label also registers the queue for ticks and
 * shows the main loading screen. Completion is deferred through DelayUpdate; after that, the state
 * is cleared, the loading screen is closed and the caller's callback runs.
 */
using UnityEngine;
using Engine;


public class DownLoadQueue : Singleton<DownLoadQueue>, ITick
{

    private bool _isLoading = false;
    private string label;
    private System.Action callBack;
    private ResourceManager.DownLoadCallBackPerAsset callBackPerAsset;
    private DownloadTask downLoadTask;

    public void DownLoads(string[] urls, System.Action callBack, ResourceManager.DownLoadCallBackPerAsset callBackPerAsset, string label)
    {
        // A call made while a batch is in flight is dropped entirely, so its callbacks never run.
        if (!_isLoading)
        {
            this.label = label;
            this.callBack = callBack;
            this.callBackPerAsset = callBackPerAsset;
            if (label != null)
            {
                downLoadTask = ResourceManager.Instance.DownLoadBundles(urls, DownLoadComplete, DownLoadPerAsset, null, null, null, 100);
                TickManager.Instance.AddTick(this);
                UIMainLoading.Instance.ShowLoading();
            }
            else
            {
                downLoadTask = ResourceManager.Instance.DownLoadBundles(urls, DownLoadComplete, DownLoadPerAsset, null, null, null, 100);
            }
            _isLoading = true;
        }
    }

    private void DownLoadComplete(object userData)
    {
        DelayUpdate.Instance.CallLater(DelayComplete);
    }

    private void DelayComplete(params object[] list)
    {
        // State is cleared before the callback runs, so the callback can start the next batch.
        _isLoading = false;
        downLoadTask = null;
        TickManager.Instance.RemoveTick(this);
        UIMainLoading.Instance.CloseLoading();
        if (callBack != null)
        {
            callBack();
        }
    }

    private void DownLoadPerAsset(Resource res, int listCount, int index)
    {
        if (callBackPerAsset != null)
        {
            callBackPerAsset(res, listCount, index);
        }
    }

    public void OnTick(float dt)
    {
        if (downLoadTask != null)
        {
        }
    }
}
