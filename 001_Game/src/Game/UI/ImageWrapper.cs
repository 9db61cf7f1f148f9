/*
 * The Image that interface prefabs and pooled HUD numbers carry; Lua finds it by the name
 * "ImageWrapper" (UtilsForLua.GetComponent) and SpriteManager.SetImage fills it like any Image.
 */
using UnityEngine.UI;

namespace Game.UI
{
    public class ImageWrapper : Image
    {
    }
}
