/*
 * Sets up storage for a two-member team header: the constructor gives each array, covering the
 * member object, name and level text, head and state images and leader marker, two slots, one per
 * member, while m_kRoot starts null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TeamHead
{
    private GameObject m_kRoot = null;
    private GameObject[] m_kTeamer;
    private Text[] m_kTeamerName;
    private Text[] m_kTeamerLv;
    private Image[] m_kTeamerHead;
    private Image[] m_kTeamerState;
    private GameObject[] m_kTeamerLeader;

    private int m_iRoleId;
    /// <summary>
    /// Every array gets exactly two entries, so 0 and 1 are the only valid indexes, and each
    /// element starts null.
    /// </summary>
    public TeamHead()
    {
        m_kTeamer = new GameObject[2];
        m_kTeamerName = new Text[2];
        m_kTeamerLv = new Text[2];
        m_kTeamerHead = new Image[2];
        m_kTeamerState = new Image[2];
        m_kTeamerLeader = new GameObject[2];
    }
    public void Init(GameObject root)
    {
    }

    private void LookInfo(object param=null)
    {
    }
    private void AddFrd(object param = null)
    {
    }

    private void ChangeCaptain(object param = null)
    {
    }

    private void KickTeam(object param = null)
    {
    }
    private void MenuPanel(GameObject info)
    {
    }

    private void HeadOnClick1()
    {
    }

    private void HeadOnClick2()
    {
    }
    public void ShowHeadInfo(bool active)
    {
    }

    private void SetHeadInfo()
    {
    }

    private void SetAllActive(bool flag)
    {
    }
}
