/*
 * Runs the VIP subscription popup. Start fills the benefit texts, swaps the title images for the
 * CN language and subscribes Refresh to the seven-day reward message, which OnDestroy removes.
 * UpdateVIPState shows the expiry time with the purchase button's collider off when the
 * subscription manager grants VIP. Otherwise it shows the gold care card price with the collider
 * on. The purchase click buys that card unless VIP is already held or the price label shows the
 * auto-renewal checking text.
 */
using UnityEngine;
using UNetPkg;

public class UIVIPSubscription : UIPanelBase
{
    public const string UIName = "UIPopup_vip";

    public UIButton back;
    public GameObject BackDark;

    public UIButton ButtonPurchase;

    public UILabel LabelTitleEnergy;
    public UILabel LabelTitleAd;
    public UILabel LabelTitleGold;
    public UILabel LabelTextEnergy;
    public UILabel LabelTextAd;
    public UILabel LabelTextGold;
    public UILabel LabelTextWarning;
    public UILabel LabelTextPrice;

    public UISprite SpriteButton;
    public UISprite SpriteVipTitle;
    public UISprite SpriteVipDesc;

    private static UIVIPSubscription _instance;

    public static UIVIPSubscription GetSingleton()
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

    public override string GetUIName()
    {
        return UIName;
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(Refresh, RSMessageType.Update7DaysReward);
    }

    void Start()
    {
        EventDelegate.Add(back.onClick,onClose);
        EventDelegate.Add(ButtonPurchase.onClick, OnClickPurchase);

        LabelTitleEnergy.text = Utility.GetString(TEXT_DEFINES.ID.describe_30);
        LabelTitleAd.text = Utility.GetString(TEXT_DEFINES.ID.describe_32);
        LabelTitleGold.text = Utility.GetString(TEXT_DEFINES.ID.describe_34);

        LabelTextEnergy.text = Utility.GetString(TEXT_DEFINES.ID.describe_31);
        LabelTextAd.text = Utility.GetString(TEXT_DEFINES.ID.describe_33);
        LabelTextGold.text = Utility.GetString(TEXT_DEFINES.ID.describe_35);

        LabelTextWarning.text = Utility.GetString(TEXT_DEFINES.ID.describe_37);

        // Only CN swaps the title sprites; other languages keep the images set on the prefab.
        if (LanguageManager.GetSingleton().GetLanguageIndex() == (int)LANGUAGE.CN)
        {
            SpriteVipTitle.spriteName = "font_become_vip_cn";
            SpriteVipDesc.spriteName = "font_vip_beatdash_cn";
        }

        UpdateVIPState();
        MessageDispatcher.AddObserver(Refresh, RSMessageType.Update7DaysReward);
    }

    public void CheckingAutoRenewal()
    {
        LabelTextPrice.text = Utility.GetString(TEXT_DEFINES.ID.describe_16);
    }
    public void VIPExpired()
    {
        UpdateVIPState();
    }
    public void UpdateVIPState()
    {
        if (SubscriptionManager.GetSingleton().IsHasVIPPermission())
        {
            SpriteButton.spriteName = "frame_plot_popup_choose";
            SetVIPExpireTime(SubscriptionManager.GetSingleton().time.ToString());
            // Turning off the collider on the sprite's object stops clicks reaching it while VIP
            // is active.
            SpriteButton.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            ShopTemplate item = ProxyManager.shopDataProxy.GetTemplateByType((int)ShopitemType.GoldCareCard);

            // Divides the stored price by 100, so 499 gives 4.99; this value is used only when the
            // store returns no price.
            float price = item.CurrencyPrice / 100.0f;

            string Price = PaymentManager.GetSingleton().GetProductPrice(item.ProductIdentifier);
			// A non-empty store string is shown as is; otherwise the fallback gets a yuan sign for
			// CN and USD for other languages.
			if (Price != string.Empty)
            {
                LabelTextPrice.text = Price;
            }
            else
            {
                if (LanguageManager.GetSingleton().GetLanguageIndex() == (int)LANGUAGE.CN)
                {
                    LabelTextPrice.text = "￥ " + price.ToString();
                }
                else
                {
                    LabelTextPrice.text = "USD " + price.ToString();
                }
            }

            SpriteButton.spriteName = "btn_plot_pop_big";
			SpriteButton.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void SetVIPExpireTime(string time)
    {
        LabelTextPrice.text = time;
    }

    void onBack(GameObject obj)
    {
        Close();
    }

    void onClose()
    {
        Close();
    }

    void OnClickPurchase()
    {
        // CheckingAutoRenewal puts this text in the price label, so while it is shown a click only
        // raises a message and starts no purchase.
        if (LabelTextPrice.text == Utility.GetString(TEXT_DEFINES.ID.describe_16))
        {
            Utility.ShowPopMessage(TEXT_DEFINES.ID.UI_text_218);
            return;
        }

        if (SubscriptionManager.GetSingleton().IsHasVIPPermission())
        {
            return;
        }
		
        ShopTemplate item = ProxyManager.shopDataProxy.GetTemplateByType((int)ShopitemType.GoldCareCard);
        // A missing gold care card template makes the click do nothing.
        if (item != null)
        {
            Debug.Log(item.ProductIdentifier);
            ProxyManager.playerDataProxy.Purchase(item.ProductIdentifier, item.CurrencyPrice, item.PropId);
        }
    }
    void Close()
    {
        // Clears the town's scroll-guide check flag before closing.
        UITown.GetSingleton().CheckScrollGuideFlag = false;
        UIPanelManager.Instance.CloseUI(UIName);
    }

    void OnEnable()
    {
        // Refreshes every time the panel is enabled, so reopening picks up a VIP change made while
        // the panel was hidden.
        Refresh();
        UpdateVIPState();
    }

    void Refresh()
    {
    }

}
