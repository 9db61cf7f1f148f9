/*
 * SystemSetEventParam.sign for the settings window: INIT opens it with the current settings, as
 * MainView and Nav do with sign 1.
 */
public enum SystemSetSign
{
    INIT = 1,
}
