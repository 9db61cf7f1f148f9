// URL格式 : 目录 + 名字
// 目录统一,名字最好与资源名字相同

namespace com.game.effect
{
    public class UIEffectId
	{
		/// <summary>
		/// CreateUIEffect turns these IDs into resource paths such as "Effect/30002".
		/// </summary>
		public const string UI_StressOk = "30002";
		public const string UI_AutoSerachRoad = "30042";
    }
}
