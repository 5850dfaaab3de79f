/*
 * Displays one entry of the item chooser. init copies an item template's icon, description, effect
 * and type, then UpdateItem shows either the owned count or a buy price computed by
 * UpdateDiscount. Ad-type entries (Type 99 or 100) skip discounts, locking and choose states, and
 * their ad sprites are greyed by CheckAdItemAvaliable when no ad can be watched. The use and
 * cancel buttons post CottageItemChoose and CottageItemCancel with this element as the parameter.
 * The buy, cancel and ad handlers do nothing while ITEM_CHOOSE_DISABLE is not open.
 */
using UnityEngine;
using UNetPkg;

public class UIChooseElement : MonoBehaviour
{
    public UISprite icon;
    public UILabel desc;
    public UILabel countOrPrice;
    public UIButton buy;
    public UIButton use;
    public UIButton used;
    public GameObject avaliable;

    /// <summary>
    /// Set in init; UpdateItem and UpdateDiscount read it, so init must run before either.
    /// </summary>
    ItemTemplate mTemplate;
    public int templateid;
    //道具商店
    public UISprite ButtonDisable;
    public UISprite ButtonUse;
    public bool Used;
    public bool Locked;
    public UIToggle Toggle;
    public UIButton ButtonAd;
    public int ItemType;
    public int Type;
    //免费广告
    public UISprite SpriteAd;
    public UISprite SPriteAdText;
    public TweenPosition AdTween;
    public UISprite ItemPanel;
    public UISprite ItemPanelAd;


    /// <summary>
    /// True only when the template's SellInShop value is exactly 1.
    /// </summary>
    public bool SellInShop;

    public AdButtonState FreeAdButtonState;


    public int Discount = 1;
    public UILabel LabelDiscount;
    public UISprite SpriteDiscount;

    /// <summary>
    /// Computed by UpdateDiscount and shown by UpdateItem when none is owned; it keeps its previous
    /// value if no shop template is found.
    /// </summary>
    public int Price = 0;






    void Start()
    {
        EventDelegate.Add(buy.onClick, OnBuy);
        EventDelegate.Add(use.onClick, OnUse);
        EventDelegate.Add(used.onClick, OnCancelUse);

        EventDelegate.Add(ButtonAd.onClick, OnClickAd);
    }


    public void CloseItemDiscount()
    {
        this.LabelDiscount.gameObject.SetActive(false);
        this.SpriteDiscount.gameObject.SetActive(false);
    }

    public void OpenItemDiscount()
    {
        this.LabelDiscount.gameObject.SetActive(true);
        this.SpriteDiscount.gameObject.SetActive(true);
    }




    public void init(ItemTemplate template, int count)
    {
        mTemplate = template;
        templateid = template.Id;
        SellInShop = template.SellInShop == 1 ? true : false;

        icon.spriteName = template.Icon;
        // Description holds a numeric text id; a non-numeric value makes int.Parse throw
        // FormatException.
        desc.text = Utility.GetString((TEXT_DEFINES.ID)(int.Parse(template.Description)));

        this.ButtonAd.gameObject.SetActive(false);

        ItemType = template.effect;
        this.Type = template.Type;

        // Ad entries hide the discount badge right away; UpdateItem below returns early for them
        // as well.
        if (IsAdType())
        {
            CloseItemDiscount();
        }

        this.ItemPanelAd.gameObject.SetActive(false);
        this.ItemPanel.gameObject.SetActive(true);

        UpdateItem(count);
    }

    public void InitAd()
    {
        this.ItemPanelAd.gameObject.SetActive(true);
        this.buy.gameObject.SetActive(false);
        this.countOrPrice.gameObject.SetActive(false);
        this.Toggle.gameObject.SetActive(false);
        this.ButtonAd.gameObject.SetActive(true);
    }

    public void CheckAdItemAvaliable()
    {
        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();


        // Colours the ad sprites white when an ad can be watched from the cottage shop, and black
        // otherwise.
        if (playerData.IsAdAvaliable(WAY_OF_WATCH.CottageShop))
        {
            this.EnableAd();
        }
        else
        {
            this.DisableAd();
        }
    }

    public void EnableAd()
    {

        // Returns early when the ad sprite is already white; only SpriteAd is checked, so the two
        // sprites are kept in the same colour.
        if (this.SpriteAd.color == Color.white)
        {
            return;

        }

        this.SpriteAd.color = Color.white;
        this.SPriteAdText.color = Color.white;

    }

    public void DisableAd()
    {
        if (this.SpriteAd.color == Color.black)
        {
            return;
        }
        this.SpriteAd.color = Color.black;
        this.SPriteAdText.color = Color.black;
    }


    public bool IsAdType()
    {
        return this.Type == 100 ||
            this.Type == 99;
    }

