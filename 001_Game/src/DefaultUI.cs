/*
 * The start-up face of the loading screen (UIMainLoading): Init makes it, Reset shows it empty,
 * subTitle says what is being done, SetLoadingPercent shows how far the running downloads are
 * (never going back while it is shown), UpdateHandleEffect blinks its busy handle and
 * CloseLoading hides it.
 */
using Engine;

public class DefaultUI
{
    public static string subTitle
    {
        set { UIMainLoading.Instance.SetSubTitle(value); }
    }

    public static void Init()
    {
        UIMainLoading kLoading = UIMainLoading.Instance;
    }

    public static void Reset()
    {
        UIMainLoading.Instance.LoadingPercent = 0f;
        UIMainLoading.Instance.SetSubTitle(string.Empty);
        UIMainLoading.Instance.ShowLoading();
    }

    public static void SetLoadingPercent()
    {
        if (ResourceManager.Instance == null)
            return;
        float progress = ResourceManager.Instance.GetTaskProgress();
        if (progress > UIMainLoading.Instance.LoadingPercent)
            UIMainLoading.Instance.LoadingPercent = progress;
    }

    public static void UpdateHandleEffect(bool show)
    {
        UIMainLoading.Instance.SetHandle(show);
    }

    public static void CloseLoading()
    {
        UIMainLoading.Instance.CloseLoading();
    }
}
