/*
 * Wraps the Heyzap ads SDK behind a scene-bound singleton: Awake stores the instance, OnDestroy
 * clears it, and IsInitialized reports whether one is live. Fetch and Show map AD_TYPE values onto
 * the interstitial, video and incentivized ad classes. Before showing an incentivized ad, Show
 * sets GetReward and copies the watch reason to AdNetworksManager.WayofWatch. IsAvailable reports
 * false for every type.
 */
using UnityEngine;

public class HeyZapManager : MonoBehaviour
{
    const string APP_ID = "YOUR_HEYZAP_PUBLISHER_ID";

    /// <summary>
    /// UnityAds平台
    /// </summary>
    public const string AD_TYPE_UNITY_ADS = "unityads";
    /// <summary>
    /// AppLoving平台
    /// </summary>
    public const string AD_TYPE_APPLOVING = "apploving";
    /// <summary>
    /// Vungle平台
    /// </summary>
    public const string AD_TYPE_VUNGLE = "vungle";
    /// <summary>
    /// heyzap平台
    /// </summary>
    public const string AD_TYPE_HEYZAP = "heyzap";

    /// <summary>
     ///单例   
     /// </summary>
    private static HeyZapManager _instance;

    /// <summary>
     ///获取Mono者单例   
     /// </summary>
    public static HeyZapManager GetSingleton()
    {
        // Returns null before Awake has run or after the object is destroyed, so callers can check
        // IsInitialized first.
        return _instance;
    }

    /// <summary>
     ///是否初始化   
     /// </summary>    
     /// <returns>
     ///是否初始化   
     ///</returns>
    public static bool IsInitialized()
    {
        return _instance != null;
    }

    /// <summary>
     /// 初始化单例
     /// </summary>
    void Awake()
    {
        // A later instance overwrites an earlier one, and destroying any instance clears the
        // field.
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    Heyzap.HZShowOptions ShowOptions;
    Heyzap.HZIncentivizedShowOptions IncentivizedOptions;
    /// <summary>
    /// Set true when an incentivized ad is shown; nothing in this class resets it.
    /// </summary>
    public bool GetReward = false;

    public static string AdType = string.Empty;

    bool HeyZapDebug = true;


    int BeginPosX = 100;
    int BeginPosY = 50;
    int BtnWidth = 150;
    int BtnHeight = 60;
    int RectOffset = 10;

    string DebugStr = string.Empty;
    string DebugStr2 = string.Empty;
    public  void Start()
    {
        Heyzap.HeyzapAds.NetworkCallbackListener networkListener = null;
    }

    /// <summary>
    /// Returns false whatever the type or tag.
    /// </summary>
    public bool IsAvailable(AD_TYPE adType, string ads = null)
    {
        return false;
    }

    /// <summary>
    /// The tag is ignored, and unlisted types do nothing.
    /// </summary>
    public void Fetch(AD_TYPE adType, string tag = null)
    {
        switch (adType)
        {
            case AD_TYPE.Interstitial:
                Heyzap.HZInterstitialAd.Fetch();
                break;
            case AD_TYPE.Video:
                Heyzap.HZVideoAd.Fetch();
                break;
            case AD_TYPE.Incentivized:
                Heyzap.HZIncentivizedAd.Fetch();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Video and interstitial ads show with no extra setup. For incentivized ads, GetReward and the
    /// watch reason are set before the SDK call, so both are in place by the time the ad runs. The
    /// tag is ignored.
    /// </summary>
    public void Show(AD_TYPE adType, WAY_OF_WATCH way, string tag = null)
    {
        Debug.Log("HeyZap::Show:" + adType.ToString());
        switch (adType)
        {
            case AD_TYPE.Video:
                Heyzap.HZShowOptions sOption = new Heyzap.HZShowOptions();
                Heyzap.HZVideoAd.ShowWithOptions(null);
                break;
            case AD_TYPE.Incentivized:
                GetReward = true;
                Heyzap.HZIncentivizedShowOptions option = new Heyzap.HZIncentivizedShowOptions();
                option.IncentivizedInfo = "test app incentivized info!";
                AdNetworksManager.WayofWatch = way;
                Debug.Log("HeyZap:showing");
                Heyzap.HZIncentivizedAd.ShowWithOptions(null);
                break;
            case AD_TYPE.Interstitial:
                Heyzap.HZShowOptions s2Option = new Heyzap.HZShowOptions();
                Heyzap.HZInterstitialAd.ShowWithOptions(null);
                break;
            default:
                break;
        }
    }
}
