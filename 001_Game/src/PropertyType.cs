/*
 * Entity attribute ids under the PT_ spelling, pointing at RoleConst.ATTR_*. The shield is the
 * armor: an entity with a maximum armor shows the armor bar on its HUD.
 */
public enum PropertyType
{
    PT_SHIELD = RoleConst.ATTR_ARMOR_MAX,
}
