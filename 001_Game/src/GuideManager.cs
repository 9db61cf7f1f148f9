/*
 * On start, clones the guide button prefab under a given parent and gives the clone the prefab's
 * click event. It then attaches a RookieGuide component to the clone.
 */
using UnityEngine;

public class GuideManager : MonoBehaviour
{
    public GameObject m_kBtnParent;
    public UnityEngine.UI.Button m_kBtnGuide;

    void Start()
    {
        GameObject btnGo = GameObjectExt.Instantiate(m_kBtnGuide.gameObject) as GameObject;
        btnGo.transform.position = btnGo.transform.position;
        // Setting transform.parent keeps the world position rather than the local one.
        btnGo.transform.parent = m_kBtnParent.transform;

        UnityEngine.UI.Button Button =  btnGo.GetComponent<UnityEngine.UI.Button>();
        // Assigns the same event object, not a copy, so listeners added later to either button
        // fire for both.
        Button.onClick = m_kBtnGuide.onClick; 
        Button.gameObject.AddComponent<RookieGuide>();
    }
}
