/*
 * Builds local player entities from the role data model and keeps them in a list until they are
 * reclaimed. CreateLocalMainRole fills a view-info proto from the model and registers the player;
 * PlaySkill fires a skill once a UI effect is attached to the player. Reclaim and ReclaimAll
 * release the players and empty the shared skill-object pools and the main-role pool cache.
 */
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using UnityEngine;
using LuaInterface;

public class EntityMainRoleMgr : Singleton<EntityMainRoleMgr>
{
    List<EntityPlayer> m_kEntityPlayers = new List<EntityPlayer>();

    /// <summary>
    /// -1 means use the role model's gun prefab; any other value overrides the gun shown.
    /// </summary>
    public EntityPlayer CreateLocalMainRole(int curWeaponPrefabId = -1)
    {
        EntityPlayer mainPlayer = EntityManager.Instance.CreateEntity(EntityType.EntityType_Player) as EntityPlayer;
        RoleModel roleModel = DataEntry.roleModel;

        Proto_p_human_obj_view_info humanInfo = new Proto_p_human_obj_view_info();
        humanInfo.career = (sbyte)roleModel.ProtoId;
        humanInfo.roleName = roleModel.Name;
        humanInfo.guildName = roleModel.GuildName;
        humanInfo.curhp = (int)roleModel.GetAttrFinal(RoleAttribute.ROLE_ATTR_HP);

        // The equipped weapon's proto id, taken from the weapon slot and narrowed to short.
        humanInfo.gun1 = (short)roleModel.Equips[(int)RoleEquip.RoleEquip_Weapon].protoId;

        humanInfo.avatar = new Proto_p_human_avatar_info();
        humanInfo.avatar.body = (short)roleModel.BodyPrefabId;
        humanInfo.avatar.head = (short)roleModel.HeadPrefabId;
        humanInfo.avatar.gun = (short)(curWeaponPrefabId == -1 ? roleModel.GunPrefabId : curWeaponPrefabId);

        mainPlayer.UpdateDataModel(humanInfo);
        mainPlayer.Scene = SceneController.Instance.CurrentScene;
        
        // Runs after the scene is assigned.
        mainPlayer.InitSkillTick();

        m_kEntityPlayers.Add(mainPlayer);
        return mainPlayer;
    }

    public int GetWeaponPrefabIdBySkillId(int skillId)
    {
        return DataEntry.weaponModel.GetWeaponConfig(GetWeaponIdBySkillId(skillId)).prefabId;
    }

    public int GetWeaponIdBySkillId(int skillId)
    {
        // Resolves the item in the equipped weapon slot to its object id.
        return DataEntry.itemModel.GetItemVo((int)(DataEntry.roleModel.Equips[(int)RoleEquip.RoleEquip_Weapon].protoId)).objId;
    }

    public EntityPlayer PlaySkill(EntityPlayer kPlayer, GameObject uiRawImageGO, LuaFunction callBack, int skillId, int skillLv, bool isFirst)
    {
        // PlaySkill returns at once. When the effect attaches, the Lua callback runs first, then
        // the skill with camp 0 and no target.
        UIParticleEffectManager.GetInstance().AttachEffectWithInstance(GameTools.GUID, uiRawImageGO, kPlayer.gameObject, 
            delegate(GameObject go, object param) {
                          callBack.Call(param);
                          kPlayer.UseSkill(skillId, skillLv, 0, null);
            }
            , null);

        return kPlayer;
    }

    public GameObject CreateGround()
    {
        GameObject kGround = GameObject.CreatePrimitive(PrimitiveType.Cube);

        kGround.renderer.material = MaterialMgr.Instance.GetMaterialByName("ShowSkillCube");
        kGround.ResetAll();
        kGround.layer = LayerMask.NameToLayer("GroundLayer");

        // A 100 by 100 flat cube placed on GroundLayer.
        kGround.transform.localScale = new UnityEngine.Vector3(100.0f, 1.0f, 100.0f);
        return kGround;
    }

    public void Reclaim(EntityPlayer kPlayer)
    {
        if (kPlayer != null)
        {
            // After this player is released, all AOE, bullet, progress and effect pools are
            // emptied, not only those belonging to this player.
            m_kEntityPlayers.Remove(kPlayer);

            kPlayer.Release();
            Singleton<SkillObjCtrl<Engine.AOE>>.instance.ReclaimAll();
            Singleton<SkillObjCtrl<Engine.Bullet>>.instance.ReclaimAll();
            Singleton<Engine.SkillProgressCtrl>.instance.ReclaimAll();
            Singleton<SkillObjCtrl<Engine.SkillEffect>>.instance.ReclaimAll();
        }

        // Runs even when kPlayer is null.
        EntityManager.Instance.ClearCacheListByType(EntityType.EntityType_MainRolePool);

        kPlayer = null;
    }


    public void ReclaimAll()
    { 
        // Walks backwards because Reclaim removes each player from the list.
        for (int i = m_kEntityPlayers.Count - 1; i >= 0; --i)
        {
            Reclaim(m_kEntityPlayers[i]);
        }
        m_kEntityPlayers.Clear();
    }
}
