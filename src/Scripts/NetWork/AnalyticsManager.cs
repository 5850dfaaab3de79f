/*
 * A Unity component that serves as a scene-wide singleton for analytics calls. Awake stores the
 * instance, caches the current Android activity and switches on the TALKINGDATA and UMENG flags.
 * The bit flags in AnalyticsType decide which branches an event takes, and the forwarding methods
 * at the bottom pass comma-joined strings to static Java methods on the cached activity. User,
 * login, guide and purchase events skip the flags and go to AppsFlyberManager instead.
 * GetSingleton returns null until Awake has run.
 */
using UnityEngine;
using System;
using System.Text;

public class AnalyticsManager : MonoBehaviour {

	public const string CHANNEL_ANDROID="GooglePlay";
	public const string CAHNNEL_IPHONE="IOS";
	public const string APPID="YOUR_TALKINGDATA_APP_ID";
	
	/// <summary>
	/// Each Awake overwrites this, so the most recently woken instance is the one returned.
	/// </summary>
	private static AnalyticsManager _instance;
	private AndroidJavaObject activity;
	[HideInInspector]
	public ANALYTICS_TYPE AnalyticsType;
	public string OrderId;
	
    public static AnalyticsManager GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public void AddAnalyticsType(ANALYTICS_TYPE type)
    {
        this.AnalyticsType |= type;
    }
    public bool IsOpenAnalyticsType(ANALYTICS_TYPE type)
    {
        // True only when every bit of type is set: with TALKINGDATA|UMENG open, asking for UMENG
        // gives true, but asking for UMENG|FLURRY gives false.
        return (this.AnalyticsType & type) == type;
    }
    public void RemoveAnalyticsType(ANALYTICS_TYPE type)
    {
        // Clears just the given bits and leaves the others as they are.
        this.AnalyticsType &= ~type;
    }

	void Awake()
	{
		_instance=this;
		// Cached once, so every forwarding call reuses the same JNI reference.
		activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

		AddAnalyticsType(ANALYTICS_TYPE.TALKINGDATA | ANALYTICS_TYPE.UMENG);
	}


