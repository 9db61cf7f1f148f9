/*
 * Other spellings of scene and scene object kinds. Scene types are SceneVo.stype, whose numbers
 * SCENE_TYPE (SceneController.cs) holds; scene object types are sceneobj_conf otype (EntityType).
 */

public class SceneType
{
    public const int CITY = SCENE_TYPE.SCENE_CITY;
    public const int CONST_SCENE2_CITY = SCENE_TYPE.SCENE_CITY;
    public const int TYPE_SINGLE_DUNGEON = SCENE_TYPE.SCENE_PVE_STORY;
    public const int SINGLE_PVP = SCENE_TYPE.SCENE_PVP_1V1;
    public const int WORLD_FLASH_PVP = SCENE_TYPE.SCENE_PVE_OFFLINE_PK;     // with SINGLE_PVP, the fights the 1v1 head-up display shows
    public const int TOWERT_SCENE = SCENE_TYPE.SCENE_TOWER_5V5;

    public enum Type
    {
        /// <summary>The city, the one scene that all online roles share.</summary>
        SCENE_TYPE_ONLINE = SCENE_TYPE.SCENE_CITY,
    }
}

public enum eSceneType
{
    TOWER_5V5_BATTLE_TYPE = SCENE_TYPE.SCENE_TOWER_5V5,
}

public enum SceneObjType
{
    /// <summary>The scene's doors (portals), as DoorManager lists them.</summary>
    Hole = EntityType.Door,
}

/// <summary>Tower5v5GuardTowerVo.type; the base tower is Tower5v5TowerType.Base.</summary>
public enum eTower5v5Type
{
    BaseTower = Tower5v5TowerType.Base,
}
