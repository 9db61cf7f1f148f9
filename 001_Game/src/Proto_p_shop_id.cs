/*
 * NPC ids the client leads the player to. The guild NPC is 3, the id MainViewComponent.Nav sends
 * with C2C_FIND_NPC for the guild button of a role without a guild.
 */
public enum Proto_p_shop_id
{
    e_npc_guild_id = 3,
}