	public void SessionStart()
	{
		if(IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
		{
		}
	}

	public void SessionEnd()
	{
		if(IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
		{
		}
	}
    /// <summary>
    ///  充值
    /// </summary>
    /// <param name="productName">道具名称</param>
    /// <param name="price">价格</param>
    /// <param name="currencyType">货币单位</param>
    /// <param name="virtualCurrencyAmount">虚拟币额度</param>
    /// <param name="paymentType">支付类型</param>
	public void OnChargeRequest(string productName, double price, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
        // Uses the local clock in its default string form, so two requests within the same second
        // get the same value.
        OrderId = System.DateTime.Now.ToString();
        StringBuilder data = new StringBuilder();
        // Sends price,productName,1,0,paymentType: 6.0, "gems" and "card" become
        // "6,gems,1,0,card". currencyType and virtualCurrencyAmount are not part of the string.
        data.Append(price).Append(",").Append(productName).Append(",").Append("1").Append(",").Append("0").Append(",").Append(paymentType);
        Pay(data.ToString());
	}
    /// <summary>
    /// 充值成功
    /// </summary>
	public void OnChargeSuccess()
	{
	}

    /// <summary>
    /// 打点
    /// </summary>
    /// <param name="eventId">事件Id</param>
	public void OnEvent(string eventId)
	{
		if(IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
		{
		}
        if (IsOpenAnalyticsType(ANALYTICS_TYPE.UMENG))
        {
            // The event id is passed on as it is, and only when the UMENG flag is set.
            OnEventSingle(eventId);
        }
        if (IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
        {
        }
        if (IsOpenAnalyticsType(ANALYTICS_TYPE.FLURRY))
        {
        }
    }

	public void OnEvent(string eventId, params object[] args)
	{
		// Arguments are read as key/value pairs: ("a",1,"b",2) builds "a,1|b,2", and with an odd
		// count the last argument is dropped.
		int c = args.Length/2;
		string key = string.Empty;
		string val = string.Empty;
		StringBuilder param=new StringBuilder ();
		for (int i = 0; i < c; i++)
		{
			key = args[i*2].ToString();
			val = args[i*2+1].ToString();
			param.Append(key).Append(",").Append(val).Append("|");
		}
		// Removes the trailing separator; with fewer than two arguments the string stays empty and
		// is still sent.
		if (param.Length > 0)
			param.Remove (param.Length-1, 1);
		if (IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
		{
		}
		if (IsOpenAnalyticsType(ANALYTICS_TYPE.UMENG))
		{
			OnEventMulti(eventId,param.ToString());
		}
		if (IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
		{
		}
		if (IsOpenAnalyticsType(ANALYTICS_TYPE.FLURRY))
		{
		}
	}
    /// <summary>
    /// 任务开始
    /// </summary>
    /// <param name="missionid">任务Id</param>
	[Obsolete("This method is obsoleted; use OnEvent(string eventId, params object[] args) instead!")]
	public void OnMissionBegain(string missionid)
	{
		if(IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
		{
		}
	}
    /// <summary>
    /// 任务完成
    /// </summary>
    /// <param name="missionid">任务Id</param>
	public void OnMissionComplete(string missionid)
	{
		if(IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
		{
		}
	}
    /// <summary>
    /// 任务失败
    /// </summary>
    /// <param name="missionid">任务Id</param>
    /// <param name="result">原因</param>
	public void OnMissionFailed(string missionid, string result)
	{
		if(IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
		{
		}
	}

    /// <summary>
    /// 道具购买次数
    /// </summary>
    /// <param name="item">item_id 购买道具的ID</param>
    /// <param name="itemNumber">购入道具数量</param>
    /// <param name="priceInVirtualCurrency">当前道具总价</param>
	public void OnItemPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
        if (IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
        {
            StringBuilder data = new StringBuilder();
            // Packs item, count and total price: "sword", 2, 100 becomes "sword,2,100".
            data.Append(item).Append(",").Append(itemNumber).Append(",").Append(priceInVirtualCurrency);
            Buy(data.ToString());
		}
	}
    /// <summary>
    /// 道具使用
    /// </summary>
    /// <param name="item">使用道具的ID</param>
    /// <param name="itemNumber">使用道具的数量</param>
	public void OnItemUse(string item, int itemNumber)
	{
        if (IsOpenAnalyticsType(ANALYTICS_TYPE.TALKINGDATA))
        {
            StringBuilder data = new StringBuilder();
            // Same format as a purchase, with the price fixed at 0.
            data.Append(item).Append(",").Append(itemNumber).Append(",0");
            Use(data.ToString());
		}
	}

    //自定义事件埋点：新用户
    public void OnEventCreateUser(string id)
    {
        // The AnalyticsType flags are not checked here, and AppsFlyberManager's singleton must
        // already exist.
        AppsFlyberManager.GetSingleton().OnAppsFlyberCreateUser(id);
    }

    //自定义事件埋点：老用户登录
    public void OnEventLogin()
    {
        AppsFlyberManager.GetSingleton().OnAppsFlyberLogin();
    }

    //自定义事件埋点：完成引导
    public void OnEventCompleteGuide()
    {
        AppsFlyberManager.GetSingleton().OnAppsFlyberCompleteGuide();
    }

    //自定义事件埋点：购买
    public void OnEventPurchase(float revenue)
    {
        Debug.Log("OnEventPurchase");
        AppsFlyberManager.GetSingleton().OnAppsFlyberPurchase(revenue);
    }

	//TalkingData
	public void StartLevel(string name)
	{
		// The level calls are not gated by AnalyticsType and go straight to the activity.
		activity.CallStatic("StartLevel",name);
	}

	public void FinishedLevel(string name)
	{
		activity.CallStatic("FinishedLevel",name);
	}
	
	public void FailedLevel(string name)
	{
		activity.CallStatic("FailedLevel",name);
	}

	public void Buy(string paramsdata)
	{
		activity.CallStatic("Buy",paramsdata);
	}

	public void Use(string paramsdata)
	{
		activity.CallStatic("Use",paramsdata);
	}

	public void Pay(string paramsdata)
	{
		activity.CallStatic("Pay",paramsdata);
	}

	//Umeng
	public void OnEventSingle(string paramsdata)
	{
		activity.CallStatic("OnEventSingle",paramsdata);
	}

	public void OnEventMulti(string eventName,string paramsdata)
	{
		// The event name and the packed key,value|key,value string go to Java as two separate
		// arguments.
		activity.CallStatic("OnEventMulti",eventName,paramsdata);
	}

	void OnDestroy()
	{
		// Calls SessionEnd when the component is destroyed.
		SessionEnd();
	}
}
