/*
 * Loads an interface resource by url and hands it to the callback, either at once when the
 * resource manager already has it or after a bundle download finishes. Only one download runs at a
 * time. A non-empty label also registers for ticks and shows the loading indicator, and completion
 * closes it.
 */
using System;
using Object = UnityEngine.Object;

namespace Engine
{
    public class UIManager : Singleton<UIManager>, ITick
    {
        private Resource _currentRes = null;

        private string _label;

        private bool _isLoading = false;

        private Action<Resource> callBack;

        /// <summary>
        /// An uncached url requested while _isLoading is set is dropped, and its callback never
        /// runs.
        /// </summary>
        public void Load(string url,Action<Resource> callBack, string label = "")
        {
            if (ResourceManager.Instance.IsDone(url))
            {
                if (callBack != null)
                {
                    callBack(ResourceManager.Instance.GetResource(url));
                }
                return;
            }
            if (!_isLoading)
            {
                _label = label;
                _currentRes = null;
                this.callBack = callBack;

                _currentRes = ResourceManager.Instance.GetResource(url);
                _isLoading = true;
                ResourceManager.Instance.DownLoadBundle(url, DownLoadComplete, 500);
                
                if (!string.IsNullOrEmpty(_label))
                {
                    TickManager.Instance.AddTick(this);
                    UIMainLoading.Instance.ShowLoading();
                }
            }
        }

        /// <summary>
        /// Ignores userData and passes the resource fetched when the download began; tick removal
        /// and indicator closing run even when no label was given.
        /// </summary>
        private void DownLoadComplete(object userData)
        {
            _isLoading = false;
            TickManager.Instance.RemoveTick(this);
            UIMainLoading.Instance.CloseLoading();
            if (callBack != null)
            {
                callBack(_currentRes);
            }
            _label = string.Empty;
        }
        public void OnTick(float dt)
        {
            if (_isLoading && null != _currentRes)
            {
               
            }
        }

    }
}
