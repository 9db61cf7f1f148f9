/*
 * The chat window's emoticon picker: the "Emoticon" panel under the chat window, hidden until Open
 * (Open on an open picker closes it). Each button in the panel is an emoticon named after its
 * sprite; a click writes the emoticon into the input box as RichText shows it, <quad name=NAME/>,
 * and closes the picker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Chatting
{
    public class EmoticonView
    {
        private GameObject m_kPanel;
        private ChatPanel m_kMainPanelRef;

        public void InitEmoticonView(RectTransform rootTrans, ChatPanel mainPanelRef)
        {
            m_kMainPanelRef = mainPanelRef;
            Transform panel = rootTrans.FindChild("Emoticon");
            if (panel == null)
                return;
            m_kPanel = panel.gameObject;
            foreach (Button button in m_kPanel.GetComponentsInChildren<Button>(true))
            {
                string emoticon = button.gameObject.name;
                button.onClick.AddListener(() => OnEmoticonClick(emoticon));
            }
            m_kPanel.SetActiveExt(false);
        }

        public void Open()
        {
            if (m_kPanel != null)
                m_kPanel.SetActiveExt(!m_kPanel.activeSelf);
        }

        private void OnEmoticonClick(string emoticon)
        {
            m_kMainPanelRef.InsertMessage("<quad name=" + emoticon + "/>");
            m_kPanel.SetActiveExt(false);
        }
    }
}
