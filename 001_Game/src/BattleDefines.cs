/*
 * Small battle constants: special moves, action ids, interaction kinds, careers and equip slots.
 */

/// <summary>
/// C2S/S2C_Scene_Player_special_move mtype. A flash move puts the role at the given position
/// (EntityPlayer.SyncSpecialMove); the rolls only carry a direction.
/// </summary>
public enum SPECIAL_MOVE_TYPE
{
    FLASH_MOVE = 1,
    LEFT_FLUSH = 2,
    RIGHT_FLUSH = 3,
}

public class AIMap
{
    public enum SpecialMoveType
    {
        /// <summary>The door teleport: a flash move to the door's target position.</summary>
        FlyBoom = SPECIAL_MOVE_TYPE.FLASH_MOVE,
    }
}

/// <summary>ModAction constant event ids.</summary>
public class FSMActionType
{
    public const int Action_Idle = 2;
}

/// <summary>C2S_Scene_Obj_interactive rType.</summary>
public enum ObjInteractiveType
{
    INTERACT_MECHANISM = 1,
}

/// <summary>Role proto ids (Proto_p_human_obj_view_info.m_ProtoId), 1-based.</summary>
public enum Career
{
    Warrior = 1,
    Assassin = 2,
}

/// <summary>Equip slots, the keys of RoleModel.Equips.</summary>
public enum RoleEquip
{
    RoleEquip_Weapon = RoleConst.EQUIP_WEAPON,
}
