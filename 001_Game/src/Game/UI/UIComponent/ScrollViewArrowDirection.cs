/*
 * Two scroll view arrow layouts: top to down and left to right.
 */
namespace Game.UI.UIComponent{
	public enum ScrollViewArrowDirection{
        TopToDown,
        LeftToRight
    }
}
