/// <summary>
/// Countdown alert styles; AlertManager.ShowAlertWithCountDown fills in and starts the countdown only for DEAD.
/// </summary>
internal enum COUNTDOWN_ALERT_STYLE
{
    DEAD,
    DEATH_DIRECT
}
