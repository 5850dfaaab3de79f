/*
 * Runs a hero shop panel. On Start it builds one UIHeroItem under altargrid for each shop template
 * of type Hero, and marks each item as purchased or buyable from the heroes the player owns. It
 * then applies the first tab's filter. HeroItemList is the state that every later refresh walks.
 * Observers keep the items current: gold changes rewrite the gold label, hero and used-hero
 * messages re-mark items, and discount messages reach each item's shop entry. OnDestroy removes
 * these observers. Each enable re-runs SelectAltar, RefreshHeroItem and SetUsedHero in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using HeroDataContainer;
using DG.Tweening;
using UNetPkg;

public class UIHeroAltar : UIPanelBase
{
    public const string UIName = "UIHeroAltar";

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetSingleton returns null before Awake and after
    /// the panel is destroyed.
    /// </summary>
    static UIHeroAltar _instance = null;

    public static UIHeroAltar GetSingleton()
    {
        return _instance;
    }
    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public UIButton mBack;

    public GameObject altarItem;
    public GameObject heroItem;

    public UIScrollView scrollView;
    public UIGrid altargrid;
    /// <summary>
    /// Created in Start if it is still null; UpdateHeros refreshes each entry on a level-up
    /// message.
    /// </summary>
    List<UIAltarItem> mAltarItems;
    /// <summary>
    /// Filled by LoadHeros with one item per hero shop template, in shop data order; hidden items
    /// stay in the list so later filters can show them again.
    /// </summary>
    public List<UIHeroItem> HeroItemList;

    public List<UIAltarTabItem> mToggleItems;
    public UIGrid uitoolbar;
    public UIPanel mpanel;


    public UILabel uimoney;
    public UILabel uigold;
   
    public GameObject BackDark;

    int sortVal = 10;

    /// <summary>
    /// Start names it "1", and it is refreshed at the end of every RefreshHeroItem.
    /// </summary>
    public UIHeroTrailItem ShopItemFreeAd;
    public UIGrid Grid;

    public override string GetUIName()
    {
        return UIName;
    }

    private void Awake()
    {
        base.Awake();
        // This observer is registered in Awake rather than Start, so discount messages are handled
        // as soon as the panel exists.
        MessageDispatcher.AddObserver(UpdateDiscount, RSMessageType.UpdateDiscount);
        _instance = this;
    }

    /// <summary>
    /// Forwards the discount update to each item's ShopHeroItem.
    /// </summary>
    public void UpdateDiscount()
    {
        for(int i=0; i<HeroItemList.Count; ++i)
        {
            HeroItemList[i].ShopHeroItem.UpdateDiscount();
        }
    }

    void OnDestroy()
    {
        mAltarItems.Clear();
        mToggleItems.Clear();
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserver(RefreshHeroItem, RSMessageType.HeroChange);
        MessageDispatcher.RemoveObserver(UpdateHeros, RSMessageType.LevelUp);
        MessageDispatcher.RemoveObserver(SetUsedHero, RSMessageType.UsedHero);
        MessageDispatcher.RemoveObserver(UpdateDiscount, RSMessageType.UpdateDiscount);
        _instance = null;
    }
    private void Start()
    {
        EventDelegate.Add(mBack.onClick, OnClickClose);

        UIEventListener.Get(BackDark).onClick += OnClickBack;
        // Invoke looks Refresh up by name, so renaming that method silently stops this delayed
        // call.
        Invoke("Refresh", 0.03f);
        // Called once directly so the label shows the current gold before any GoldOrMoneyChange
        // message arrives.
        UpdateCost();
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.AddObserver(RefreshHeroItem, RSMessageType.HeroChange);
        MessageDispatcher.AddObserver(SetUsedHero, RSMessageType.UsedHero);
        MessageDispatcher.AddObserver(UpdateHeros, RSMessageType.LevelUp);
        if (mAltarItems==null)
        {
            mAltarItems = new List<UIAltarItem>();
        }

        ShopItemFreeAd.name = "1";
        // LoadHeros must run before SelectAltar so the tab filter has items to act on;
        // mToggleItems needs at least one entry or the index throws.
        LoadHeros();

        SelectAltar(mToggleItems[0]);
    }

    void Refresh()
    {
        uitoolbar.repositionNow = true;
        mpanel.SetDirty();
        mpanel.Refresh();
    }

    public void UpdateCost()
    {
        uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }


    void OnClickClose()
    {
        Close();
    }

    void OnClickBack(GameObject obj)
    {
        Close();
    }

    /// <summary>
    /// Resetting to the first tab before closing means the panel reopens on that tab.
    /// </summary>
    public void Close()
    {
        SelectAltar(mToggleItems[0]);
        UIPanelManager.Instance.CloseUI(UIName);
    }

    public void UpdateHeros()
    {
        for (int i=0; i<mAltarItems.Count; ++i)
        {
            mAltarItems[i].Refresh();
        }
    }

    /// <summary>
    /// Rederives each item's sale state from ownership. Owned items are re-activated and their
    /// altar item is re-initialised with the player's HeroData. Unowned items keep whatever active
    /// state they had.
    /// </summary>
    public void RefreshHeroItem()
    {
        List<HeroData> list = new List<HeroData>();

        list.AddRange(ProxyManager.heroGameDataProxy.heroes);

        for (int i = 0; i < HeroItemList.Count; ++i)
        {
            UIHeroItem item = HeroItemList[i];
            bool exist = ProxyManager.heroGameDataProxy.Exist(item.HeroId, true);
            if (item.HeroId == 101)
            {
                Debug.Log("A");
            }

            item.SetHeroSaleState(exist ? HERO_SALE_STATE.PURCHASED : HERO_SALE_STATE.SALE_CAN_BUY);


            if(exist)
            {
                item.gameObject.SetActive(true);
                item.AlterItem.Init(ProxyManager.heroGameDataProxy.SearchHero(item.HeroId));
            }
        }

        ShopItemFreeAd.Refresh();
    }

    /// <summary>
    /// Setting Sale to 1 makes SelectAltar treat every item as on sale, so none are hidden for
    /// having Sale 0.
    /// </summary>
    public void RefreshHeroForDebug()
    {
        for (int i = 0; i < HeroItemList.Count; ++i)
        {
            UIHeroItem item = HeroItemList[i];
            item.Sale = 1;
        }
    }

    /// <summary>
    /// Existing items are not removed, so a second call would add a second copy of every hero item.
    /// </summary>
    public void LoadHeros()
    {
        List<HeroData> list = new List<HeroData>();

        list.AddRange(ProxyManager.heroGameDataProxy.heroes);

        for (int i=0; i< ProxyManager.shopDataProxy.mData.Count; ++i)
        {
            ShopTemplate data = ProxyManager.shopDataProxy.mData[i];
            if (data.Type != (int)ShopitemType.Hero) continue;

            GameObject obj = Object.Instantiate(heroItem);
            // Reparenting through transform.parent keeps the world scale, so the local scale is
            // reset to one afterwards.
            obj.transform.parent = altargrid.transform;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            UIHeroItem item = obj.GetComponent<UIHeroItem>();
            item.HeroId = data.Itemsid;
            // The template lookup is dereferenced directly, so a hero id with no template throws
            // here.
            item.Quality = ProxyManager.heroDataProxy.GetTemplateById(item.HeroId).Star;
            item.Sale = data.Sale;

            item.ShopHeroItem.Init(data, ShopitemType.Hero);
            
            bool exist = ProxyManager.heroGameDataProxy.Exist(item.HeroId, true);

            item.SetHeroSaleState(exist ? HERO_SALE_STATE.PURCHASED : HERO_SALE_STATE.SALE_CAN_BUY);

            if (exist)
            {
                Debug.Log("HeroId:" + item.HeroId + "exist:" + exist);
                item.AlterItem.Init(ProxyManager.heroGameDataProxy.SearchHero(item.HeroId));
            }

            HeroItemList.Add(item);

            // The item is hidden only after it is added to HeroItemList, so SelectAltar can still
            // reach it.
            if (data.Sale == 0)
            {
                item.gameObject.SetActive(false);
            }
        }

        // SetUsedHero marks the main hero before the grid repositions; the scroll view is reset
        // 0.03 seconds later through Invoke by name.
        SetUsedHero();
        altargrid.repositionNow = true;
        Invoke("RefreshScrollView",0.03f);
    }

    /// <summary>
    /// Sets each item's name and visibility for the chosen tab. Owned items are named "3", or "2"
    /// if they are the main hero; unowned items are named "4". For example, with tab quality None,
    /// an owned item with Sale 0 is first activated, then hidden, then re-activated through
    /// SetActive(exist). An unowned item with Sale 0 stays hidden. With any other quality, Sale 0
    /// items stay hidden and items on sale go to FilterQuality.
    /// </summary>
    public void SelectAltar(UIAltarTabItem item)
    {
        item.Refresh();
        for (int i = 0; i < HeroItemList.Count; ++i)
        {
            bool exist = ProxyManager.heroGameDataProxy.Exist(HeroItemList[i].HeroId, true);

            if (exist)
            {
                HeroItemList[i].gameObject.SetActive(true);

                HeroItemList[i].name = "3";
                ++sortVal;
            
                if(HeroItemList[i].AlterItem.GetHero() != null && HeroItemList[i].AlterItem.GetHero().templateid == ProxyManager.heroGameDataProxy.GetMainHero().templateid)
                {
                    HeroItemList[i].name = "2";
                    
                }
            }
            else
            {
                HeroItemList[i].name = "4";
            }

            if (HeroItemList[i].Sale == 0)
            {
                HeroItemList[i].gameObject.SetActive(false);
            }

            if (HeroItemList[i].Sale != 0)
            {
                HeroItemList[i].SetHeroSaleState(exist ? HERO_SALE_STATE.PURCHASED: HERO_SALE_STATE.SALE_CAN_BUY);
            }

            if (item.quality == Quality.None)
            {
                if (HeroItemList[i].Sale == 0)
                {
                    HeroItemList[i].gameObject.SetActive(exist);
                }
                else
                {
                    HeroItemList[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (HeroItemList[i].Sale != 0)
                {
                    HeroItemList[i].FilterQuality((int)item.quality);
                }
            }
        }

        altargrid.repositionNow = true;
        // The scroll reset is delayed one frame so the grid reposition flagged above is applied
        // first.
        UIUtility.DelayFrameCall(1, RefreshScrollView, this);
    }

    public void RefreshScrollView()
    {
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Finds the player's copy of the main hero. A null result throws on the Trail check. When that
    /// hero is on trial (Trail == 1), no item is marked on battle. Otherwise the matching item is
    /// set to purchased, marked on battle and named "2", and every other item is marked off battle.
    /// </summary>
    public void SetUsedHero()
    {
        int templateid = ProxyManager.heroGameDataProxy.GetMainHero().templateid;
        HeroData heroData = ProxyManager.heroGameDataProxy.SearchHero(templateid);
        bool isTryOn = heroData.Trail == 1;
        for (int i = 0; i < HeroItemList.Count; ++i)
        {
            if (HeroItemList[i].AlterItem.GetHero() != null)
            {
                if (HeroItemList[i].AlterItem.GetHero().templateid == templateid && !isTryOn)
                {
                    HeroItemList[i].SetHeroSaleState(HERO_SALE_STATE.PURCHASED);
                    HeroItemList[i].AlterItem.OnBattle(true);
                    HeroItemList[i].name = "2";
                }
                else
                {
                    HeroItemList[i].AlterItem.OnBattle(false);
                }
            }
            else
            {
                HeroItemList[i].AlterItem.OnBattle(false);
            }
        }

        Grid.Reposition();
    }

    /// <summary>
    /// In Unity, OnEnable runs before Start on first activation, so this first pass sees
    /// HeroItemList before LoadHeros has added to it. SetUsedHero runs last so its main-hero
    /// marking overrides the states set by the two calls before it.
    /// </summary>
    public void OnEnable()
    {
        SelectAltar(mToggleItems[0]);
        RefreshHeroItem();
        SetUsedHero();
    }

    protected override void OnPlayOpenAnimBegine()
    {
        
    }
}
