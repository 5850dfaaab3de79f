/*
 * Drives a tabbed shop panel and keeps one static reference to the live instance, set in Awake and
 * cleared in OnDestroy. Start wires the close, backdrop and restore buttons, fills the gold label
 * and subscribes to gold, ad-tag and discount messages. When the open animation begins, the tab in
 * the static OpenTableItemId is selected. SelectTab records the tab id in CurrentTableItemId,
 * shows the matching content object and fetches rewarded ads for tabs 1 and 2. Update then
 * rechecks ad availability for those tabs about twice a second, using the same id to index
 * mToggleItems.
 */
using UnityEngine;
using System.Collections.Generic;
using UNetPkg;


public class UIShop : UIPanelBase
{
    public const string UIName = "UIShop";
    /// <summary>
    /// Null whenever no shop panel is alive, which is what IsInitialized reports.
    /// </summary>
    private static UIShop _instance;
    public UIButton mBack;
    private UIToggle mToggle;
    /// <summary>
    /// Content objects indexed by tab id, so their order must match the mTabId values of the tabs.
    /// </summary>
    public List<GameObject> mShopItems;
    public List<UIShopTabItem> mToggleItems;
    /// <summary>
    /// The visible content object, hidden before another tab's content is shown.
    /// </summary>
    public GameObject mCurrent;
    public UIScrollView scrollView;

    public UIGrid uitoolbar;
    public UIPanel mpanel;
    public UILabel uimoney;
    public UILabel uigold;


    public GameObject BackDark;
    public UISprite SpriteNewAd;
    public UISprite SpriteNewFunctionCoin;
    public UIButton ButtonRestore;

    /// <summary>
    /// Seconds accumulated since the last periodic ad check in Update.
    /// </summary>
    float timeDetal = 0;
    /// <summary>
    /// Callers can set this before opening the shop; it is reset to 1 after each use.
    /// </summary>
    public static int OpenTableItemId = 1;
    /// <summary>
    /// Selects both the ad type and the mToggleItems entry used by UpdateAdAvaliable.
    /// </summary>
    public int CurrentTableItemId;
    public override string GetUIName()
    {
        return UIName;
    }

