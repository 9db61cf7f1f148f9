/*
 * A component that hands its object's frame messages to whoever subscribes: onUpdate,
 * onLateUpdate, onFixedUpdate and onGUI, each with the frame's delta time.
 */
using UnityEngine;

public class Updater : MonoBehaviour
{
    public delegate void ON_UPDATE(float dt);

    public ON_UPDATE onUpdate;
    public ON_UPDATE onLateUpdate;
    public ON_UPDATE onFixedUpdate;
    public ON_UPDATE onGUI;

    void Update()
    {
        if (onUpdate != null)
            onUpdate(Time.deltaTime);
    }

    void LateUpdate()
    {
        if (onLateUpdate != null)
            onLateUpdate(Time.deltaTime);
    }

    void FixedUpdate()
    {
        if (onFixedUpdate != null)
            onFixedUpdate(Time.fixedDeltaTime);
    }

    void OnGUI()
    {
        if (onGUI != null)
            onGUI(Time.deltaTime);
    }
}
