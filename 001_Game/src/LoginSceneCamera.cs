/*
 * Fixes the login camera on Awake: 45° field of view, turned 180° about Y and placed at a set
 * local offset.
 */
using UnityEngine;

public class LoginSceneCamera : MonoBehaviour
{

    private Camera m_kCamera;
    void Awake()
    {
        Init();
    }
    void Start()
    {

    }

    public Camera camera { get { return m_kCamera; } }


    void Init()
    {
        m_kCamera = this.gameObject.GetComponent<Camera>();
        m_kCamera.fieldOfView = 45;
        m_kCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        m_kCamera.transform.localPosition = new Vector3(0f, 0.7f, 4.75f);
    }
}
