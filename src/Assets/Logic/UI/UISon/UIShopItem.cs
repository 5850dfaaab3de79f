/*
 * One cell of the shop list that presents a ShopTemplate as a hero, item or coin offer and routes
 * its button clicks. The owner calls Init with a template and type. Init stores both, fills the
 * name, icons and discounted price, and decides which of the buy and free-ad buttons are visible.
 * A HeroChange message re-runs Init through Refresh, so newly owned heroes lose their buy button.
 * Clicking buy posts SelectItem with the template and then, by type, opens the hero detail panel,
 * opens the item popup, or starts a currency purchase. OnEnable reapplies the discount and the New
 * badge for cells that are not coins.
 */
using System;
using System.Security.Cryptography;
using Translation;
using UnityEngine;
using UNetPkg;

public class UIShopItem : MonoBehaviour
{
    /// <summary>
    /// Set by Init. It selects the behaviour of OnEnable, OnClick and OnClickAdFreeCion.
    /// </summary>
    public ShopitemType mtype;
    //item
    public UILabel mName;
    public UISprite mPriceIcon;
    public UILabel uiPrice;
    public UISprite mIconBoard;
    //hero
    public UIHeroInfo heroinfo;

    //iteminfo
    public UIShopItemInfo shopinfo;

    public GameObject buttonBuy;
    /// <summary>
    /// Template from the last Init call, null before then. OnClick, Refresh and the parameterless
    /// UpdateDiscount all depend on it.
    /// </summary>
    UNetPkg.ShopTemplate mtempalte;
    public GameObject hasBuy;
    public GameObject ObjPrice;
    public UIButton ButtonAd;
    public int ItemId = 0;
    public UILabel LabelNoAds;
    public UISprite SpriteCoin;

    public UISprite SpritePanel;

