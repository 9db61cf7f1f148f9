/*
 * The Text that interface prefabs carry for their labels; Lua finds it by the name "TextWrapper"
 * (UtilsForLua.GetComponent). A label loaded from a bundle without its font gets the game's shared
 * font (FontManager's "FZY4JW", kept in Resources) when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWrapper : Text
{
    protected override void Awake()
    {
        base.Awake();
        if (font == null)
            font = FontManager.Instance.GetFont("FZY4JW");
    }
}
