/*
 * Stand-in for the iOS side's crash log: GameApp hands it every log message. This PC build has no
 * native side and the message is already on the console (and errors in error.log), so Log keeps
 * nothing; it must not log itself, as it runs inside the log callback.
 */
public class PluginIOSTool
{
    private static PluginIOSTool s_kInstance;

    public static PluginIOSTool Instance
    {
        get
        {
            if (s_kInstance == null)
                s_kInstance = new PluginIOSTool();
            return s_kInstance;
        }
    }

    public void Log(string message)
    {
    }
}
