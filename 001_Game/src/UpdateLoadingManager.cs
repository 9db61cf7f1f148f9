/*
 * Drives the loading screen every frame. It calls the handle effect with a flag that flips each
 * frame, and refreshes the loading tips once accumulated frame time passes 0.4 seconds.
 */
using UnityEngine;

public class UpdateLoadingManager : SingletonMonoBehaviour<UpdateLoadingManager>{

    public LoadingTipsVo LoadingInfo;

    private float t;
	// Use this for initialization
	void Start () {
		
	}
    float m_UpdateVoTime = 0f;
	// Update is called once per frame
	void Update () {
        t = Time.deltaTime;
        UpdateLoadTipContent(t);
        UpdateHandleEffect(t);
    }

    bool isHandleUpdate = true;
    public void UpdateHandleEffect(float t) {
        DefaultUI.UpdateHandleEffect(isHandleUpdate);
        isHandleUpdate = !isHandleUpdate;
    }

    /// <summary>
    /// 更新加载tips
    /// </summary>
    /// <param name="t"></param>
    private void UpdateLoadTipContent(float t) {
        m_UpdateVoTime += t;
        // At 50 fps (0.02 s frames) this refreshes about every 20 frames.
        if (m_UpdateVoTime > 0.4f) {
            m_UpdateVoTime = 0f;
            SceneLoaderMgr.Instance.SetLoadingVo();
        }
    }
}
