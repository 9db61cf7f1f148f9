/*
 * Each frame, sets this object's position and rotation to the main camera's, read through
 * CameraMgr.CameraTrans.
 */
using UnityEngine;


public class DepthCamera:MonoBehaviour
{
    private Transform m_CamTrans;
    void Awake()
    {
        m_CamTrans = gameObject.transform;
    }

	void Start () 
    {

	}
	
	void Update () 
    {
        m_CamTrans.position = CameraManager.CameraMgr.Instance.CameraTrans.position;
        m_CamTrans.rotation = CameraManager.CameraMgr.Instance.CameraTrans.rotation;
	}
}
