/*
 * Spins TargetTransform about Axis for six seconds after each enable: OnEnable resets the rotation
 * and timer and hooks UpdateRotate into the delegate that Update calls each frame, and OnDisable
 * unhooks it.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour
{
    private delegate void ON_UPDATE(float dt);
    public Transform TargetTransform;
    public Vector3 Axis = Vector3.forward;
    public float Speed;
    ON_UPDATE onUpdate = null;
    float m_fStartTime;

    // Use this for initialization
    void Start()
    {
        m_fStartTime = 0;
    }

    void OnEnable()
    {
        if (TargetTransform != null) TargetTransform.rotation = new Quaternion(0, 0, 0, 1);
        m_fStartTime = 0;
        onUpdate += UpdateRotate;
    }

    void OnDisable()
    {
        onUpdate -= UpdateRotate;
    }

    // Update is called once per frame
    void Update()
    {
        if (onUpdate != null) onUpdate(Time.deltaTime);
    }

    void UpdateRotate(float dt)
    {
        if (TargetTransform != null)
        {
            m_fStartTime += Time.deltaTime;

            // Speed is in degrees per second, so Speed 90 at dt 0.02 turns 1.8 degrees this frame.
            float single = dt * Speed;
            TargetTransform.Rotate(Axis, single);
            if (m_fStartTime >= 6f)
                gameObject.SetActiveExt(false);
        }
    }
}
