/// <summary>
/// Alert kinds: none, one to three buttons, or a countdown alert.
/// </summary>
internal enum ALERT_STATE
{
    NO_ALERT = 0,
    ONE_BTN_ALERT = 1,
    TWO_BTN_ALERT = 2,
    THREE_BTN_ALERT = 3,
    COUNTDOWN_ALERT = 4
}
