/*
 * Holds two shared read-only integer values, UI_MAIN and UI_DEFAULT.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PanelDepth {
    /// <summary>
    /// At -20, this is 21 less than UI_DEFAULT.
    /// </summary>
    public static readonly int UI_MAIN = -20;
    public static readonly int UI_DEFAULT = 1;
}
