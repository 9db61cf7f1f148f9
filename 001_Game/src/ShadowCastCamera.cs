/*
 * Keeps a shadow camera over the main role: it sits CamMagnitude back along the light direction,
 * shifts by ForwardMagnitude along the main camera's ground-level facing, and looks along the
 * light.
 */
using UnityEngine;



public class ShadowCastCamera : MonoBehaviour
{
    public Vector3 GlobalLightDir = new Vector3(0, -1, 0);
    public float ForwardMagnitude = 0;
    public float CamMagnitude = 10;
    public RenderTexture Tex;
    public float ShadowFactor = 0.75f;
    Transform trans;
    void Awake()
    {
        trans = this.gameObject.transform;
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (SceneLoaderMgr.hasEnterScene && !SceneLoaderMgr.isLoading)
            if (EntityMainRole.Instance != null && EntityMainRole.Instance.IsLoaded)
            {
                trans.position = EntityMainRole.Instance.transform.position - GlobalLightDir.normalized * CamMagnitude;

                Vector3 forward = Singleton<CameraManager.CameraMgr>.Instance.MainCamera.transform.forward;
                // Only X and Z are kept and not renormalized, so a steeply pitched main camera
                // shifts this camera less.
                Vector3 addPosForward = new Vector3(forward.x, 0, forward.z);
                trans.position += ForwardMagnitude * addPosForward;
                trans.forward = GlobalLightDir.normalized;
            }
	}
}
