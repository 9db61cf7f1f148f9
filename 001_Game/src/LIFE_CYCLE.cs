/*
 * Application states the platform reports through PluginCBTool.lifeCycleCallBack, as their number.
 */
public enum LIFE_CYCLE
{
    CREATE = 0,
    START = 1,
    RESUME = 2,
    PAUSE = 3,
    STOP = 4,
    DESTROY = 5,
}
