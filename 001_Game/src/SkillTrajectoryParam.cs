/// <summary>
/// One flat set of flight and area parameters shared by every trajectory shape: general motion
/// (angle, shake, blast radius, range, speed limits, acceleration), lock-on correction, piercing,
/// cone, rectangle, poison circle timing and free energy body speed. Every field starts at 0, so a
/// field a shape does not use stays 0; for puncture, that default means unlimited piercing rather
/// than none.
/// </summary>
public class SkillTrajectoryParam
{
    #region 通用

    public float fixAngle = 0;					    // 固定角度（角度）

    public float quakeDis = 0;						// 技能飞行抖动幅度（米）

    public float quakeAngle = 0;					// 抖动角度（角度）

    public float bombRadius = 0;						// 爆炸范围：半径（米）

    public float range = 0;						    // 技能飞行距离（米）

    public float speed = 0;						    // 技能飞行速度(米/秒)

    public float maxSpeed = 0;						// 最大速度（米/秒）

    public float accel = 0;  					    // 加速度（米/秒^2）
    #endregion

    #region 锁定

    public float correctDis = 0;					// 修正目标或位置的最大距离(米)（小于这个距离的偏差会全向修正，反之会以角色朝向为基准修正）

    public float turnFactor = 0;					// 飞行角度修正使用的系数（数字越小代表转向能力越小）

    public float turnBase = 0;					    // 飞行角度修正使用的基数（正值代表目标方向的直线距离，负值代表飞行角度差）

    #endregion

    #region 穿透

    public int puncture = 0;						// 穿透：0表示可以无限制穿透，大于0表示最大穿透数（小于0表示不允许穿透）

    #endregion

    #region 圆锥
    public float radius = 0;						// 半径

    public float angle = 0;					        // 角度
    #endregion

    //矩形
    public float length = 0;						// 长度（米）

    public float width = 0;						    // 宽度（米）

    #region 毒圈
    public float delay = 0;						    // 毒圈延时时间

    public float duration = 0;						// 持续时间

    public float hitInterval = 0;					// 毒圈伤害的间隔（秒）

    public int stable = 0;                          // 是否静止（0：不静止，1：静止）
    #endregion
    #region 自由能量体参数
    public float vSpeed = 0;                        // 移动飞行速度(米/秒)
    #endregion
    #region construct

    public SkillTrajectoryParam()
    {

    }
    #endregion
}
