/*
 * One DownLoadBundle(s) request as ResourceManager tracks it: the resources asked for, the ones
 * they depend on, and the callbacks to run as each ends and when all have. The caller keeps it
 * only as a handle, to hand to BreakDownload.
 */
using System.Collections.Generic;

namespace Engine
{
    public class DownloadTask
    {
        internal Resource[] m_arrRes;
        internal bool[] m_arrReported;
        internal readonly List<Resource> m_listDepends = new List<Resource>();
        internal ResourceManager.DownLoadCallBack m_kCallBack;
        internal ResourceManager.DownLoadCallBackPerAsset m_kCallBackPerAsset;
        internal ResourceManager.DownloadBeginCallBack m_kBeginCallBack;
        internal ResourceManager.DownLoadFailCallBack m_kFailCallBack;
        internal object m_kUserData;
        internal bool m_bBegun;
        internal bool m_bBroken;

        internal bool Uses(Resource res)
        {
            return System.Array.IndexOf(m_arrRes, res) >= 0 || m_listDepends.Contains(res);
        }
    }
}
