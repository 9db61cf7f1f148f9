/*
 * Gives a UI element a readable and writable State held as a string.
 */
namespace Game.UI.UIComponent{
    public interface IStateChangeable
    {
        string State { get; set; }
    }
}