    public UISprite SpriteLightEffect;
    public UISprite SpriteNew;
    /// <summary>
    /// What this holds depends on the type: 0 for heroes, the item template's Type for items, and
    /// the template's Itemsid for coins. It is compared against the ADItem, ADCoin and NoAd values
    /// of ShopitemType.
    /// </summary>
    public int ItemType = 0;
    public UISprite SpriteDiscount;
    public UILabel LabelDiscount;
    public UIButton ButonAdFreeCoin;
    /// <summary>
    /// Taken from the template's New field equal to 1, and applied to SpriteNew only in OnEnable.
    /// </summary>
    private bool New = false;
    public AdButtonState AdCoinButtonState;
    void Start()
    {
        // Uses UIEventListener, so the handler receives the clicked GameObject rather than using
        // an EventDelegate.
        UIEventListener.Get(buttonBuy).onClick += OnClickBuy;

        // Not every cell has a free-coin ad button, so this hookup is optional.
        if (ButonAdFreeCoin != null)
        {
            EventDelegate.Add(ButonAdFreeCoin.onClick, OnClickAdFreeCion);
        }

        MessageDispatcher.AddObserver(Refresh, RSMessageType.HeroChange);
        

    }
    public void CloseItemDiscount()
    {
        // Only SpriteDiscount is null-checked; LabelDiscount is assumed to be assigned whenever
        // SpriteDiscount is.
        if (SpriteDiscount != null)
        {
            SpriteDiscount.gameObject.SetActive(false);
            LabelDiscount.gameObject.SetActive(false);
        }
    }
    public void ShowItemDiscount()
    {
        if (SpriteDiscount != null)
        {
            SpriteDiscount.gameObject.SetActive(true);
            LabelDiscount.gameObject.SetActive(true);
        }
    }
    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(Refresh, RSMessageType.HeroChange);
    }
    /// <summary>
    /// Greys the cell and disables the buy collider, so clicks stop, and replaces the price with a
    /// localized text.
    /// </summary>
    public void SoldOut()
    {
        mIconBoard.color = Color.black;
        if (SpriteCoin != null)
        {
           SpriteCoin.color = Color.black;
        }

        buttonBuy.GetComponent<UISprite>().color = Color.black;
        buttonBuy.GetComponent<BoxCollider>().enabled = false;

        uiPrice.text = Utility.GetString(TEXT_DEFINES.ID.describe_27);
    }

    /// <summary>
    /// Hides the buy button and the price, leaving the ad button as the only action.
    /// </summary>
    public void ShowAd()
    {
        buttonBuy.SetActive(false);
        ObjPrice.SetActive(false);      
    }
    public void DisableAd()
    {
    }
    public void EnableAd()
    {
    }
    public void ShowBuy()
    {
        buttonBuy.SetActive(true);
        ObjPrice.SetActive(true);
    }
    public void OnEnable()
    {
        // Coin cells are skipped because their price comes from the store or from CurrencyPrice,
        // not from the discount logic.
        if (mtype != ShopitemType.Coin)
        {
            if (mtempalte != null)
            {
                UpdateDiscount(mtempalte);
            }   
            if (SpriteNew != null)
            {
                SpriteNew.gameObject.SetActive(New);
            }

        }
    }

    public void UpdateDiscount()
    {
        UpdateDiscount(mtempalte);
    }

    /// <summary>
    /// The discount is a percentage where 100 means full price. For example, Price 150 with
    /// discount 75 gives 150 * 0.75 = 112.5, shown as "112.5" because a float is formatted. Ad
    /// items hide the badge and leave the price text untouched.
    /// </summary>
    public void UpdateDiscount(UNetPkg.ShopTemplate item)
    {
        if (IsAdType())
        {
            CloseItemDiscount();
            return;
        }
      
            // The item must not be null. The parameterless overload passes the stored template,
            // which is null until Init runs.
            int discount = ProxyManager.playerDataProxy.GetFinalDiscountByItemId(item.Itemsid);
        if (discount == 100)
        {
            CloseItemDiscount();
            uiPrice.text = item.Price.ToString();
        }
        else
        {
            ShowItemDiscount();
            if (LabelDiscount != null)
            {
                LabelDiscount.text = Utility.GetDiscountText(discount);
            }
            float discountvalue = discount / 100f;


            uiPrice.text = (item.Price * discountvalue).ToString();
        }
            

    }

    public bool IsAdType()
    {
        return ItemType == (int)ShopitemType.ADItem;
    }


    


    public void Init(UNetPkg.ShopTemplate item, ShopitemType type)
    {
        mtempalte = item;

        this.mtype = type;
        New = item.New == 1;

        // The price is set here and then set again by UpdateDiscount with the same result. The
        // second call is what toggles the discount badge.
        if (uiPrice != null)
        {
            int discount = ProxyManager.playerDataProxy.GetFinalDiscountByItemId(item.Itemsid);
            if (discount == 100)
            {
                uiPrice.text = item.Price.ToString();
            }
            else
            {
                float discountvalue = discount / 100f;

                uiPrice.text = (item.Price * discountvalue).ToString();
            }
            UpdateDiscount(mtempalte);
        }
      


   
        switch (type)
        {
            case ShopitemType.Hero:
                // For heroes, ItemId is the hero template's Type and ItemType is 0. The buy button
                // is hidden and the owned marker shown once the hero exists.
                var herotemplete = ProxyManager.heroDataProxy.GetTemplateById(item.Itemsid);
                if (herotemplete != null)
                {
                    heroinfo.InitByTemplate(herotemplete);
                }

                ItemType = 0;
                if (herotemplete != null) ItemId = herotemplete.Type;
                var exit = ProxyManager.heroGameDataProxy.Exist(item.Itemsid, true);
                buttonBuy.gameObject.SetActive(!exit);
                hasBuy.SetActive(exit);
                break;
            case ShopitemType.Item:

                var itemtemplate = ProxyManager.itemProxy.GetTemplateById(item.Itemsid);

                // The item template stores its name and description as numeric text ids, parsed
                // into TEXT_DEFINES.ID. A non-numeric value throws.
                mName.text = Utility.GetString((TEXT_DEFINES.ID)(int.Parse(itemtemplate.Name)));
                shopinfo.desc.text = Utility.GetString((TEXT_DEFINES.ID)(int.Parse(itemtemplate.Description)));


                shopinfo.icon.spriteName = itemtemplate.Icon;

                ItemType = itemtemplate.Type;
                ItemId = itemtemplate.Id;

                // Ad items swap in the free-ad button, the free panel and background sprites, and
                // a brown name colour in place of the buy button.
                if (itemtemplate.Type == (int)ShopitemType.ADItem)
                {
                    ButonAdFreeCoin.gameObject.SetActive(true);
                    buttonBuy.gameObject.SetActive(false);
                    SpritePanel.spriteName = "Btn_shop_item_free";


                    ShowAd();
                    mName.color = new Color(0.275f, 0.137f, 0.0589f);
                    
                    SpriteLightEffect.spriteName = "frame_shop_freebg";
                    PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
                    if (player.IsAdAvaliable(WAY_OF_WATCH.Shop, false))
                    {                     
                        EnableAd();
                    }
                    else
                    {                      
                        DisableAd();
                    }
                    
                }
                else
                {
                    buttonBuy.gameObject.SetActive(true);
                    ButonAdFreeCoin.gameObject.SetActive(false);
                }


                break;
            case ShopitemType.Coin:

                Debug.Log("item.Itemsid:" + item.Itemsid);

                ItemType = item.Itemsid;
                // CurrencyPrice is in hundredths, so 499 becomes 4.99. That figure is used,
                // prefixed with "USD", only when the store returns an empty price string.
                float number = mtempalte.CurrencyPrice / 100f;
                string price = PaymentManager.GetSingleton().GetProductPrice(mtempalte.ProductIdentifier);
                Debug.Log("coin:" + mtempalte.ProductIdentifier);
                SpriteCoin.spriteName = mtempalte.Icon;
                // The coin name text is a format string with the template's Price inserted.
                mName.text = string.Format(Utility.GetString((TEXT_DEFINES.ID)int.Parse(mtempalte.Name)),mtempalte.Price);
                if (price != string.Empty)
                {
                    uiPrice.text = price;
                }
                else
                {
                    uiPrice.text = "USD " + number.ToString();
                }

                // Only the ADCoin coin cell shows the free-ad button; every other coin cell shows
                // the buy button.
                if (ItemType != (int)ShopitemType.ADCoin)
                {
                    
                    
                    buttonBuy.gameObject.SetActive(true);
                    if (ButonAdFreeCoin != null)
                    {
                        ButonAdFreeCoin.gameObject.SetActive(false);
                    }
                }
                else
                {
                    ButonAdFreeCoin.gameObject.SetActive(true);
                    buttonBuy.gameObject.SetActive(false);
                    SpritePanel.spriteName = "Btn_shop_item_free";                

                        

                }


                break;
        }

        // Cells that are not coins take their title from the shop template's Name, which replaces
        // the item-template name set above. The discount is then refreshed again.
        if (type != ShopitemType.Coin)
        {
            mName.text = Utility.GetString((TEXT_DEFINES.ID)(int.Parse(mtempalte.Name)));
            if (mtempalte != null)
            {
                UpdateDiscount(mtempalte);
            }  
        }

        if  (mPriceIcon != null)      
            mPriceIcon.spriteName = item.Coin == 1 ? "icon_gold" : "icon_hard_currency";

        // The no-ads label is only ever switched on here, never off.
        if (ItemType == (int)ShopitemType.NoAd)
        {
            LabelNoAds.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Registered for HeroChange in Start. It re-runs Init with the stored template and type, so
    /// ownership changes update the buttons.
    /// </summary>
    void Refresh()
    {
        Init(mtempalte, mtype);
    }

    void OnClickAd()
    {
        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (player.ShowAdWithIncentivized(WAY_OF_WATCH.Shop))
        {
        }
    }
    /// <summary>
    /// For items it shows the shop rewarded ad directly. For other cells it first checks the
    /// free-coin ad count, and shows a message and stops when that count is used up.
    /// </summary>
    void OnClickAdFreeCion()
    {
        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (mtype == ShopitemType.Item)
        {
            if (player.ShowAdWithIncentivized(WAY_OF_WATCH.Shop))
            {
            }
        }
        else
        {
            if (!player.IsAvaliableAdCount(WAY_OF_WATCH.FreeCoinWithNoMoney))
            {
                Utility.ShowPopMessage(TEXT_DEFINES.ID.describe_06);
                return;
            }
            if (player.ShowAdWithIncentivized(WAY_OF_WATCH.FreeCoinWithNoMoney))
            {
            }
        }
    }
    void OnClickBuy(GameObject o)
    {
        // SelectItem is posted before the type-specific action, so listeners see the selection
        // even for coin purchases.
        MessageDispatcher.PostMessageWithParam(RSMessageType.SelectItem, mtempalte);
        OnClick();
    }

    void OnClick()
    {
        switch (mtype)
        {
            case ShopitemType.Hero:
                // OpenUI runs before GetSingleton, so the panel's Awake has assigned its instance
                // by the time Init is called.
                UIPanelManager.Instance.OpenUI(UIShopItemDetail.UIName);
                UIShopItemDetail.GetSingleton().Init(mtempalte);
                GameAnalyticsManager.GetSingleton().OnShop(new object[] { "角色预览", mtempalte.Name });
                break;
            case ShopitemType.Item:
                UIPanelManager.Instance.OpenUI("UIShopPOPitem");
                UIItemInfo.GetSingleton().InitItem(mtempalte);
                GameAnalyticsManager.GetSingleton().OnShop(new object[] { "道具预览", mtempalte.Name });

                break;
            case ShopitemType.Coin:

                // Coins skip any preview and go straight to a real-money purchase with the
                // template's product id, price and prop id.
                ProxyManager.playerDataProxy.Purchase(mtempalte.ProductIdentifier,mtempalte.CurrencyPrice,mtempalte.PropId);

                break;
            // Gift cells do nothing on click apart from the SelectItem message.
            case ShopitemType.Gift:
                break;
        }
    }
}
