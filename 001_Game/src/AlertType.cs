/*
 * Kinds of platform alert that PluginTool.ShowAlert shows.
 */
public enum AlertType
{
    NO_WIFI = 1,
}
