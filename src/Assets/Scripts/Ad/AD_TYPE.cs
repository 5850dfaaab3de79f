/// <summary>
/// Ad kinds, passed as ints to the Fyber plug-in calls.
/// </summary>
public enum AD_TYPE
{
    Incentivized = 0,
    Video = 1,
    Interstitial = 2,
}