    public void UpdateItem(int count)
    {
        // Template id 99 and ad types return before any count or price is shown.
        if (this.templateid == 99)
        {
            CloseItemDiscount();
            return;
        }

        if (IsAdType())
        {
            CloseItemDiscount();
            return;
        }

        UpdateDiscount();

        // A positive count shows "X" plus the count. Zero or less shows the buy button and Price,
        // prefixed with a tag chosen by whether the price type is gold.
        if (count > 0)
        {
            buy.gameObject.SetActive(false);
            avaliable.SetActive(true);
            countOrPrice.text = "X" + count;
        }
        else
        {
            buy.gameObject.SetActive(true);
            avaliable.SetActive(false);
            countOrPrice.text = (mTemplate.PriceType == (int)PriceType.Gold ? "[#002]" : "[#012]") + this.Price;
        }
    }

    public void UpdateDiscount()
    {
        // A missing shop template is logged, and Price is left unchanged.
        ShopTemplate template = Utility.GetItemPrice(mTemplate.Id);

        if (template == null)
        {
            Debug.Log("error:" + mTemplate.Id);
            return;
        }

        int finalDiscount = ProxyManager.playerDataProxy.GetFinalDiscountByItemId(this.templateid);

        // finalDiscount is a percentage, and 100 means full price with no badge.
        if (finalDiscount == 100)
        {
            this.CloseItemDiscount();
            this.Price = template.Price;
        }
        else
        {
            if (!IsAdType())
            {
                this.OpenItemDiscount();
            }

            // For example, 75 percent of a shop price of 99 gives 74.25, which the int cast
            // truncates to 74.
            float discount = (float)finalDiscount / 100f;

            this.LabelDiscount.text = Utility.GetDiscountText(finalDiscount);
            this.Price = (int)((float)template.Price * discount);
        }
    }

    void OnUse()
    {
        Used = true;
        UpdateUseState();

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_item_use");
        MessageDispatcher.PostMessageWithParam(RSMessageType.CottageItemChoose, this);
    }

    /// <summary>
    /// Buys one unit of this item with coin payment through the shop proxy.
    /// </summary>
    void OnBuy()
    {
        if (!Utility.IsOpen(EVENT_ID.ITEM_CHOOSE_DISABLE))
        {
            return;
        }

        ShopTemplate template = ProxyManager.shopDataProxy.GetTemplateByItemid(this.mTemplate.Id);
        ProxyManager.shopGameDataProxy.Buy(template, 1, PAYMENT_TYPE.COIN);

    }

    void OnCancelUse()
    {
        if (!Utility.IsOpen(EVENT_ID.ITEM_CHOOSE_DISABLE))
        {
            return;
        }

        Used = false;
        UpdateUseState();

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
        MessageDispatcher.PostMessageWithParam(RSMessageType.CottageItemCancel, this);
    }

    void OnClickAd()
    {
        if (!Utility.IsOpen(EVENT_ID.ITEM_CHOOSE_DISABLE))
        {
            return;
        }

        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();

        playerData.ShowAdWithIncentivized(WAY_OF_WATCH.CottageShop);
    }

    public void UpdateUseState()
    {
    }

    /// <summary>
    /// Disables the toggle, shows the disabled button and blacks out the sprites; ad types are
    /// never locked.
    /// </summary>
    public void LockUse()
    {
        if (IsAdType())
        {
            return;
        }

        Locked = true;
        this.Toggle.enabled = false;

        this.ButtonDisable.gameObject.SetActive(true);
        this.ButtonUse.gameObject.SetActive(false);

        this.ButtonDisable.color = Color.black;
        this.ButtonUse.color = Color.black;

        this.ItemPanel.color = Color.black;
    }

    /// <summary>
    /// Reverses LockUse, except entries whose effect value is 99, which are left unchanged.
    /// </summary>
    public void UnLockUse()
    {
        if (this.ItemType == 99)
        {
            return;
        }

        Locked = false;
        this.Toggle.enabled = true;

        this.ButtonDisable.gameObject.SetActive(false);
        this.ButtonUse.gameObject.SetActive(true);

        this.ButtonDisable.color = Color.white;
        this.ButtonUse.color = Color.white;

        this.ItemPanel.color = Color.white;
    }

    /// <summary>
    /// Shows an owned count and hides the buy button, without the discount and price logic in
    /// UpdateItem.
    /// </summary>
    public void ChangeItemCount(int count)
    {
        buy.gameObject.SetActive(false);
        avaliable.SetActive(true);
        countOrPrice.text = "X" + count;
    }

    /// <summary>
    /// Swaps the use and used buttons and the panel sprite; ad types keep their look.
    /// </summary>
    public void SetChoose(bool choose)
    {
        if (IsAdType())
        {
            return;
        }

        use.gameObject.SetActive(!choose);
        used.gameObject.SetActive(choose);


        this.ItemPanel.spriteName = choose ? "btn_plot_popup_choose" : "btn_plot_popup";


    }


    public void SetItemPanelSprite(string spriteName)
    {
        this.ItemPanel.spriteName = spriteName;
    }
}
