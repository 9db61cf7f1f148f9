/*
 * Thin static wrappers over Object.Instantiate and Object.Destroy, the latter skipping null, plus
 * the Resources path of one font.
 */
using UnityEngine;

public static class GameObjectExt
{
    /// <summary>The Resources path of the FZY4JW font.</summary>
    public static string FONT_FZY4JW_PATH = "Font/FZY4JW";

    public static Object Instantiate(Object original)
    {
        return Object.Instantiate(original);
    }

    public static void Destroy(Object obj)
    {
        if (obj != null)
            Object.Destroy(obj);
    }
}
