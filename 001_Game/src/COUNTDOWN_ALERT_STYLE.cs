/// <summary>
/// Countdown alert styles; DEAD, with value zero, is the only one.
/// </summary>
internal enum COUNTDOWN_ALERT_STYLE
{
    DEAD
}