    public static UIShop GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        base.Awake();
        _instance = this;
    }
    void OnDestroy()
    {
        _instance = null;
        
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserver(RefreshNewAdTag, RSMessageType.GoldOrMoneyChange);
		MessageDispatcher.RemoveObserver(UpdateDiscount, RSMessageType.UpdateDiscount);
    }

    void Start()
    {
        EventDelegate.Add(mBack.onClick, OnClickClose);
   
        UIEventListener.Get(BackDark).onClick += OnClickBack;
        EventDelegate.Add(ButtonRestore.onClick, OnRestore);

        // Deferred by 0.03 seconds so the grid reposition and panel refresh run after the first
        // layout pass.
        Invoke("Refresh", 0.03f);
        // Filled once here; later gold changes arrive through the GoldOrMoneyChange message.
        UpdateCost();
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.AddObserver(RefreshNewAdTag, RSMessageType.RefreshNewAdTag);
		MessageDispatcher.AddObserver(UpdateDiscount,RSMessageType.UpdateDiscount);
        SpriteNewAd.gameObject.SetActive(false);
        ShowTipNewFunctionCoin();

        
    }

    public void UpdateDiscount()
    {
        // Only the items of tab index 1 are refreshed when a discount update arrives.
        for (int i = 0; i < mToggleItems[1].ShopItemList.Count; i++)
        {
            UIShopItem item = mToggleItems[1].ShopItemList[i];
            item.UpdateDiscount();
        }
    }

    public void ShowTipNewFunctionCoin()
    {
        // The stored value becomes 1 once the coin tab has been visited, and the new-feature badge
        // shows only until then.
        bool isshow = PlayerPrefs.GetInt("NewFunctionCoin", 0) == 1 ? true : false;

        SpriteNewFunctionCoin.gameObject.SetActive(!isshow);
    }

    public void UpdateCost()
    {
		uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }

    public void RefreshNewAdTag()
    {

    }

    void Refresh()
    {
        uitoolbar.repositionNow = true;
        mpanel.SetDirty();
        mpanel.Refresh();
    }

    void OnClickBack(GameObject obj)
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

    void Update()
    {
        timeDetal += Time.deltaTime;
        // Throttles the ad check: when the accumulated time passes 0.5 seconds, the counter resets
        // and the check runs.
        if (timeDetal > 0.5f)
        {
            timeDetal = 0f;

            RefreshNewAdTag();
            if (CurrentTableItemId == 1 || CurrentTableItemId == 2)
            {
                UpdateAdAvaliable();
            }

        }
    }

    public void UpdateAdAvaliable()
    {
        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();

        // Tab 1 maps to the ADItem type and the Shop watch way; any other tab maps to ADCoin and
        // FreeCoin.
        ShopitemType type = CurrentTableItemId == 1 ? ShopitemType.ADItem : ShopitemType.ADCoin;
        // With no ad count left at all, the entry is disabled without checking the specific watch
        // way.
        if (!player.IsAvaliableAdCount(WAY_OF_WATCH.None))
        {
            mToggleItems[CurrentTableItemId].SetAdItemState(false, type);
            return;
        }
        if (!player.IsAdAvaliable(CurrentTableItemId == 1 ? WAY_OF_WATCH.Shop : WAY_OF_WATCH.FreeCoin, false))
        {
            mToggleItems[CurrentTableItemId].SetAdItemState(false, type);      
        }
        else
        {
            mToggleItems[CurrentTableItemId].SetAdItemState(true, type);
        }

    }

    void OnEnable()
    {
        RefreshNewAdTag();
        ShowTipNewFunctionCoin();
        UpdateAdAvaliable();
    }
    void OnClickClose()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }
    void OnRestore()
    {
        GameAnalyticsManager.GetSingleton().OnRestore(new int[] { 1 });
    }

    public void SelectTab(UIShopTabItem tabitem)
    {
        CurrentTableItemId = tabitem.mTabId;
        if (tabitem.mTabId == 2)
        {
            // The first visit to tab 2 hides the badge and saves the flag, so
            // ShowTipNewFunctionCoin keeps it hidden afterwards.
            bool isshow = PlayerPrefs.GetInt("NewFunctionCoin", 0) == 1 ? true : false;
            if (!isshow)
            {
                SpriteNewFunctionCoin.gameObject.SetActive(false);
                PlayerPrefs.SetInt("NewFunctionCoin",1);
            }
            

        }

        ButtonRestore.gameObject.SetActive(tabitem.mTabId == 0 || tabitem.mTabId == 2 ? true : false);
        ButtonRestore.gameObject.SetActive(false);
        if (tabitem.mTabId == 1 || tabitem.mTabId == 2 )
        {
            RefreshNewAdTag();
        }

        if (mCurrent != null)
        {
            mCurrent.SetActive(false);
        }
        if (tabitem.mTabId == 1 )
        {
            // Preloads a rewarded ad under this tab's placement name.
            AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "shopfreeitem");
        }
        if (tabitem.mTabId == 2)
        {
            AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "shopfreecoins");
        }

        tabitem.Init();

        // Order matters: the previous content is hidden, the tab is initialised, the new content
        // is shown, and then the ad state is computed for the new tab.
        mShopItems[tabitem.mTabId].SetActive(true);
        mCurrent = mShopItems[tabitem.mTabId];
        UpdateAdAvaliable();

        // Delayed so the scroll view resets after the newly shown content has been laid out.
        Invoke("RefreshScrollView", 0.03f);
    }

    public void RefreshScrollView()
    {
        scrollView.ResetPosition();
    }

    protected override void OnPlayOpenAnimBegine()
    {
        // The requested tab is opened, then the value resets so later opens default to tab 1.
        SelectTab(mToggleItems[OpenTableItemId]);

        OpenTableItemId = 1;
    }
}
