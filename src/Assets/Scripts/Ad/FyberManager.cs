/*
 * Bridges the game to Fyber ads on Android by calling static methods on the current Unity activity
 * through JNI. Show remembers the ad type and the reward reason, and passes this object's name so
 * the plug-in can call OnAdFinished back. OnAdFinished grants the reward through AdNetworksManager
 * only for an incentivized ad watched to the end, then fetches the next ad of the same type. The
 * instance registers in Awake and clears in OnDestroy, so GetSingleton returns null while no such
 * object exists.
 */
using UnityEngine;

/// <summary>
/// Fyber ads on Android, through the Fyber plug-in of the activity; the plug-in answers by OnAdFinished
/// </summary>
public class FyberManager : MonoBehaviour
{
    const string AD_FINISHED = "FINISHED";

    private static FyberManager _instance = null;

    private AD_TYPE mShowingType;
    /// <summary>
    /// None means no rewarded show is pending.
    /// </summary>
    private WAY_OF_WATCH mWayOfWatch = WAY_OF_WATCH.None;

    public static FyberManager GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public bool IsAvailable(AD_TYPE adType, string ads = null)
    {
        // Each call opens and disposes its own JNI handles through using blocks.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.CallStatic<bool>("FyberIsAvailable", (int)adType);
            }
        }
    }

    public void Fetch(AD_TYPE adType, string tag = null)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("FyberFetch", (int)adType);
            }
        }
    }

    public void Show(AD_TYPE adType, WAY_OF_WATCH way)
    {
        mShowingType = adType;
        mWayOfWatch = way;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The GameObject's name is how the reply finds this component, so the name must
                // stay unchanged while an ad is showing.
                jo.CallStatic("FyberShow", (int)adType, gameObject.name);
            }
        }
    }

    // called by the plug-in when the shown ad closes: FINISHED when it was watched to the end
    public void OnAdFinished(string result)
    {
        // Copied and reset before the checks, so a second callback for the same show finds None
        // and grants nothing.
        WAY_OF_WATCH way = mWayOfWatch;
        mWayOfWatch = WAY_OF_WATCH.None;
        if (result == AD_FINISHED && mShowingType == AD_TYPE.Incentivized && way != WAY_OF_WATCH.None)
        {
            AdNetworksManager.GetSingleton().AdFinish(way);
            AdNetworksManager.GetSingleton().RecordWayofWatchAd();
        }
        // Fetches again whatever the result, so the next show of this type has an ad loading.
        Fetch(mShowingType);
    }
}
