/*
 * Builds one shop tab and keeps its items in sync with ad and purchase events. Init turns the
 * tab's toggle on and, on the first call only, creates an item view for each shop template of the
 * tab's type, then repositions the grid. A click passes the tab to UIShop's SelectTab and, on Item
 * tabs, refreshes the ad button of the first item. Observers added in Start and removed in
 * OnDestroy track the selected template, finished ads and the no-ads purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using UNetPkg;
public class UIShopTabItem:MonoBehaviour
{
	public UIPanel panel;

	public UIGrid mTable;

    public int mTabId;

    public bool isInited = false;

    public ShopitemType mshoptype;

    public GameObject itemObj;

    public UIGrid toolbar;

    /// <summary>
    /// Start adds UIShop.SelectTab here, and OnClick calls it without a null check, so clicks rely
    /// on Start having run.
    /// </summary>
    public System.Action<UIShopTabItem> maction;

    //消耗物品
    public List<UIShopItem> ShopItemList;

    public UIToggle toggle;

    //购买Item
    public ShopTemplate SelectItem;

    void Awake()
    {
        ShopItemList = new List<UIShopItem>();
    }

    void Start()
    {
        maction += UIShop.GetSingleton().SelectTab;

        MessageDispatcher.AddObserver(UpdateItemWithAdFinish, RSMessageType.ItemUpdateWithAdFinish);
        MessageDispatcher.AddObserverWithParam(SetSelectedItem, RSMessageType.SelectItem);
        MessageDispatcher.AddObserver(NoAdsItemSoldOut, RSMessageType.NoAdsSoldOut);
    }

    public void OnClick()
    {
        maction(this);

        if (mshoptype == ShopitemType.Item)
        {
            UpdateItemState();
        }
    }

    public void SetSelectedItem(object obj)
    {
		// The message parameter is cast directly, so any payload other than a ShopTemplate throws
		// an InvalidCastException.
		SelectItem = (ShopTemplate)obj;
    }

    public void UpdateItemWithAdFinish()
    {
        if (mshoptype == ShopitemType.Item)
        {
            Debug.Log("UpdateItemWithAdFinish");
            // Refreshes only while the shop exists and its panel is open; otherwise the ad state
            // is refreshed on the next click of an Item tab.
            if (UIShop.IsInitialized() && UIPanelManager.Instance.IsUIOpened("UIShop"))
            {
                UpdateItemState();
            }
        }
    }

    void OnDestroy()
    {
        ShopItemList.Clear();

        MessageDispatcher.RemoveObserver(UpdateItemWithAdFinish, RSMessageType.ItemUpdateWithAdFinish);
        MessageDispatcher.RemoveObserverWithParam(SetSelectedItem, RSMessageType.SelectItem);
        MessageDispatcher.RemoveObserver(NoAdsItemSoldOut, RSMessageType.NoAdsSoldOut);
    }

    public void refreshTable()
    {
        mTable.repositionNow = true;
    }

    public void UpdateItemState()
    {
        // Only ShopItemList[0] is updated. This is the first template in shopDataProxy.mData that
        // this tab loaded, and the list must not be empty.
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        //免广告按钮数目为0时，禁用
        if (data.IsAdAvaliable(WAY_OF_WATCH.Shop, false))
        {
            ShopItemList[0].EnableAd();
        }
        else
        {
            ShopItemList[0].DisableAd();
        }
    }

    //加载商品
    public void LoadShopItems()
    {
		List<ShopTemplate> lists = ProxyManager.shopDataProxy.mData;

        for (int i = 0; i < lists.Count; i++)
        {
            // Item and Coin tabs also take ADItem templates. Since ADItem is a separate type, no
            // template is loaded twice by these two checks.
            if (mshoptype == ShopitemType.Item || mshoptype == ShopitemType.Coin)
            {
                if (lists[i].Type == (int)ShopitemType.ADItem)
                {
                    LoadItems(lists[i]);
                }
            }

            if (lists[i].Type == (int)mshoptype)
            {
                LoadItems(lists[i]);
            }
        }
        // Set so that later Init calls skip loading and do not duplicate the item views.
        isInited = true;
    }

    //设置形象广告的状态
    public void SetAdItemState(bool enable, ShopitemType type)
    {
        for (int i = 0; i < ShopItemList.Count; i++)
        {
            if (ShopItemList[i].ItemType == (int)type)
            {
                if (enable)
                {
                    ShopItemList[i].AdCoinButtonState.SetEnable();
                }
                else
                {
                    ShopItemList[i].AdCoinButtonState.SetDisable();
                }
            }
        }
    }

    //加载商品资源
    public void LoadItems(ShopTemplate item)
    {
        // Templates with Sale 0 are still created and listed but hidden. The no-ads subscription
        // item is shown as sold out when the player's NoAds flag is 1.
        GameObject go = (GameObject)GameObject.Instantiate(itemObj);
        go.transform.parent = mTable.transform;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        UIShopItem shopItem = go.GetComponent<UIShopItem>();
        shopItem.Init(item, (ShopitemType)item.Type);
        ShopItemList.Add(shopItem);
        if (item.Sale == 0)
        {
            shopItem.gameObject.SetActive(false);
        }

        if (item.Type == (int)ShopitemType.SubItem && item.Itemsid == (int)ShopItemSubType.ADS_SUB)
        {
            if (PlayerDataPrefs.GetSingleton().GetPlayerData().NoAds == 1)
            {
                shopItem.SoldOut();
            }
        }
    }

    public void NoAdsItemSoldOut()
    {
        for (int i = 0; i < ShopItemList.Count; i++)
        {
            // Matches ItemType against the ADS_SUB value and marks only the first match as sold
            // out.
            if (ShopItemList[i].ItemType == (int)ShopItemSubType.ADS_SUB)
            {
                ShopItemList[i].SoldOut();
                break;
            }
        }
    }

    public void Init()
    {
        // The toggle is set on every call, but items load only once.
        toggle.value = true;
        if (!isInited)
        {
            LoadShopItems();
            refreshTable();
        }
    }
}
