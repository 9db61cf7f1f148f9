/*
 * Builds the team member list on the main screen from DataEntry.teamModel.m_kMyTeamInfo. Init
 * finds TeamInfoZone as a sibling of the given transform, gives it an Image if it has none so it
 * can receive clicks, fills the list once through InitMember and routes a click on the zone to
 * OnTeamList, which asks Lua to open a window. InitMember first hides every row in the grid, then
 * reuses or clones one row per member keyed by role id, or shows an alert instead when the team id
 * is 0.
 */
using GameUI;
using Game.UI;
using Engine;
using Battle;
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
using System.CodeDom;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Teleport.Model;



namespace MainViewComponent
{
    public class TeamInfoView
    {
        private RectTransform m_group;
        private RectTransform m_teamInfoZone;
        private RectTransform m_taskInfoZone;
        private RectTransform m_grid;
        private RectTransform m_alert;
        private RectTransform m_memberInfo;
        private Component m_imageMask;

        public TeamInfoView() { }

        public void Init(RectTransform go)
        {
            // Look-ups go through go's parent, so TeamInfoZone must be a sibling of go, and Alert
            // must sit inside TeamInfoZone.
            m_teamInfoZone = go.GetComponent<RectTransform>().parent.FindChild("TeamInfoZone") as RectTransform;
            m_group = go.GetComponent<RectTransform>().FindChild("Group") as RectTransform;
            m_alert = m_teamInfoZone.GetComponent<RectTransform>().FindChild("Alert") as RectTransform;

            m_imageMask = m_teamInfoZone.gameObject.GetComponent<Image>();
            if (m_imageMask == null)
            {
                // A fully transparent Image gives the zone a raycast target, so the pointer-click
                // listener below can fire while nothing is drawn.
                m_teamInfoZone.gameObject.AddComponent<Image>();
                m_teamInfoZone.gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            }

            InitMember(m_teamInfoZone.GetComponent<RectTransform>().FindChild("MemberList") as RectTransform);

            UGUIEventHandlerBase.AddSingleListener(m_teamInfoZone.gameObject, UGUIExtend.UGUIEventType.EU_POINTERCLICK, OnTeamList);

        }

        void InitMember(RectTransform memberList)
        {
            m_grid = memberList.GetComponent<RectTransform>().FindChild("Grid") as RectTransform;
            m_memberInfo = m_grid.GetComponent<RectTransform>().FindChild("MemberInfo") as RectTransform;
            // Rows are hidden rather than destroyed, so rows of members no longer in the team stay
            // inactive in the grid; the MemberInfo template is a grid child and is hidden too.
            ClearAllChildren(m_grid.gameObject);
            // A team_id of 0 is treated as having no team, which shows the alert instead of rows.
            if (DataEntry.teamModel.m_kMyTeamInfo.team_id != 0)
            {
                m_alert.gameObject.SetActive(false);
                for (int i = 0; i < DataEntry.teamModel.m_kMyTeamInfo.role_list.Count; i++)
                {
                    GameObject item = null;
                    // Rows are named by role id, so an existing row for that id is reused;
                    // otherwise the template is cloned, renamed, parented to the grid and given
                    // scale 1.
                    if (m_grid.GetComponent<RectTransform>().FindChild("" + DataEntry.teamModel.m_kMyTeamInfo.role_list[i].role_id) as RectTransform != null)
                    {
                        item = m_grid.GetComponent<RectTransform>().FindChild("" + DataEntry.teamModel.m_kMyTeamInfo.role_list[i].role_id).gameObject;
                    }
                    else
                    {
                        item = GameObjectExt.Instantiate(m_memberInfo.gameObject) as GameObject;
                        item.name = "" + DataEntry.teamModel.m_kMyTeamInfo.role_list[i].role_id;
                        item.gameObject.SetParentExt(m_grid.gameObject);
                        item.transform.localScale = new Vector3(1, 1, 1);
                    }

                    
                    RectTransform memName = item.GetComponent<RectTransform>().FindChild("Name") as RectTransform;
                    RectTransform memHead = item.GetComponent<RectTransform>().FindChild("Head") as RectTransform;
                    RectTransform memLevel = item.GetComponent<RectTransform>().FindChild("Level") as RectTransform;
                    memName.gameObject.GetComponent<Text>().text = DataEntry.teamModel.m_kMyTeamInfo.role_list[i].role_name;
                    memLevel.gameObject.GetComponent<Text>().text = "" + DataEntry.teamModel.m_kMyTeamInfo.role_list[i].role_lv;
                    SpriteManager.GetInstance().SetImage(memHead.GetComponent<ImageWrapper>(), "head" + DataEntry.teamModel.m_kMyTeamInfo.role_list[i].role_proto);

                    // The captain's row becomes the grid's first child; e.g. with members 1001 and
                    // 1002 and captain 1002, row 1002 moves ahead of 1001.
                    if (item.name == ""+DataEntry.teamModel.m_kMyTeamInfo.captain)
                    {
                        item.transform.SetAsFirstSibling();
                    }

                    // Reactivates a reused row that ClearAllChildren hid, or a clone copied from
                    // the hidden template.
                    item.SetActiveExt(true);

                }
            }
            else
            {
                m_alert.gameObject.SetActive(true);
            }
        }



        private void OnTeamList(GameObject target, BaseEventData evtData = null)
        {
            // Lua receives isFirst as the string "true" and battleId as null, together with a
            // fixed window id.
            Dictionary<string, string> m_params = new Dictionary<string, string>();
            m_params.Add("isFirst", "true");
            m_params.Add("battleId", null);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10048, m_params);
        }


        private void ClearAllChildren(GameObject go)
        {
            // childCount is read once; the loop only deactivates children, so the count stays the
            // same while it runs.
            for (int i = 0, imax = go.transform.childCount; i < imax; ++i)
            {
                Transform t = go.transform.GetChild(i);
                t.gameObject.SetActiveExt(false);
            }
        }
    }
}
