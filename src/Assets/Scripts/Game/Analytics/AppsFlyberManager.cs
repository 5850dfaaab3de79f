/*
 * Sends analytics events to static Java methods on the current Android activity's class. Awake
 * registers the single live instance and OnDestroy clears it, so callers can check IsInitialized
 * before using GetSingleton.
 */
using UnityEngine;

public class AppsFlyberManager : MonoBehaviour {

    private static AppsFlyberManager _instance;
    private AndroidJavaObject activity;

    public static AppsFlyberManager GetSingleton()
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
        // The activity is resolved only once, here. Every event method depends on Awake having run
        // on Android first.
        activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }

    //自定义事件埋点：新用户
    public void OnAppsFlyberCreateUser(string id)
    {
        activity.CallStatic("OnEventCreateUser", id);
    }

    //自定义事件埋点：老用户登录
    public void OnAppsFlyberLogin()
    {
        activity.CallStatic("OnEventLogin");
    }

    //自定义事件埋点：完成引导
    public void OnAppsFlyberCompleteGuide()
    {
        activity.CallStatic("OnEventCompleteGuide");
    }

    //自定义事件埋点：购买
    public void OnAppsFlyberPurchase(float revenue)
    {
        Debug.Log("22");
        activity.CallStatic("OnEventPurchase", revenue);
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
