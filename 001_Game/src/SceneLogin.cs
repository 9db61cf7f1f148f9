/*
 * Sets up the character login scene with two groups of player models: existing characters and
 * career models for creation. BuildSceneRes keeps the scene object across loads, finds the
 * role-slot group, adds a rotate component to it, and caches four slot objects.
 * InitGameObjectInScene uses those slots, so BuildSceneRes must run first. It adds a camera
 * component and creates one model for the existing group plus two career models for the create
 * group. Two dispatcher events then switch between "create" and "select" modes and rotate the
 * group to a slot. destory removes the camera component and drops both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaEventParams;
using Engine;

public class SceneLogin : SceneBase
{
    // 登录人物场景

    private GameObject m_kRolePlaneGroup;
    /// <summary>
    /// Slots are found by name in BuildSceneRes. Only slots 0 and 1 receive models in
    /// InitGameObjectInScene.
    /// </summary>
    private GameObject m_kRoleSlot0;
    private GameObject m_kRoleSlot1;
    private GameObject m_kRoleSlot2;
    private GameObject m_kRoleSlot3;

    /// <summary>
    /// The create group is shown in "create" mode and the exist group in "select" mode. SceneSwitch
    /// always sets the two groups to opposite visibility.
    /// </summary>
    private List<EntityBase> m_lRoleCreateGroup;
    private List<EntityBase> m_lRoleExistGroup;

    public override void destory()
    {
        base.destory();
        // Removes the camera component added in InitGameObjectInScene. The null check covers the
        // case where it was never added.
        LoginSceneCamera c = GameTools.mainCamera.gameObject.GetComponent<LoginSceneCamera>();
        if (c != null) GameObjectExt.Destroy(c);
        m_lRoleCreateGroup = null;
        m_lRoleExistGroup = null;
    }

    public virtual void BuildSceneData(SceneVo sceneVo)
    {
        base.BuildSceneData(sceneVo);
    }

    public override void BuildSceneRes(GameObject kSceneGO, SceneVo sceneVo)
    {
        UIMainLoading.Instance.CloseLoading();
        string prefabId = string.Format("{0:D3}", m_sceneVo.prefabid);
        m_kSceneGO = kSceneGO;

        // Unity does not destroy this root object when another scene loads.
        GameObject.DontDestroyOnLoad(m_kSceneGO);

        // 获取人物站点节点          
        m_kRolePlaneGroup = m_kSceneGO.transform.FindChild("Group_RoleSlot").gameObject;
        m_kRolePlaneGroup.transform.SetParentExt(null);
        m_kRolePlaneGroup.transform.SetParentExt(m_kSceneGO.GetComponent<Transform>());
        //旋转
        m_kRolePlaneGroup.AddComponent<Scene000_CharaterRotate>();
        m_kRoleSlot0 = m_kRolePlaneGroup.transform.FindChild("roleslot0").gameObject;
        m_kRoleSlot1 = m_kRolePlaneGroup.transform.FindChild("roleslot1").gameObject;
        m_kRoleSlot2 = m_kRolePlaneGroup.transform.FindChild("roleslot2").gameObject;
        m_kRoleSlot3 = m_kRolePlaneGroup.transform.FindChild("roleslot3").gameObject;

        m_kRolePlaneGroup.SetActiveExt(true);
    }

    protected override void InitGameObjectInScene()
    {
        base.InitGameObjectInScene();

        GameTools.mainCamera.gameObject.AddComponent<LoginSceneCamera>();

        m_lRoleCreateGroup = new List<EntityBase>();
        m_lRoleExistGroup = new List<EntityBase>();
        Proto_p_human_obj_view_info loginPlayerInfo;


        int localCareer = 1;

        loginPlayerInfo = new Proto_p_human_obj_view_info();
        loginPlayerInfo.m_ProtoId = localCareer;  
      
        // All three login models are created with entity ID 0.
        EntityPlayer model = EntityManager.Instance.CreateEntity(EntityType.ENTITY_PLAYER, 0) as EntityPlayer;
        model.UpdateDataModel(loginPlayerInfo);

        // This model is attached through the entity's parent property. The create-mode models
        // instead re-parent their transforms.
        model.parent = m_kRoleSlot0.transform;
        m_lRoleExistGroup.Add(model);

        loginPlayerInfo = new Proto_p_human_obj_view_info();
        loginPlayerInfo.m_ProtoId = (int)Career.Warrior;
        EntityPlayer model5 = EntityManager.Instance.CreateEntity(EntityType.ENTITY_PLAYER, 0) as EntityPlayer;
        model5.UpdateDataModel(loginPlayerInfo);
        model5.transform.SetParentExt(m_kRoleSlot0.transform);
        model5.ActionBegin_Const(2,true);//随机性摆姿势
        model5.ActionBegin_Const(3, true);//随机性摆姿势
        m_lRoleCreateGroup.Add(model5);
        model5.transform.gameObject.SetActiveExt(false);

        loginPlayerInfo = new Proto_p_human_obj_view_info();
        loginPlayerInfo.m_ProtoId = (int)Career.Assassin;
        EntityPlayer model6 = EntityManager.Instance.CreateEntity(EntityType.ENTITY_PLAYER, 0) as EntityPlayer;
        model6.UpdateDataModel(loginPlayerInfo);
        model6.transform.SetParentExt(m_kRoleSlot1.transform);
        model6.ActionBegin_Const(2, true);//随机性摆姿势
        model6.ActionBegin_Const(3, true);//随机性摆姿势
        m_lRoleCreateGroup.Add(model6);
        model6.transform.gameObject.SetActiveExt(false);

        // After init, both create models and the existing model are all active. Hiding one group
        // waits for a later SCENE_EVENT_LOGINSCENE_SWITCH.
        model5.transform.gameObject.SetActiveExt(true);
        model6.transform.gameObject.SetActiveExt(true); 
    }

    protected override void AddListener()
    {
        base.AddListener();
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.SCENE_EVENT_LOGINSCENE_SWITCH, SceneSwitch);
        GameDispatcher.AddEventListener<object>(CSharpGameEvent.SCENE_EVENT_LOGINSCENE_ROTATETOTARGET, RotateToSlot);
    }

    protected override void RemoveListener()
    {
        base.RemoveListener();
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.SCENE_EVENT_LOGINSCENE_SWITCH, SceneSwitch);
        GameDispatcher.RemoveEventListener<object>(CSharpGameEvent.SCENE_EVENT_LOGINSCENE_ROTATETOTARGET, RotateToSlot);
    }


    public void Rotate()
    {
        // Passes a fixed argument of 90 to the rotate component.
        m_kRolePlaneGroup.GetComponent<Scene000_CharaterRotate>().Rotate(90);
    }

    public void SceneSwitch(object param)
    {
        LoginSceneEventParam param2 = param as LoginSceneEventParam;

        int i = 0;
        // "create" shows the create models, hides the existing ones and turns drag rotation off.
        // "select" reverses all three. Any other string changes nothing.
        switch (param2.SwitchType)
        {
            case "create":
                for (i = 0; i < m_lRoleCreateGroup.Count; i++)
                {
                    m_lRoleCreateGroup[i].transform.gameObject.SetActiveExt(true);
                }
                for (i = 0; i < m_lRoleExistGroup.Count; i++)
                {
                    m_lRoleExistGroup[i].transform.gameObject.SetActiveExt(false);
                }
                m_kRolePlaneGroup.GetComponent<Scene000_CharaterRotate>().AcceptDragRotate = false;
                break;
            case "select":
                for (i = 0; i < m_lRoleCreateGroup.Count; i++)
                {
                    m_lRoleCreateGroup[i].transform.gameObject.SetActiveExt(false);
                }
                for (i = 0; i < m_lRoleExistGroup.Count; i++)
                {
                    m_lRoleExistGroup[i].transform.gameObject.SetActiveExt(true);
                }
                m_kRolePlaneGroup.GetComponent<Scene000_CharaterRotate>().AcceptDragRotate = true;
                break;
        }
    }

    public void RotateToSlot(object param)
    {
        LoginSceneEventParam param2 = param as LoginSceneEventParam;
        // TargetSlot goes straight to the rotate component, with no range check against the four
        // slots here.
        m_kRolePlaneGroup.GetComponent<Scene000_CharaterRotate>().RotateTo(param2.TargetSlot);
    }
}
