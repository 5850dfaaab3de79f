/*
 * Revive popup that lets the player come back by spending gold, by using a revive item from the
 * bag, or by watching a rewarded ad; it can also be closed to end the game. Awake builds the
 * escalating gold price list from config. OnEnable refreshes the gold and high-score labels, sets
 * the ad lock state, and calls Init to show either the item-use button or the gold-buy button. The
 * ad path bumps counters and starts CountDownObj: its begin callback hides MainPanel and its end
 * callback asks BattleManager to revive. Update accumulates time on screen, which is passed to
 * GameOver on close, and rechecks ad availability about once a second.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
/// <summary>
///使用复活道具 
/// </summary>
public class UIRevivePop : UIPanelBase {
    public const string UIName = "UIRevive_popup";

    public enum REVIVE_WAY
    {
        POWER_BUY,//金币购买力量
        POWER_USE,//背包中的力量
        AD,       //看广告复活
    }
    /// <summary>
    /// Assigned in Awake; GetSingleton and IsInitialized only read it.
    /// </summary>
    static UIRevivePop _instance;
    public UIButton btnBack;
    public UIButton powerbuy;
    public UIButton poweruse;
    public UILabel count;
    public UILabel price;
    public UILabel highScore;
    public GameObject newScore;
    public UILabel uigold;

    public GameObject ButtonPanel;
    public GameObject ObjButtonAd;
    public UIButton ButtonClose;
    public UIButton ButtonAd;
    /// <summary>
    /// Seconds the popup has been showing. It is reset in OnEnable, grows in Update, and is handed
    /// to GameOver when the player closes the popup.
    /// </summary>
    public float TimeStay = 0;
    public UISprite SpriteCountDown;
    public UITweener CountDownTweener;
    public GameObject MainPanel;
    public CountDown CountDownObj;
    float TimeDelta = 0f;
	int testCount = 0;
    bool CountDownFlag = false;
    float TimeDelta2 = 0;
    int ItemPrice = 0;
    public UISprite SpriteIconGold;
    /// <summary>
    /// Index into ReviveGoldList. It goes up after each successful gold purchase, so every later
    /// purchase costs the next tier.
    /// </summary>
    public int ReviveCount = 0;
    public List<int> ReviveGoldList;
    public override string GetUIName()
    {
        return UIName;
    }

    public static UIRevivePop GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }
    float DelayDuration = 0.35f;
    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
    }
    void Awake()
    {
        _instance = this;
        //初始化金币复活的价格列表
        ReviveGoldList = new List<int>();
       
        // The config value is a comma-separated price list, so "100,200,400" gives three tiers.
        // Every entry must parse as an int, or int.Parse throws and the list stays incomplete.
        var temp = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.REVIVE_GOLD_NEED).Split(',');
        for (int i = 0; i < temp.Length; i++)
        {
            ReviveGoldList.Add(int.Parse(temp[i]));
        }
    }

    void Start()
    {
        EventDelegate.Add(powerbuy.onClick, OnPowerBuy);
        EventDelegate.Add(poweruse.onClick, OnPowerUse);
        EventDelegate.Add(ButtonClose.onClick, OnClickBack);
        EventDelegate.Add(ButtonAd.onClick,OnClickAd);
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        // Hooks the countdown's start and finish to hiding the panel and reviving the hero.
        CountDownObj.SetCallBackDelegate(CallBackCountDownBegin,CallBackCountDownEnd);
    }
    public void CallBackCountDownBegin()
    {
       
        MainPanel.SetActive(false);
    }
    public void CallBackCountDownEnd()
    {
        BattleManager.GetSingleton().Revive();
    }
    void Update()
    {
        // Uses NGUI's RealTime, so these counters advance independently of Time.timeScale.
        TimeStay += RealTime.deltaTime;
        TimeDelta += RealTime.deltaTime;
        TimeDelta2 += RealTime.deltaTime;
       // Throttles the ad-availability check to roughly once per second. Resetting to zero drops
       // the fractional remainder.
       if (TimeDelta2 > 1)
        {
            TimeDelta2 = 0;
            UpdateAdAvaliable();
        }
        // The countdown has no update of its own here; it only progresses while this popup's
        // Update runs.
        CountDownObj.UpdateCountDown();

    }

    public void PlayCountDown()
    {
        // The stored revive counter is raised before the countdown starts, so it counts started
        // revives, not finished ones.
        ProxyManager.playerDataProxy.ReviveCount++;
        Debug.Log("reviveCount:" + ProxyManager.playerDataProxy.ReviveCount);
        CountDownObj.PlayCountDown();
    }


   

    void OnClickAd()
    {
        
        // A revive is granted only when the ad network reports a rewarded ad as available. The
        // revive flag, the watch counter and the saved data are all set before the countdown ends.
        if (AdNetworksManager.GetSingleton().IsAvailable(AD_TYPE.Incentivized, null))
        {
			BattleManager.GetSingleton().ReviveHero = true;
            PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
            player.WatchAdCount++;
            GetSingleton().PlayCountDown();
           
            Utility.SaveData();
        }
        else
        {
            Utility.ShowPopMessage(TEXT_DEFINES.ID.describe_02);
        }
    }

    public void OnClickBack()
    {
        UIPanelManager.Instance.CloseUI(UIName);
        // Closes the panel first, then reports game over with the time spent on this popup.
        BattleManager.GetSingleton().GameOver(TimeStay, true);
    }
    void Init()
    {
        // Shows the use button and a count label such as "X3" when the bag holds at least one
        // revive item; otherwise it shows the buy button with the current gold price.
        UNetPkg.ItemTemplate item = ProxyManager.itemProxy.GetTemplateById((int)ITEM_TYPE.REVIVE);
        int icount = ProxyManager.bagDataProxy.GetItemCount(item.Id);
        if (icount>0) //有道具
        {
            
            powerbuy.gameObject.SetActive(false);
            poweruse.gameObject.SetActive(true);
            count.gameObject.SetActive(true);
            price.gameObject.SetActive(false);
            SpriteIconGold.gameObject.SetActive(false);
            count.text = "X" + icount;
        }
        else
        {
            powerbuy.gameObject.SetActive(true);
            poweruse.gameObject.SetActive(false);
            count.gameObject.SetActive(false);
            price.gameObject.SetActive(true);
            SpriteIconGold.gameObject.SetActive(true);
            // Cached so OnPowerBuy charges exactly the price that was displayed.
            ItemPrice = GetReviveGoldNeed();
            price.text = ItemPrice.ToString();
        }
    }
    /// <summary>
    /// Clamps to the last tier. With [100,200,400], ReviveCount 1 returns 200 and ReviveCount 5
    /// returns 400. An empty list would index -1 and throw.
    /// </summary>
    public int GetReviveGoldNeed()
    {
        int index = ReviveGoldList.Count;
        if (ReviveCount >= index)
        {
            return ReviveGoldList[index-1];
        }
        else
        {
            return ReviveGoldList[ReviveCount];
        }
      
    }
    void OnPowerBuy()
    {
        // The count, item use and analytics happen only when ProcessCost returns true.
        if (ProxyManager.shopGameDataProxy.ProcessCost(PriceType.Gold, ItemPrice, string.Empty))
        {
            ReviveCount++;
            ProxyManager.bagDataProxy.ProcessItemUse((int)ITEM_TYPE.REVIVE);
            GameAnalyticsManager.GetSingleton().OnRevive(new string[] { "复活方式", "金币购买" });
        }
    }
    void OnPowerUse()
    {
        ProxyManager.bagDataProxy.UseItem((int)ITEM_TYPE.REVIVE);
        GameAnalyticsManager.GetSingleton().OnRevive(new string[] { "复活方式", "背包道具" });
    }
    void OnEnable()
    {
        MainPanel.SetActive(true);
        // Runs on every show, so the labels, ad state and buttons reflect the latest data each
        // time the popup reopens.
        highScore.text = ProxyManager.cottageGameDataProxy.GetCottageRecord().ToString();
        UpdateCost();
        TimeStay = 0;
        //广告状态
        UpdateAdAvaliable();
        Init();
    }
    public UISprite SpriteAdButtonPanel;
    public UISprite SpriteAdFeePlay;

    public void UpdateAdAvaliable()
    {
      
        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
        // Passes the revive watch way; a failed check only tints the ad sprites.
        if (!player.IsAdAvaliable(WAY_OF_WATCH.Revive, false))
        {           
           LockAdPlay();
        }
        else
        {         
            UnLockAdPlay();
        }
    }

    void UpdateCost()
    {
        uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }

    
    public TweenHeight TwHeight;
    public BoxCollider AdButtonCollider;
    public bool AdPlayEnable = true;
    /// <summary>
    /// Darkens both ad sprites and clears AdPlayEnable; UnLockAdPlay restores white and sets it
    /// again.
    /// </summary>
    public void LockAdPlay()
    {      
        SpriteAdButtonPanel.color = Color.black;
        SpriteAdFeePlay.color = Color.black;
        AdPlayEnable = false;
    }

    public void UnLockAdPlay()
    {    
        SpriteAdButtonPanel.color = Color.white;
        SpriteAdFeePlay.color = Color.white;
        AdPlayEnable = true;
    }
	
}
