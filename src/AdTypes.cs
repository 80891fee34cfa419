/// <summary>
/// Ad formats; their names are sent as the ad type of ad events.
/// </summary>
public enum AdTypes
{
    Interstitial,
    RV
}
