/*
 * Enumerations for skill event configuration, each member given an explicit integer value so that
 * stored numbers map to fixed members.
 */
namespace Engine
{
	/// <summary>
	/// Members run 0 through 12 with no gaps, so any stored integer in that range converts to
	/// exactly one event kind.
	/// </summary>
	public enum EVT_TYPE
	{
		动作 = 0,
		子弹 = 1,
		AOE = 2,
		伤害 = 3,
        召唤 = 4,
        特效 = 5,
        音效 = 6,
        位移 = 7,
        警示 = 8,
        摄像机 = 9,
        角色效果 = 10,
        全局效果 = 11,
        BUFF = 12,
    }

	/// <summary>
	/// AOE_TYPE starts at 2, and most other enums here start at 1, so their default value 0 names
	/// no member; only EVT_TYPE and SOUND_PLAY_TYPE define 0.
	/// </summary>
	public enum AOE_TYPE {
        圆形 = 2,
        扇形 = 3,
        矩形 = 4,
        射线 = 5,
    }

	public enum BUFF_ADD_TYPE {
        自己 = 1,
        命中 = 2,
        队友 = 3,
    }

	public enum BULLET_TYPE {
        AOE = 1,
        颗粒 = 2,
    }

	public enum HIT_TYPE {
        自己 = 1,
        友方 = 2,
        敌方 = 3,
        除敌人 = 4,
        除自己 = 5,
        全部 = 6,
        无 = 7,
    }

	public enum SUMMON_TYPE {
        怪物 = 1,
        阻挡 = 2,
        炮塔 = 3,
    }

	public  enum BULLET_PATH_TYPE {
        直接命中 = 1,
        简单直线 = 2,
        简单跟踪 = 3,
        简单抛物线 = 4,
    }

     public  enum BULLET_TARGET_TYPE {
        目标 = 1,
        目标位置 = 2,
        射程位置 = 3,
        自己 = 4,
        自己位置 = 5,
    }

	public enum SKILL_POS_TYPE {
        自己中心 = 1,
        自己位置 = 2,
        目标初始位置 = 3,
        命中位置 = 4,
        FirePoint = 5,
        终点位置 = 6,
        目标当前位置 = 7,

    }

    /// <summary>
    /// Names shared with SKILL_POS_TYPE carry different numbers (目标初始位置 is 3 there, 4 here; 目标当前位置
    /// and 终点位置 are 7 and 6 there, 6 and 7 here), so integers cannot be reused between the two.
    /// </summary>
    public enum SKILL_BLINK_DIR_TYPE {
        自己前方 = 1,
        摇杆方向 = 2,
        朝向目标 = 3,
        目标初始位置 = 4,
        自己后方 = 5,
        目标当前位置 = 6,
        终点位置 = 7,

    }

    public enum BLINK_TYPE {
        瞬移 = 1,
        平移 = 2,
    }

    public enum CAMERA_TYPE {
        焦点偏移 = 1,
        距离变化 = 2,
        水平角变化 = 3,
        竖直角变化 = 4,
        FOV变化 = 5,
        简谐振动 = 6,
        振幅衰减的简谐振动 = 7,
        后座力模拟 = 8,
    }

     public enum SOUND_PLAY_TYPE {
        无 = 0,
        循环 = 1,
        互斥 = 2,
    }

    public enum SOUND_TYPE {
        普通 = 1,
        命中 = 2,
    }

}
