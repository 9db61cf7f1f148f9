/*
 * A bar's fill, exposed both as an integer Percent and a float Value.
 */
namespace Game.UI.UIComponent{
    public interface IPercentBar {
        int Percent { get; set; }
        float Value { get; set; }
    }
}
