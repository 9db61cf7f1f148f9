/*
 * The sources of an item's attributes, as RoleModel.GetItemAttrValue and BagModel.GetTypeAttrValue
 * take them (Lua passes the numbers): base, strengthen, gems, enchant, star.
 */
public enum AttrType
{
    BASE_ATTR = 1,
    STREN_ATTR = 2,
    GEM_ATTR = 3,
    ENCHANT_ATTR = 4,
    STAR_ATTR = 5,
}
