/*
 * Drives the boss health display as a stack of five slider bars that split the boss's total HP
 * into hpCount equal segments. SetBossHp turns current HP into a 1-based segment index and maps it
 * to one of the five bars through m_dicSprite, which cycles the keys 5,4,3,2,1. It then restacks
 * the bars so the current one draws on top with the rest full beneath it, and sets that bar to the
 * fraction left in the segment. When the segment changes, the previous bar is refilled and the
 * method calls itself once so that the same-segment path redraws. Init fills the bar dictionaries
 * the setters index, so it has to run first, and armor arrives through a dispatcher event
 * registered in AddListeners.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Engine;

public class BattleBossUI : BattleBaseUI
{
    /// <summary>
    /// BOSS血量条
    /// </summary>
    private GameObject m_HpBarObj;

    private Slider m_HpSliderCP;

    private Text   m_HpSliderText;

    private GameObject m_HpYBarObj;
    private Slider     m_HpYSliderCP;

    private GameObject m_HpPBarObj;

    private Slider     m_HpPSliderCP;

    private GameObject m_HpBBarObj;

    private Slider     m_HpBSliderCP;

    private GameObject m_HpGBarObj;

    private Slider     m_HpGSliderCP;


    /// <summary>
    /// BOSS护盾条
    /// </summary>
    private GameObject m_ArmorBarObj;

    private Slider     m_ArmorSliderCP;

    private Text       m_ArmorSliderText;

    /// <summary>
    /// BOSS名称
    /// </summary>
    private GameObject m_BossNameObj;

    private Text       m_BossNameText;

    private GameObject m_BossHpCountObj;
    private Text       m_BossHpCountText;

    private Image          m_BossIconCP;

    private Text           m_BossHpText;

    /// <summary>
    /// Bar sliders keyed 1 to 5, each key matching the digit in its child name BossHp1..BossHp5;
    /// SetBossHp and SortHpSprite look bars up here by the key m_dicSprite returns.
    /// </summary>
    private Dictionary<int, Slider> m_BossBarList;
    /// <summary>
    /// Same keys as m_BossBarList but holding the bar GameObjects, used to show and hide whole
    /// bars.
    /// </summary>
    private Dictionary<int, GameObject> m_BossBarObjList;

    /// <summary>
    /// Segment index (1..hpCount) to bar key, rebuilt by SetMaxHpCount on every SetBossHp call.
    /// </summary>
    private Dictionary<int, int> m_dicSprite;


    private int m_BossHPCount;
    private int m_BossMaxHPCount;
    private int m_BossOldIndex;
    private int m_BossSliderIndex;
    private int m_BossMaxHP;

    /// <summary>
    /// Number of segments the total HP is split into; with m_BossMaxHP it fixes the HP width of one
    /// segment.
    /// </summary>
    private int m_HpCount;
    /// <summary>
    /// Segment index from the previous SetBossHp call; -1 means no call yet, and the first call
    /// adopts the current index so it takes the same-segment path.
    /// </summary>
    private int m_oldHpIndex;

    public override void Show(GameObject parentGameObj, string UIName)
    {
		base.Show(parentGameObj, UIName);
        // Init runs after base.Show and looks up all its children under m_gameObj.
        Init();
        base.SetActive (true);
    }

    public void Init()
    {
        m_BossBarList = new Dictionary<int, Slider>(5);
        m_dicSprite = new Dictionary<int, int>();
        m_BossBarObjList = new Dictionary<int, GameObject>();
        m_dicSprite.Clear();
        m_BossBarObjList.Clear();

        m_BossMaxHP = 1000;
        m_HpCount = 8;
        m_oldHpIndex = -1;

        // Each block binds one BossHp child to the same key in both bar dictionaries; the loops
        // and SortHpSprite index keys 1 to 5 directly, so FindChild has to find every one of them.
        m_HpBarObj = m_gameObj.transform.FindChild("BossHp5").gameObject;
        m_HpSliderCP = m_HpBarObj.GetComponent<Slider>();
        m_BossBarList[5] = m_HpSliderCP;
        m_BossBarObjList[5] = m_HpBarObj;

        m_HpYBarObj = m_gameObj.transform.FindChild("BossHp4").gameObject;
        m_HpYSliderCP = m_HpYBarObj.GetComponent<Slider>();
        m_BossBarList[4] = m_HpYSliderCP;
        m_BossBarObjList[4] = m_HpYBarObj;

        m_HpPBarObj = m_gameObj.transform.FindChild("BossHp3").gameObject;
        m_HpPSliderCP = m_HpPBarObj.GetComponent<Slider>();
        m_BossBarList[3] = m_HpPSliderCP;
        m_BossBarObjList[3] = m_HpPBarObj;

        m_HpBBarObj = m_gameObj.transform.FindChild("BossHp2").gameObject;
        m_HpBSliderCP = m_HpBBarObj.GetComponent<Slider>();
        m_BossBarList[2] = m_HpBSliderCP;
        m_BossBarObjList[2] = m_HpBBarObj;

        m_HpGBarObj = m_gameObj.transform.FindChild("BossHp1").gameObject;
        m_HpGSliderCP = m_HpGBarObj.GetComponent<Slider>();
        m_BossBarList[1] = m_HpGSliderCP;
        m_BossBarObjList[1] = m_HpGBarObj;

        m_ArmorBarObj = m_gameObj.transform.FindChild("BossArmorBar").gameObject;
        m_ArmorSliderCP = m_ArmorBarObj.GetComponent<Slider>();
        m_BossNameObj = m_gameObj.transform.FindChild("BossName").gameObject;
        m_BossNameText = m_BossNameObj.GetComponent<Text>();

        m_BossHpCountObj = m_gameObj.transform.FindChild("HpCountText").gameObject;
        m_BossHpCountText = m_BossHpCountObj.GetComponent<Text>();

        m_BossIconCP = m_gameObj.transform.FindChild("Image_BOSStouxiangkuang/BossIcon").GetComponent<Image>();

        m_BossHpText = m_gameObj.transform.FindChild("Label_txtCurBossHP/normal").GetComponent<Text>();
    }

	public override void AddListeners(){
		base.AddListeners ();

        // The dispatcher passes current and maximum armor to SetBossArmor; RemoveListeners
        // unregisters the same handler.
        GameDispatcher.AddEventListener<float, float>(CSharpGameEvent.C2C_UPDATA_BOSS_ARMOR, SetBossArmor);
    }

    public override void RemoveListeners(){
		base.RemoveListeners ();
        GameDispatcher.RemoveEventListener<float, float>(CSharpGameEvent.C2C_UPDATA_BOSS_ARMOR, SetBossArmor);
    }

	public override void Destroy(){
		base.Destroy ();
	}


    public override void SetActive(bool isActive = true)
    {
		base.SetActive (isActive);
        m_BossOldIndex = -1;
    }

    public void SetBossIcon(string nameStr="400")
    {
        SpriteManager.GetInstance().SetImage(m_BossIconCP, nameStr);
    }

    public override void Update()
    {
        base.Update();

        // The loop condition also checks m_isActive, so the five bars are switched back on only
        // while m_isActive is false; otherwise the body never runs.
        for (int i = 1; i <= 5 && !m_isActive; i++)
        {
            m_BossBarObjList[i].SetActiveExt(true);
        }
    }

    public void SetRoleHp(int hp)
    {
        // Writes straight to the BossHp5 slider, outside the segment logic of SetBossHp; the
        // "hp/max" label is written only when m_HpSliderText is set.
        m_HpSliderCP.value = hp;
        System.Text.StringBuilder hpText = new System.Text.StringBuilder();
        hpText.Append(hp.ToString());
        hpText.Append("/");
        hpText.Append(m_HpSliderCP.maxValue.ToString());
        if (m_HpSliderText != null) m_HpSliderText.text = hpText.ToString();
    }

    public void SetBossArmor(float armor,float maxArmor)
    {
        // maxValue is set before value because a Unity Slider clamps value to its current range,
        // so the reverse order could cut the armor at the old maximum.
        m_ArmorSliderCP.maxValue = maxArmor;
        m_ArmorSliderCP.value = armor;
    }

    public void SetBossName(string name)
    {
        if(m_BossNameText != null) m_BossNameText.text = name;
    }

    public void SetBossHp(int curHp, int maxHp, int hpCount)
    {
        m_BossHpText.text = curHp + "/" + maxHp;
        m_BossMaxHP = maxHp;

        m_HpCount = hpCount;

        // The segment-to-bar map is rebuilt on every call, so a changed hpCount applies at once.
        SetMaxHpCount(hpCount);

        if (curHp <= 0)
        {
            curHp = 0;
        }

        // HP 不在0以下

        int curHpIndex = GetCurHpIndex(curHp);
        // Example: maxHp 1000 and hpCount 8 give 125 HP per segment; curHp 300 gives ceil(2.4) =
        // 3, shown as "X3".
        m_BossHpCountText.text = "X" + curHpIndex.ToString();

        // At zero HP the index is 0, which has no bar, so all five bars are hidden and the
        // stacking below is skipped.
        if (curHp <= 0)
        {
            for (int i = 1; i <= 5; i++)
            {
                m_BossBarObjList[i].SetActiveExt(false);
            }
            return;
        }

        // Segment 1 maps to bar 5, so on the last segment bars 1 to 4 are hidden.
        if (curHpIndex <= 1)
        {
            for (int i = 1; i <= 4; i++)
            {
                m_BossBarObjList[i].SetActiveExt(false);
            }
        }

        // With hpCount 8 the map is 1→5, 2→4, 3→3, 4→2, 5→1, 6→5, 7→4, 8→3, so segment 3 uses bar
        // 3; an index outside 1..hpCount yields -1.
        int curSpriteIndex = GetSpriteColor(curHpIndex);

        if (m_oldHpIndex == -1)
        {
            m_oldHpIndex = curHpIndex;
        }

        if(m_oldHpIndex == curHpIndex)
        {
            SortHpSprite(curSpriteIndex);

            // The ContainsKey check skips the fill update when GetSpriteColor returned -1.
            if (m_BossBarList.ContainsKey(curSpriteIndex))
            {
                // For curHp 300 with 125-HP segments the top bar is set to (300 - 250) / 125 =
                // 0.4.
                m_BossBarList[curSpriteIndex].value = GetSliderValue(curHp);
            }
            m_oldHpIndex = curHpIndex;
        }
        else
        {
            int oldHpIndex = GetSpriteColor(m_oldHpIndex);
           
            if (m_BossBarList.ContainsKey(oldHpIndex))
            {
                // Refills the bar of the previous segment; the recursive call below then restacks
                // all five bars.
                m_BossBarList[oldHpIndex].gameObject.transform.SetSiblingIndex(3);
                m_BossBarList[oldHpIndex].value = 1;
            }
            m_oldHpIndex = curHpIndex;
            if (curHpIndex <= 1)
            {
                for (int i = 1; i <= 4; i++)
                {
                    m_BossBarObjList[i].SetActiveExt(false);
                }
            }
            // Recursion ends after one level: m_oldHpIndex now equals the index recomputed from
            // the same arguments, so the call takes the same-segment branch.
            SetBossHp(curHp, maxHp, hpCount);
        }
    }

    public int GetCurHpIndex(int curHp)
    {
        float width = (float)m_BossMaxHP / (float)m_HpCount;
        // The ceiling puts HP exactly on a boundary in the lower segment: 250 with 125-wide
        // segments gives 2, 251 gives 3.
        int hpIndex = Mathf.CeilToInt(curHp / width);
        return hpIndex;
    }

    public float GetSliderValue(int curHp)
    {
        float width = (float)m_BossMaxHP / (float)m_HpCount;
        int hpIndex = Mathf.CeilToInt(curHp / width);
        // Fraction of the current segment still filled, in (0,1] for positive HP; 250 gives (250 -
        // 125) / 125 = 1, segment 2 full.
        float value = (curHp - ((hpIndex - 1) * width)) / width;
        return value;
    }

    public void SetMaxHpCount(int maxHpCount)
    {
        if (m_dicSprite == null)
            return;

        m_dicSprite.Clear();
        // j counts down from 5 and wraps to 5 after 1, so consecutive segments rotate through all
        // five bars; when maxHpCount is 0 or less the map stays empty.
        for (int i = 1,j = 5; i <= maxHpCount && maxHpCount > 0; i++,j--)
        {
            if (j <= 0)
            {
                j = 5;
            }
            m_dicSprite.Add(i, j);
        }
    }

    public int GetSpriteColor(int curHpIndex)
    {
        if (m_dicSprite.ContainsKey(curHpIndex))
        {
            return m_dicSprite[curHpIndex];
        }

        return -1;
    }

    public void SortHpSprite(int curSpriteIndex)
    {
        // Visits all five keys from curSpriteIndex, wrapping 5 to 1 (e.g. 3,4,5,1,2). Moving each
        // to sibling index 3 in turn pushes the earlier ones up, so they end in reverse order and
        // curSpriteIndex is rendered last, on top, with the next keys beneath it.
        for (int i = curSpriteIndex, j = 0; j < 5; i++, j++)
        {
            if (i > 5)
            {
                i = 1;
            }
            m_BossBarList[i].gameObject.transform.SetSiblingIndex(3);
            // All five are reset to full; SetBossHp then lowers only the top bar.
            m_BossBarList[i].value = 1;
        }
    }


}
