/*
 * Puts a non-interface object shown among the interface (a particle effect under the UI effect
 * layer) at a place in the interface's drawing order: when it starts or is enabled, its renderers
 * get sorting order `order`. An interface object (isUI) is ordered by its canvas, and is left as it is.
 */
using UnityEngine;

public class UGUIDepth : MonoBehaviour
{
    public bool isUI = true;
    public int order = 0;

    void Start()
    {
        Apply();
    }

    void OnEnable()
    {
        Apply();
    }

    private void Apply()
    {
        if (isUI)
            return;
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
            renderer.sortingOrder = order;
    }
}
