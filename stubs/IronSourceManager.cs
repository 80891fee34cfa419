// Stand-in for the ad SDK (it cannot be had here): showing and clicking an ad raises the events
// that the game listens to.
using System;

public static class IronSourceManager
{
    public static event Action AdShown;
    public static event Action AdClicked;
    public static event Action RVShown;
    public static event Action RVCompleted;

    public static void ShowInterstitial()
    {
        AdShown?.Invoke();
    }

    public static void ClickInterstitial()
    {
        AdClicked?.Invoke();
    }

    /// <summary>
    /// The stand-in's rewarded video is always watched to the end.
    /// </summary>
    public static void ShowRewardedVideo()
    {
        RVShown?.Invoke();
        RVCompleted?.Invoke();
    }
}
