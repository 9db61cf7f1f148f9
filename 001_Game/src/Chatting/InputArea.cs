/*
 * The chat window's input box. While listening, a link written into the box (an item link that
 * ChatPanel.InsertMessage appends, <a href=ARGS>label</a>) shows as its label only, and the link is
 * kept. RealText is the box's text with each kept label that is still there turned back into its
 * link, in order, with the words of the word filter starred (StringFilterUtil): that is what
 * ChatPanel sends. ClearText empties the box and forgets the links.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace Chatting
{
    public class InputArea
    {
        private static readonly Regex s_kLink = new Regex(@"<a href=[^>]*>(.*?)</a>");

        private InputField m_inputField;
        private List<KeyValuePair<string, string>> m_kLinks = new List<KeyValuePair<string, string>>();   // label, link

        public void InitInputArea(InputField inputField, ChatPanel mainPanelRef)
        {
            m_inputField = inputField;
        }

        public void StartListener()
        {
            m_inputField.onValueChange.AddListener(OnValueChange);
        }

        public void RemoveListener()
        {
            m_inputField.onValueChange.RemoveListener(OnValueChange);
        }

        private void OnValueChange(string value)
        {
            if (!s_kLink.IsMatch(value))
                return;
            m_inputField.text = s_kLink.Replace(value, m =>
            {
                m_kLinks.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Value));
                return m.Groups[1].Value;
            });
        }

        public string RealText
        {
            get
            {
                string shown = m_inputField.text;
                StringBuilder real = new StringBuilder();
                int pos = 0;
                foreach (KeyValuePair<string, string> link in m_kLinks)
                {
                    int at = link.Key.Length > 0 ? shown.IndexOf(link.Key, pos) : -1;
                    if (at < 0)
                        continue;
                    real.Append(shown, pos, at - pos).Append(link.Value);
                    pos = at + link.Key.Length;
                }
                return StringFilterUtil.FindFilterMsg(real.Append(shown, pos, shown.Length - pos).ToString());
            }
        }

        public void ClearText()
        {
            m_kLinks.Clear();
            m_inputField.text = "";
        }
    }
}
