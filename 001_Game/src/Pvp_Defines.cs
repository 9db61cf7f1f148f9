/*
 * PvP battle ids (battle_conf battleid, the pvpType of Pvp_Pvp_sign). A battle id is the module id
 * of its window (CompetitivePanel opens battleid as a module), so the cross-server boss battle,
 * whose match opens window 100134, is 100134.
 */
public enum Pvp_Defines
{
    E_KuaFu_Boss = ModuleType.FIVEVSFIVE_ENTRANCE_PANEL,
}
