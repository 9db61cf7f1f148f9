/// <summary>
/// Integer codes for entity state-machine states. NiubilityController writes RUN (3) and IDLE (1)
/// into the Animator's "BaseEvent" integer parameter. Values are not in declaration order (SHOOT is
/// 5, APPEA 4) and jump from 12 to 50–56, 90, 98 and 99.
/// </summary>
public struct ENTITY_SM_STATUS
{
	public const int NONE = 0;
	public const int IDLE = 1;
	public const int WALK = 2;
	public const int RUN = 3;
	public const int SHOOT = 5;
	public const int APPEA = 4;
	public const int CHANGE_WEAPON_PUTDOWN = 6;
	public const int CHANGE_WEAPON_PUTUP = 7;
	public const int ROLL = 8;
	public const int RUSH = 9;
	public const int SKILL_UP_LAYER = 10;
	public const int SKILL_INTERRUPTABLE = 11;
	public const int SKILL_DISINTERRUPTABLE = 12;
	public const int ROOKIE_APPEA = 98;
	public const int CHANGING_MAG = 90;
	public const int HouYang = 50;
	public const int HIT_RECOVER = 51;
	public const int HIT_BACK = 52;
	public const int HIT_DOWN = 53;
	public const int HIT_FLY = 54;
	public const int DIZZY = 55;
	public const int DIE = 56;
	public const int ZHANSHI_99 = 99;
	
}
