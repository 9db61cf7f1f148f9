/*
 * Text states; ChangeAllStateText writes the same string into every state's Text, so switching
 * states keeps the wording.
 */
using LitJson;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
	public class StateText : StateChangeable<Text>
	{
		public Text CurrentText { get { return GetCurrentStateUIComponent(); } }

		public void ChangeAllStateText(string text)
		{
            for (int i = 0; i < stateList.Length; i++)
            {
                Text textComp = GetStateUIComponent(stateList[i]);
                textComp.text = text;
            }
		}
	}
}
