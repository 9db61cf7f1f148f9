/*
 * battle_conf type of a battle mode: 1 is the single-player one; every other type counts as a team
 * mode in BattleTypeModel.
 */
public enum BattleType
{
    single = 1,
}
