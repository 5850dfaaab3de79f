/*
 * Tracks a store subscription from a saved receipt and shows a live countdown to its expiry. Start
 * and OnApplicationFocus load the receipt from PlayerPrefs and hand it to the native
 * RequestReceiptData call. CallBackCheckReceipt parses a "state,expiry" reply, stores both values
 * in fields and PlayerPrefs, and tells the UIVIPSubscription singleton about the change. While the
 * state is 0, Update checks once a second whether the expiry time has passed. If it has, it
 * re-checks the receipt; otherwise it rebuilds the remaining-time text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using LitJson;

public class SubscriptionManager : MonoBehaviour
{
    /// <summary>
    /// Bound to a native symbol linked into the app itself ("__Internal"), so it can only resolve
    /// in a build that includes that plugin.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "RequestReceiptData")]
    public static extern void RequestReceiptData(string receipt);

    [HideInInspector]
    public int SubscriptionState = -1;

    [HideInInspector]    
    public long SubscriptionExpiredDate = 0;

    [HideInInspector]    
    public long CurrentSystemTime = 0;

    [HideInInspector]
    public string SubscriptionReceipt = null;

    //refresh time;
    private float timeDelta = 0;
	private float ReNewtimeDelta = 0; //多长时间检测app商店最新订阅数据的时间

    private static SubscriptionManager _instance;

	public bool vipTest = false;

    /// <summary>
    /// Reused buffer for the remaining-time text, cleared and refilled on each countdown tick.
    /// </summary>
    public StringBuilder time = new StringBuilder();

    /// <summary>
    /// Holds only the minutes component of the last computed difference, 0 to 59.
    /// </summary>
    private int testMinutes = 0;

	public static SubscriptionManager GetSingleton()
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

    public bool IsHasVIPPermission()
    {
		// Returns the inspector flag only; the subscription state does not feed into it.
		return vipTest;
    }

    public string GetVipDiscountText()
    {
        // The discount is multiplied by ten before it is joined into the text, so a VIPDiscount of
        // 2 gives "-20%".
        return  "-" + ProxyManager.dataConfigDataProxy.VIPDiscount*10 + "%".ToString();
    }
    /// <summary>
    /// Treats the argument as seconds even though its name says milliseconds; the seconds are added
    /// to 1970-01-01 converted to local time.
    /// </summary>
    public DateTime SystemTime2DateTime(long millseconds)
    {
        DateTime time = DateTime.MinValue;
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));  
        // Appending seven zeros multiplies the value by 10^7, which turns seconds into ticks: 60
        // becomes 600000000 ticks, which is one minute.
        long t = long.Parse(millseconds+"0000000");          
        TimeSpan toNow = new System.TimeSpan(t);    
        time = startTime.Add(toNow);

        return time;
    }
    void Update()
    {
		if (SubscriptionState == 0 && SubscriptionExpiredDate != 0)
        {
            timeDelta += Time.deltaTime;
            // The accumulator makes the check below run about once per second instead of every
            // frame.
            if(timeDelta >= 1)
            {
                timeDelta = 0;

                DateTime time = SystemTime2DateTime(SubscriptionExpiredDate);

        
                System.DateTime expriedTime = Convert.ToDateTime(time);
             
                System.DateTime currentTime = DateTime.Now;

                System.TimeSpan expiredSpan = new System.TimeSpan(expriedTime.Ticks);
                System.TimeSpan currentSpan = new System.TimeSpan(currentTime.Ticks);

                // Duration() makes the difference positive, so the text below counts the remaining
                // time and never goes negative.
                System.TimeSpan timeSubAbs = expiredSpan.Subtract(currentSpan).Duration();
				testMinutes = timeSubAbs.Minutes;

              

                // After expiry the countdown text is left as it was, and the receipt is
                // re-validated on every one-second tick until the state changes.
                if(currentTime > expriedTime)
                {
					Debug.Log("expired time!");

                    if(UIVIPSubscription.IsInitialized())
                        UIVIPSubscription.GetSingleton().CheckingAutoRenewal();

                    CheckReceiptValidable();
                    return;
                }

                this.time.Remove(0, this.time.Length);
                // A difference of 1 day, 2 hours, 3 minutes and 4 seconds becomes "1天2时3分4秒".
                this.time.Append(timeSubAbs.Days).Append("天").Append(timeSubAbs.Hours).Append("时").Append(timeSubAbs.Minutes).Append("分").Append(timeSubAbs.Seconds).Append("秒");

                if (UIVIPSubscription.IsInitialized())
                    UIVIPSubscription.GetSingleton().UpdateVIPState();
            }
        }
    }

    void OnApplicationFocus(bool focus)
    {
        //回来游戏重新检测
        if(focus)
        {
            Debug.Log("Subscription:checkReceiptValidable OnApplicationFocus");
            CheckReceiptValidable();
        }
    }



    void Start()
    {
        // CheckReceiptValidable reads PlayerPrefs again itself, so saving the receipt there is
        // what makes it reach validation.
        SubscriptionReceipt = PlayerPrefs.GetString("SubscriptionReceipt", string.Empty);

        CheckReceiptValidable();
    }

    public void RecieveCompleteReceipt(string receipt)
    {
        // Saves and stores the new receipt and refreshes the UI, but does not validate the receipt
        // here.
        Debug.Log("收到完成的订单收据");

        SubscriptionReceipt = receipt;

        PlayerPrefs.SetString("SubscriptionReceipt", SubscriptionReceipt);

        if (UIVIPSubscription.IsInitialized())
            UIVIPSubscription.GetSingleton().CheckingAutoRenewal();

    }

    public void RecieveRestoreReceipt(string receipt)
    {
        Debug.Log("收到恢复的订单收据");

        SubscriptionReceipt = receipt;

        PlayerPrefs.SetString("SubscriptionReceipt", SubscriptionReceipt);

        // Unlike the completed-purchase path, this runs without an IsInitialized check and then
        // validates the receipt right away.
        UIVIPSubscription.GetSingleton().CheckingAutoRenewal();

        CheckReceiptValidable();
    }


    public void CallBackCheckReceipt(string data)
    {
        // An empty reply only refreshes the UI; the stored state and expiry are left unchanged.
        if (data == string.Empty)
        {
            if (UIVIPSubscription.IsInitialized())
                UIVIPSubscription.GetSingleton().CheckingAutoRenewal();
            return;
        }

        Debug.Log("Subscription:CallBackCheckReceipt:" + data);
        
        string[] status = data.Split(',');
        int state = 0;
        long expiredDate = 0;
        // Any reply that does not split into exactly two parts leaves state 0 and expiry 0, and an
        // expiry of 0 keeps Update's countdown off.
        if(status.Length == 2)
        {
			state = int.Parse(status[0]);
			expiredDate = long.Parse(status[1]);
        }


		SubscriptionState = state;
		// For example, "0,5000" gives state 0 and an expiry of 5 seconds.
		SubscriptionExpiredDate = expiredDate/1000;//去除毫秒数

        // Both values are stored as strings; nothing in this class reads them back.
        PlayerPrefs.SetString("SubscriptionState", SubscriptionState.ToString());
        PlayerPrefs.SetString("SubscriptionExpiredDate", SubscriptionExpiredDate.ToString());

        //订阅已过期
        if (state == 21006) 
        {
            SubscriptionReceipt = string.Empty;

            PlayerPrefs.SetString("SubscriptionReceipt", string.Empty);

            if (UIVIPSubscription.IsInitialized())
                UIVIPSubscription.GetSingleton().VIPExpired();


        }

        // Uses the state just stored, so a 21006 reply sends VIPExpired but not UpdateVIPState.
        if(SubscriptionState == 0 && UIVIPSubscription.IsInitialized())
            UIVIPSubscription.GetSingleton().UpdateVIPState();
    }

    public void CheckReceiptValidable()
    {
        // With no network the stored receipt and state are left as they were, and no request is
        // sent.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Subscription:Network NotReachable");
            return;
        }

        SubscriptionReceipt = PlayerPrefs.GetString("SubscriptionReceipt", string.Empty);

        if (SubscriptionReceipt == string.Empty)
        {
            // Resets to the same value the field starts with, which marks that no receipt is
            // stored.
            SubscriptionState = -1;
            Debug.Log("Subscription:receipt is null");
            return;
        }
        //check receipt is valid
        RequestReceiptData(SubscriptionReceipt);

    }
}
