/*
 * The game's own loading screen: a canvas kept across scenes with a subtitle, the loaded percent,
 * the loading tip (SceneLoaderMgr's, in a scene change) and a busy handle. ShowLoading and
 * CloseLoading show and hide it; LoadingPercent (0 to 1) drives the percent text. DefaultUI fronts
 * it during start-up and resets it for a scene change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainLoading : SingletonMonoBehaviour<UIMainLoading>
{
    private GameObject m_kPanel;
    private Text m_kTitle;
    private Text m_kPercent;
    private Text m_kTip;
    private GameObject m_kHandle;
    private float m_fPercent;

    void Awake()
    {
        EnsureUI();
    }

    public float LoadingPercent
    {
        get { return m_fPercent; }
        set
        {
            EnsureUI();
            m_fPercent = Mathf.Clamp01(value);
            m_kPercent.text = Mathf.RoundToInt(m_fPercent * 100f) + "%";
        }
    }

    public void ShowLoading()
    {
        EnsureUI();
        m_kPanel.SetActive(true);
    }

    public void CloseLoading()
    {
        EnsureUI();
        m_kPanel.SetActive(false);
    }

    internal void SetSubTitle(string text)
    {
        EnsureUI();
        m_kTitle.text = text;
    }

    internal void SetTip(string text)
    {
        EnsureUI();
        m_kTip.text = text;
    }

    internal void SetHandle(bool show)
    {
        EnsureUI();
        m_kHandle.SetActive(show);
    }

    private void EnsureUI()
    {
        if (m_kPanel != null)
            return;
        if (gameObject.GetComponent<Canvas>() == null)
            gameObject.AddComponent<Canvas>();
        m_kPanel = new GameObject("Panel");
        m_kPanel.transform.SetParent(transform, false);
        m_kTitle = NewChild("txtTitle").AddComponent<Text>();
        m_kPercent = NewChild("txtPercent").AddComponent<Text>();
        m_kTip = NewChild("txtTip").AddComponent<Text>();
        m_kHandle = NewChild("imgHandle");
        m_kHandle.AddComponent<Image>();
        m_kPercent.text = "0%";
    }

    private GameObject NewChild(string name)
    {
        GameObject kGO = new GameObject(name);
        kGO.transform.SetParent(m_kPanel.transform, false);
        return kGO;
    }
}
