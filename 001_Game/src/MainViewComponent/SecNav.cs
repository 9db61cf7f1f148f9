/*
 * Wires the secondary navigation bar of the main view. Init finds four buttons under the given
 * root and attaches click handlers, and SetActive shows or hides the whole bar. Task and Arena
 * clicks send a show-window event to Lua carrying a panel module type, while Activity and Rank
 * clicks call the plugin's share methods with fixed text. Init must run before SetActive, because
 * SetActive uses the root that Init stores.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine;

namespace MainViewComponent {
    public class SecNav {
        private GameObject m_kSecNavRoot;
        private RectTransform m_kSecNavRootTrans;
        private RectTransform m_kSecNavGridTrans;

        private Button m_btnTask;
        private Button m_btnActivity;
        private Button m_btnRank;
        private Button m_btnArena;

        public SecNav() {
        }

        public void Init(GameObject secNavRoot){
            m_kSecNavRoot = secNavRoot;
            m_kSecNavRootTrans = secNavRoot.GetComponent<RectTransform>();
            // The path root/SecNavLayout/Grid must exist; if a child is missing, FindChild returns
            // null and the lookups below throw.
            m_kSecNavGridTrans = m_kSecNavRootTrans.FindChild("SecNavLayout").FindChild("Grid") as RectTransform;

            m_btnTask = m_kSecNavGridTrans.FindChild("Task").gameObject.GetComponentInChildren<Button>();
            m_btnTask.onClick.AddListener(OnTaskClick);
            // The Task button carries two listeners, OnTaskClick then OnMarketClick, and Unity
            // invokes them in the order they were added.
            m_btnTask.onClick.AddListener(OnMarketClick);

            m_btnActivity = m_kSecNavGridTrans.FindChild("Activity").gameObject.GetComponentInChildren<Button>();
            m_btnActivity.onClick.AddListener(OnActivityClick);

            m_btnRank = m_kSecNavGridTrans.FindChild("Rank").gameObject.GetComponentInChildren<Button>();
            m_btnRank.onClick.AddListener(OnRankClick);

            m_btnArena = m_kSecNavGridTrans.FindChild("Arena").gameObject.GetComponentInChildren<Button>();
            m_btnArena.onClick.AddListener(OnArenaClick);

            // Activity and Rank keep their handlers, but their parent objects are hidden, so those
            // buttons cannot be clicked until something reactivates them.
            m_btnActivity.gameObject.transform.parent.gameObject.SetActive(false);
            m_btnRank.gameObject.transform.parent.gameObject.SetActive(false);
        }

        public void StartUp() {
        }

        public void Clear() {
        }

        public void SetActive(bool value) {
            // StartUp or Clear runs before the root is toggled, so either one still sees the bar
            // in its previous visibility.
            if (value) {
                this.StartUp();
            } else {
                this.Clear();
            }

            m_kSecNavRoot.SetActive(value);
        }

        private void OnTaskClick() {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ModuleType.TASK_PANEL);
        }
        private void OnMarketClick() {
        }
        private void OnActivityClick() {
            Logger.Log("分享Icon");
            PluginTool.Instance.ShareIcon("子弹","内容");
        }

        private void OnRankClick(){
            Logger.Log("分享图片");
            PluginTool.Instance.ShareImage("子弹", "内容");
        }

        private void OnArenaClick() {
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ModuleType.BATTLE_MODEL_SELECT_PANEL);
        }
    }
}
