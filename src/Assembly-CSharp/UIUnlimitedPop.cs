/*
 * Shows the item-selection popup that comes before an infinite or festival cottage stage, and on
 * confirmation turns the chosen items into delayed uses and starts the battle. Start creates one
 * UIChooseElement per item template of type 1 or the ad type into items, and registers message
 * observers that OnDestroy removes again. Picks and un-picks arrive as CottageItemChoose and
 * CottageItemCancel messages, which grow or shrink chooseList and lock or unlock elements to
 * enforce GameDefine.MAX_USE_ITEM_COUNT and the one-type-3 rule. SetCottageID should run before
 * OnEnter, because OnEnter reads the cottage id from the proxy that it writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UNetPkg;

public class UIUnlimitedPop : UIDialogBase
{
    public const string UIName = "UIPlot_popup";
    public UIButton close;
    public UIButton enter;
    public UILabel gold;
    public UILabel money;
    /// <summary>
    /// Every element built by CreateItemList, in template-index order; it is null until Start runs.
    /// </summary>
    private List<UIChooseElement> items;
    public GameObject tempObj;
    public UIGrid grid;
    /// <summary>
    /// The elements currently picked, in the order they were picked; OnEnter turns each into a
    /// delayed use.
    /// </summary>
    private List<UIChooseElement> chooseList;
    public UISprite SpritePowerNeed;
    public GameObject BackDark;
    /// <summary>
    /// Chooses which analytics counter OnEnter reports to; any type other than Festival or Infinite
    /// reports none there.
    /// </summary>
    public COTTAGE_TYPE CottageType;
    /// <summary>
    /// Read by UpdatePowerNeed; SetCottageID also copies it into the cottage game proxy, which is
    /// where OnEnter reads the id.
    /// </summary>
    public int CottageId;
    public GameObject PanelPowerNeed;
    public GameObject PanelPowerFree;
    public GameObject ObjPanelSpecial;

    public override string GetUIName()
    {
        return UIName;
    }

    private static UIUnlimitedPop _instance;
    public static UIUnlimitedPop GetSingleton()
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

    /// <summary>
    /// On first activation Unity calls OnEnable before Start, so the null guards on items in
    /// OnEnable and UpdateItemCount cover that first call.
    /// </summary>
    void Start()
    {
        EventDelegate.Add(close.onClick,OnClose);
        EventDelegate.Add(enter.onClick,OnEnter);
        UIEventListener.Get(BackDark).onClick = OnBack;

        UpdateCost();

        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.AddObserverWithParam(RefrehsItem,RSMessageType.SingleItemChange);
        MessageDispatcher.AddObserverWithParam(ItemChoose, RSMessageType.CottageItemChoose);
        MessageDispatcher.AddObserverWithParam(ItemUnChoose, RSMessageType.CottageItemCancel);
        MessageDispatcher.AddObserver(RefreshAdItemAliable, RSMessageType.RefreshAdItemAvaliable);
        MessageDispatcher.AddObserver(UpdateSpeicalCottage, RSMessageType.UpdateSpecialCottage);
        MessageDispatcher.AddObserver(UpdateItemCount, RSMessageType.UpdateItemCount);
        MessageDispatcher.AddObserver(UpdateDiscount, RSMessageType.UpdateDiscount);

        UpdatePowerNeed();
        items = new List<UIChooseElement>();
        chooseList = new List<UIChooseElement>();
        CreateItemList();
    }

    public void UpdateSpeicalCottage()
    {
        // A remaining time of zero or a special cottage id of zero means the special cottage is
        // gone, so the player is told and the popup closes when the message is dismissed.
        if (ProxyManager.playerDataProxy.SpecialCottageRemainingTime == 0 || ProxyManager.playerDataProxy.SpecialCottageId == 0)
        {
            Utility.ShowPopMessage(TEXT_DEFINES.ID.GUI_text_237, OnClose);
        }
    }
    public void UpdateDiscount()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].UpdateDiscount();
        }
    }

    public void SetCottageID(int id)
    {
        this.CottageId = id;
        ProxyManager.cottageGameDataProxy.CottageID = this.CottageId;
        UpdatePowerNeed();
    }

    private void OnClose()
    {
        Back();
    }

    private void OnBack(GameObject obj)
    {
        Back();
    }

    private void Back()
    {
        // A null parameter makes ItemChoose clear every pick and unlock all elements, so no
        // selection survives the popup being closed.
        MessageDispatcher.PostMessageWithParam(RSMessageType.CottageItemChoose, null);
        ProxyManager.bagDataProxy.ClearDelayUse();
        UIPanelManager.Instance.CloseUI(UIName);
    }

    public bool ChooseHPTpye = false;
    public void OnEnter()
    {
        // The cost is computed from the proxy's CottageID, not from the CottageId field.
        CottageData curCottageData = ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode);

        CottageTemplate cottage = ProxyManager.cottageDataProxy.GetTemplateById(ProxyManager.cottageGameDataProxy.CottageID);
        int expend = ProxyManager.cottageGameDataProxy.RealExpend(cottage);

        if (ProxyManager.playerDataProxy.IsActivateVIP())
        {
        }

        // Without enough power nothing is charged or queued; the alert's callback opens the energy
        // potion popup instead.
        if (!ProxyManager.playerDataProxy.HasEnoughPower(expend))
        {
            UIUtility.ShowTextAlert(TEXT_DEFINES.ID.IDC_no_enough_power, CallBackNoEnoughPower, 0, false);
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_no_energy", false, false, false);
            return;
        }
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Press_to_start", false, false, false);

        AnalyticsManager.GetSingleton().OnEventSingle("无尽关卡");
        GameAnalyticsManager.GetSingleton().PELTATIAOnPlayerStageStart("1", ProxyManager.cottageGameDataProxy.CottageID.ToString(), "1");
        GameAnalyticsManager.GetSingleton().OnMissionBegin(ProxyManager.cottageGameDataProxy.CottageID.ToString());

        switch (CottageType)
        {
            case COTTAGE_TYPE.Festival:

                GameAnalyticsManager.GetSingleton().OnPlayGameThanksgivingLevelTimes(new string[]{
                    "携带道具数量", chooseList.Count.ToString()
                });

                break;

            case COTTAGE_TYPE.Infinite:

                GameAnalyticsManager.GetSingleton().OnPlayGameInfiniteLevelTimes(new string[]{
                    "携带道具数量", chooseList.Count.ToString()
                });

                break;
        }

        // Items are queued only after the power check has passed; Back calls ClearDelayUse, which
        // drops queued uses when the player leaves instead.
        for (int i = 0; i < chooseList.Count; i++)
        {
            ProxyManager.bagDataProxy.AddDelayUse(chooseList[i].templateid, chooseList[i].ItemType);

            // Every picked element also sends its name to the infinite-level counter, even when
            // CottageType is Festival.
            string analyticsName = chooseList[i].name;
            if (analyticsName != null)
            {
                GameAnalyticsManager.GetSingleton().OnPlayGameInfiniteLevelTimes(new string[]{
                "携带道具类型", analyticsName});
            }
        }

        // The power change is applied only after every chosen item has been queued, just before
        // the popup closes and the next state is set to battle.
        ProxyManager.playerDataProxy.PowerChange(expend, false);
        UIPanelManager.Instance.CloseUI(UIName);
        AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized);
        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
    }

    //前往体力商店
    public void CallBackNoEnoughPower(System.Object data)
    {
        UIPanelManager.Instance.OpenUI("UIEnergy_potionPOP");
    }

    /// <summary>
    /// Shows the need panel and hides the free panel. A cost of 1, 2 or 3 picks the matching number
    /// sprite; any other cost keeps the sprite that was already there. An unknown cottage id
    /// returns early and leaves the panels unchanged.
    /// </summary>
    public void UpdatePowerNeed()
    {
        CottageTemplate cottage = ProxyManager.cottageDataProxy.GetTemplateById(CottageId);
        if (cottage == null)
            return;
        int needPower = ProxyManager.cottageGameDataProxy.RealExpend(cottage);
        switch (needPower)
        {
            case 1:
                {
                    SpritePowerNeed.spriteName = "number_plot_01";
                    break;
                }
            case 2:
                {
                    SpritePowerNeed.spriteName = "number_plot_02";
                    break;
                }
            case 3:
                {
                    SpritePowerNeed.spriteName = "number_plot_03";
                    break;
                }
        }

        PanelPowerNeed.SetActive(true);
        PanelPowerFree.SetActive(false);
        if (ProxyManager.playerDataProxy.IsActivateVIP())
        {
        }
    }

    void OnEnable()
    {
        // The special panel shows only when the player came in through the latest-activity event.
        ObjPanelSpecial.gameObject.SetActive(ProxyManager.playerDataProxy.EnterType == ENTER_TYPE.EVENT_LATEST_ACTIVITY ? true : false);

        if (items == null)
            return;

        int itemCount = items.Count;
        int count = 0;
        for (int i = 0; i < itemCount; i++)
        {
            UIChooseElement chooseElement = items[i];
            count = ProxyManager.bagDataProxy.GetItemCount(chooseElement.templateid);
            chooseElement.UpdateItem(count);
            chooseElement.gameObject.SetActive(true);
            // Elements of item type 99 never show a buy button or a discount.
            if (chooseElement.ItemType == 99)
            {
                chooseElement.buy.gameObject.SetActive(false);
                chooseElement.CloseItemDiscount();
            }
            // Items that are not sold in the shop are hidden while the bag holds none, because
            // they cannot be bought here.
            if (!chooseElement.SellInShop)
            {
                if (count == 0)
                {
                    chooseElement.gameObject.SetActive(false);
                }
                else
                {
                    chooseElement.gameObject.SetActive(true);
                }
            }
        }
        // Reposition closes the gaps that hidden elements leave in the grid.
        grid.Reposition();
        RefreshAdItemAliable();
    }

    public void UpdateItemCount()
    {
        if (items == null)
            return;

        int itemCount = items.Count;
        for (int i = 0; i < itemCount; ++i)
        {
            UIChooseElement chooseElement = items[i];
            if (chooseElement != null)
                chooseElement.UpdateItem(ProxyManager.bagDataProxy.GetItemCount(chooseElement.templateid));
        }
    }

    private void UpdateCost()
    {
        // Only the gold label is refreshed here.
        gold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserverWithParam(RefrehsItem,RSMessageType.SingleItemChange);
        MessageDispatcher.RemoveObserverWithParam(ItemChoose, RSMessageType.CottageItemChoose);
        MessageDispatcher.RemoveObserverWithParam(ItemUnChoose, RSMessageType.CottageItemCancel);
        MessageDispatcher.RemoveObserver(RefreshAdItemAliable, RSMessageType.RefreshAdItemAvaliable);
        MessageDispatcher.RemoveObserver(UpdateItemCount, RSMessageType.UpdateItemCount);
        MessageDispatcher.RemoveObserver(UpdateDiscount, RSMessageType.UpdateDiscount);
        MessageDispatcher.RemoveObserver(UpdateSpeicalCottage, RSMessageType.UpdateSpecialCottage);
    }

    private void CreateItemList()
    {
        ItemDataProxy itemDataProxy = ProxyManager.itemProxy;
        int dataCount = itemDataProxy.GetDataCount();
        ItemTemplate temp = null;
        int i = 0;
        for (; i < dataCount; i++)
        {
           
            temp = itemDataProxy.GetTemplateByIndex(i);
            // Only templates of type 1 or the ad type become selectable elements, and each is
            // placed under the grid from the tempObj prefab.
            if (temp.Type == 1 || temp.Type == GameDefine.ITEM_TYPE_AD)
            {
                GameObject item = UIUtility.CreateObject(tempObj, grid.transform);
                item.gameObject.SetActive(true);

                UIChooseElement tEle = item.GetComponent<UIChooseElement>();
                int count = ProxyManager.bagDataProxy.GetItemCount(temp.Id);
                // A count below zero is passed to init as 0.
                if (count > 0)
                {
                    tEle.init(temp, count);
                }
                else
                {
                    tEle.init(temp, 0);
                }

                if (!tEle.SellInShop)
                {
                    if (count == 0)
                    {
                        tEle.gameObject.SetActive(false);
                    }
                    else
                    {
                        tEle.gameObject.SetActive(true);
                    }
                }

                // Ad items get their ad button and never show a discount.
                if (temp.Type == GameDefine.ITEM_TYPE_AD)
                {
                    tEle.InitAd();
                    tEle.CloseItemDiscount();

                }
                items.Add(tEle);
            }
        }
        RefreshAdItemAliable();
    }

    /// <summary>
    /// Time collected since the last ad refresh; Update resets it about every half second.
    /// </summary>
    float timeDelta = 0f;
    void Update()
    {
        timeDelta += Time.deltaTime;
        if (timeDelta > 0.5f)
        {
            timeDelta = 0f;
            RefreshAdItemAliable();
        }
    }

    /// <summary>
    /// Turns the free-ad button on the first element in items on or off, depending on whether the
    /// CottageShop ad is available now.
    /// </summary>
    public void RefreshAdItemAliable()
    {
        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (player.IsAdAvaliable(WAY_OF_WATCH.CottageShop))
        {
            items[0].FreeAdButtonState.SetEnable();
        }
        else
        {
            items[0].FreeAdButtonState.SetDisable();
        }
    }

    /// <summary>
    /// The parameter is an int template id; an element that is not in the list is ignored.
    /// </summary>
    private void RefrehsItem(object param)
    {
        
        int templateid = (int)param;
        UIChooseElement ele = items.Find((x) => (x.templateid == templateid));

        if (ele != null)
        {
            ele.ChangeItemCount(ProxyManager.bagDataProxy.GetItemCount(templateid));
        }

        int count = chooseList.Count;
        // When the pick list is already full, an element whose count changed is locked again, so
        // that restocking it cannot open a slot above the limit.
        if (count >= GameDefine.MAX_USE_ITEM_COUNT && ele != null)
        {
            ele.LockUse();
        }
    }

    private void ItemChoose(object param)
    {
        if (param == null)
        {
            // A null parameter clears every pick and unlocks every locked element.
            for(int i=0;i< items.Count; i++)
            {
                items[i].SetChoose(false);
                if(items[i].Locked)
                {
                    items[i].UnLockUse();
                }
            }
            chooseList.Clear();
            return;
        }
        UIChooseElement ele = (UIChooseElement)param;
        int count = chooseList.Count;


        // A duplicate pick, or a pick made when the list is already full, adds nothing, but the
        // locking below still runs.
        if (!chooseList.Contains(ele) && count<GameDefine.MAX_USE_ITEM_COUNT)
        {
            chooseList.Add(ele);
            ele.SetChoose(true);
        }

        // Picking a type-3 item locks every other unused type-3 item, so at most one type-3 item
        // is picked at a time.
        if (ele.ItemType == 3)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (!items[i].Used && items[i].ItemType == 3)
                {
                    items[i].LockUse();
                }
            }
        }
        count = chooseList.Count;
        // Once the list is full, every unpicked element that still has stock is locked; elements
        // with no stock are left alone.
        if (count >= GameDefine.MAX_USE_ITEM_COUNT)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (!items[i].Used && ProxyManager.bagDataProxy.GetItemCount(items[i].templateid) > 0)
                {
                    items[i].LockUse();
                }
            }

        }
    }

    private void ItemUnChoose(object param)
    {
        // Un-picking an element that was never picked changes nothing.
        UIChooseElement ele = (UIChooseElement)param;
        if (chooseList.Contains(ele))
        {
            chooseList.Remove(ele);
            ele.SetChoose(false);
            // hasHP is true when any type-3 item is still in use; in that case the other type-3
            // items stay locked, and all other locked elements are unlocked.
            bool hasHP = false;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ItemType == 3 && items[i].Used)
                {
                    hasHP = true;
                }
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Locked)
                {
                    if (hasHP && items[i].ItemType == 3)
                        continue;
                    items[i].UnLockUse();
                }
            }
        }
    }
}
