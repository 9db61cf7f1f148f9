/*
 * Fills ScrollCard with up to two clones of its Button template, one per battle type, each named
 * after its battleid and placed at the aPos/aScale slot of its index. SetCardState gives each card
 * its sprite and opening-day text from the battle's schedule and records the cards that are open
 * today in openCards. OnCardBtnClick parses a clicked open card's name as a module id and asks Lua
 * to show that module's window when the role level allows it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Lua;
using Engine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// 多人竞技
/// 页面
/// </summary>
public class CompetitivePanel : MonoBehaviour {
    private Transform[] cardBtn = new Transform[5];
    private Image[] cardImage = new Image[5];
    private Transform scrollCard;
    private Vector3 downPos;
    private bool downFlag = false;
    private float deltaDis = 0;
    private float perTime = 200f;
    private int cardSum = 0;
    private Transform twoScene;
    private Vector3[] aPos = new Vector3[] { new Vector3(-250, 140, 0), new Vector3(225, 140, 0) };    //卡片位置
    private Vector3[] aScale = new Vector3[] { new Vector3(1, 1, 0), new Vector3(1, 1, 0) };    //卡片缩放比例
    private float[] aColorAlpha = new float[] { 1f, 1f };       //卡片透明度
    private int[] aCenciR = new int[] { 1, 1 };
    private int[] aCenciL = new int[] { 1, 1 };
    private int[] aCurPos = new int[2];

    private bool funtionIsOpen = false;
    private HashSet<GameObject> openCards = new HashSet<GameObject>();
     Dictionary<int,BattleTypeVo> battleType = new Dictionary<int,BattleTypeVo>();
    void Start () {
       twoScene= transform.FindChild("TwoBattle");
        scrollCard = transform.FindChild("ScrollCard");
        battleType = DataEntry.battleTypeModel.GetBattleTypeDic();
        Transform cardBtnModel= scrollCard.FindChild("Button");
        foreach (KeyValuePair<int, BattleTypeVo> kv in battleType)
        {
           // Caps the row at two cards, matching the two slots in aPos, aScale, aColorAlpha and
           // aCenciR.
           if (cardSum >= 2)
            {
                cardSum = 2;
                break;
            }
            GameObject cardBtnObj1 = GameObjectExt.Instantiate(cardBtnModel.gameObject) as GameObject;
            cardBtn[cardSum] = cardBtnObj1.transform;
            // The name carries the battleid, which SetCardState and OnCardBtnClick later parse
            // back with int.Parse.
            cardBtn[cardSum].name = kv.Value.battleid.ToString();
            cardBtn[cardSum].SetParentExt(scrollCard,false);
            cardBtn[cardSum].localPosition = aPos[cardSum];
            cardBtn[cardSum].localScale = aScale[cardSum];
            cardBtn[cardSum].SetSiblingIndex(aCenciR[cardSum]);
            cardImage[cardSum] = cardBtn[cardSum].GetComponent<Image>();
            Color tmpCo = cardImage[cardSum].color;
            tmpCo.a = aColorAlpha[cardSum];
            cardImage[cardSum].color = tmpCo;
            SetCardState(cardImage[cardSum]);
            cardSum++;
        }
       
        cardBtnModel.gameObject.SetActive(false);
        // The clones were renamed to their battleid, so this lookup still finds the template,
        // which then moves to sibling index cardSum.
        scrollCard.FindChild("Button").SetSiblingIndex(cardSum);

        if (cardSum > 2)
        {
            twoScene.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Finds the card's battle entry by its name, then shows the card as open or gray from its
    /// schedule; funtionIsOpen is reset on each call.
    /// </summary>
    void SetCardState(Image img)
    {
        string nameStr = img.name;
        string openStr = "";
            //设置图片
        int ScheId = 0;
        funtionIsOpen = false;
        if (!string.IsNullOrEmpty(nameStr))
        {
            foreach (KeyValuePair<int, BattleTypeVo> kv in battleType)
            {
                // There is no break, so the last entry with this battleid wins; with no match,
                // schedule 0 is looked up.
                if (kv.Value.battleid == int.Parse(nameStr))
                {
                    openStr = kv.Value.name;
                    ScheId = kv.Value.scheId;
                }
            }
        }

        ScheduleVo schedule=DataEntry.scheduleModel.GetScheduleVo(ScheId);
        Text TimeText = img.transform.FindChild("showTime").GetComponent<Text>();

        // schetype 1 is treated as always open: the time text is hidden and the sprite without the
        // _gray suffix is used.
        if (schedule.schetype == 1)
        {
            TimeText.gameObject.SetActiveExt(false);
            SpriteManager.Instance.SetImage(img, nameStr);
            funtionIsOpen = true;
        }
        else
        {
            TimeText.gameObject.SetActiveExt(true);

            // For times "[1,3,5]" the split gives "", "1", "3", "5", "", so the first day sits at
            // index 1 and the empty entries are skipped.
            string[] weekDe = schedule.times.Split(new char[3] { ',', '[', ']' });
           
            string tmpTime = "";

            for (int j = 0; j < weekDe.Length; j++)
            {
                if (!string.IsNullOrEmpty(weekDe[j]))
                {
                   // Index 1 starts the list without a leading comma, and each later day is
                   // appended after a comma.
                   if (j == 1)
                        tmpTime = UtilsForLua.NumToString(uint.Parse(weekDe[j])); 
                   else 
                        tmpTime = tmpTime + "," + UtilsForLua.NumToString(uint.Parse(weekDe[j])); 
                }
            }
            TimeText.text = "开启时间：星期"+tmpTime;

            string tmpWeek = TimeManager.GetInstance().GetDayName();
            int WeekNumber = UtilsForLua.WeekToInt(tmpWeek);
            
            // Gray by default; the loop swaps back to the plain sprite and marks the card open
            // only if a listed day equals WeekToInt of the current day name.
            SpriteManager.Instance.SetImage(img, nameStr + "_gray");
            for (int j = 0; j < weekDe.Length; j++)
            {
                if (!string.IsNullOrEmpty(weekDe[j]))
                {
                    if (WeekNumber == int.Parse(weekDe[j]))
                    {
                        SpriteManager.Instance.SetImage(img, nameStr);
                        funtionIsOpen = true;
                    }

                }
            }
        }
        if (openStr != null)
        {
            SpriteManager.Instance.SetImage(img.transform.FindChild("icon").GetComponent<Image>(), openStr);
        }
        if (funtionIsOpen) openCards.Add(img.gameObject);
        // Every card gets a click listener, open or not; OnCardBtnClick filters clicks by
        // openCards.
        UGUIEventHandlerBase.AddSingleListener(img.gameObject, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnCardBtnClick);
       
    }
    private void OnCardBtnClick(GameObject target, BaseEventData eventData)
    {

        if (openCards.Contains(target))
        {
            int moduleId = int.Parse(target.name);
            FuncVo tmpFunc = DataEntry.funcModel.GetFuncVoByModule(moduleId);

            if (tmpFunc != null)
            {
                // The window opens only once the role level reaches activeParam; otherwise the
                // configured lockInfo is shown in red.
                if (tmpFunc.activeParam <= DataEntry.roleModel.Lv)
                {
                    // Module 10038 is sent with an extra argument 1; every other module is sent
                    // with its id alone.
                    if(tmpFunc.moduleId == 10038)
                    {
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, tmpFunc.moduleId, 1);
                    }else{
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, tmpFunc.moduleId);
                    }
                }
                else
                {
                    if (tmpFunc != null) QuickTips.ShowRedQuickTips(tmpFunc.lockInfo);
                }
            }
            else
            {
                QuickTips.ShowRedQuickTips("配置表没有对应的ModuleId");

            }
        }
    }
    void Update () {
      
	}
}
