/*
 * Values of the revive requests and of the copy result window. RELIVE_TYPE is the relive byte of
 * C2S_Scene_Player_relive (RoleModel sends 1 to revive in place, 0 to give up); CopyResult is the
 * sign of the result window 10026 (SceneFight opens it with 0 on victory, 1 on failure).
 */

public enum RELIVE_TYPE
{
    RE_ENTER = 0,
    HOLD_ON = 1,
}

/// <summary>objtype of C2S_Scene_Obj_status_change, an entity kind.</summary>
public enum SCENE_OBJECT_TYPE
{
    MAIN_PLAYER = EntityType.MainRole,
}

/// <summary>status of C2S_Scene_Obj_status_change.</summary>
public enum OBJECT_STATE
{
    ACTIVE = 1,
}

public enum CopyResult
{
    LOST = 1,
}
