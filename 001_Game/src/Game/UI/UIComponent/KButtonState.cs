/*
 * State name constants; they must match the names of the state child objects.
 */
namespace Game.UI.UIComponent {
	public class KButtonState
	{
		public const string NORMAL = "normal";
		public const string OVER = "over";
		public const string DOWN = "down";
		public const string DISABLE = "disable";
	}
}
