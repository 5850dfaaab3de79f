/*
 * Detail popup for a shop hero. It shows the hero's info, its gold price after discount and a
 * real-money price, and offers purchase with gold or through in-app purchase. Callers open it and
 * then call Init with a ShopTemplate; only the Hero type fills the panel. Gold purchases go
 * through a UISecondConfirm dialog whose confirm callback buys with coins and closes this panel,
 * while the in-app button calls Purchase directly. The gold label follows GoldOrMoneyChange
 * messages from Start until OnDestroy.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UNetPkg;
using Translation;

public class UIShopItemDetail : UIPanelBase
{
    public const string UIName = "UIShopPOP";
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetSingleton returns null once the panel is
    /// destroyed.
    /// </summary>
    private static UIShopItemDetail _instance;
    public UIGrid btngrid;
    public ShopitemType type;
    public UIHeroInfo info;
    public UIButton btnBack;
    public UIButton ButtonBuyIAP;
    public UIButton btnBuy;
    UNetPkg.ShopTemplate template;
    public UILabel uimoney;
    public UILabel uigold;


    public GameObject BackDark;
    public GameObject ObjClickHero;

    public UILabel LabelPriceGold;
    public UILabel LabelPriceIAP;
    public UISprite SpriteDiscount;
    public UILabel LabelDiscount;
    public override string GetUIName()
    {
        return UIName;
    }

    public static UIShopItemDetail GetSingleton()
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
        // Both the back button and the dark backdrop close the panel.
        EventDelegate.Add(btnBack.onClick, OnClickClose);
        EventDelegate.Add(btnBuy.onClick, OnClickBuy);
        UIEventListener.Get(ObjClickHero).onClick = OnClickHero;
        EventDelegate.Add(ButtonBuyIAP.onClick, OnClickCurrency);
        UIEventListener.Get(BackDark).onClick = OnClickBack;
    }
    void OnDestroy()
    {
        _instance = null;
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
    }
    void Start()
    {
        UpdateCost();
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
    }

    public void Init(UNetPkg.ShopTemplate shop)
    {
        Debug.Log("init");
        template = shop;
        // Re-shown on every Init; the hero case may hide it again based on ownership.
        btnBuy.gameObject.SetActive(true);
        //Init by type
        ShopitemType type = (ShopitemType)shop.Type;
        switch (type)
        {
            case ShopitemType.Hero:

                // An owned hero hides both the gold and the in-app buy buttons.
                var exist = ProxyManager.heroGameDataProxy.Exist(shop.Itemsid, true);
                btnBuy.gameObject.SetActive(!exist);
                ButtonBuyIAP.gameObject.SetActive(!exist);
                info.gameObject.SetActive(true);
                info.InitbyTemplateId(shop.Itemsid);


				// For example, Price 200 with discount 75 shows "150". A discount of 100 shows the
				// full price and hides the badge.
				int discount = ProxyManager.playerDataProxy.GetFinalDiscountByItemId(template.Itemsid);
				float discountvalue = discount / 100f;

				LabelPriceGold.text = (shop.Price * discountvalue).ToString();
                if (discount == 100)
                {
                    CloseItemDiscount();
                }
                else
                {
                    ShowItemDiscount();
					LabelDiscount.text = Utility.GetDiscountText(discount);
                }

                // CurrencyPrice is in hundredths, so 299 gives "USD 2.99". This is used only when
                // the store returns an empty price string.
                float gold = shop.CurrencyPrice / 100f;
                string price = PaymentManager.GetSingleton().GetProductPrice(template.ProductIdentifier);
                if (price != string.Empty)
                {
                    LabelPriceIAP.text = price;
                }
                else
                {
                    LabelPriceIAP.text = "USD " + gold.ToString();
                }

                //discount
                SpriteDiscount.gameObject.SetActive(discount == 100 ? false : true);
                break;
        }

    }
    public void ShowItemDiscount()
    {
        SpriteDiscount.gameObject.SetActive(true);
        LabelDiscount.gameObject.SetActive(true);
    }
    public void CloseItemDiscount()
    {
        SpriteDiscount.gameObject.SetActive(false);
        LabelDiscount.gameObject.SetActive(false);
    }
    /// <summary>
    /// Rechecks ownership for the stored template; Init must have run first.
    /// </summary>
    public void Refresh()
    {
        var exist = ProxyManager.heroGameDataProxy.Exist(template.Itemsid, true);
        btnBuy.gameObject.SetActive(!exist);
        ButtonBuyIAP.gameObject.SetActive(!exist);
    }
    void OnClickHero(GameObject obj)
    {

    }
    void OnClickClose()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }
    void OnClickCurrency()
    {
        ProxyManager.playerDataProxy.Purchase(template.ProductIdentifier,template.CurrencyPrice,template.PropId);
    }
    void OnClickBack(GameObject obj)
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }
    void OnClickBuy()
    {
        // The click sound and the confirm dialog happen only when OpenUI reports success.
        if (UIPanelManager.Instance.OpenUI("UISecondConfirm"))
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click", false, false, false, 120f);
            UISecondConfirm.GetSingleton().Show(TEXT_DEFINES.ID.describe_25, ConfirmByHero);
        }
    }

    /// <summary>
    /// Buys one unit with coin payment and closes the detail panel; the dialog's own closing is
    /// left to UISecondConfirm.
    /// </summary>
    public void ConfirmByHero()
    {
        ProxyManager.shopGameDataProxy.Buy(template, 1, PAYMENT_TYPE.COIN);
        UIPanelManager.Instance.CloseUI(UIShopItemDetail.UIName);
    }
    /// <summary>
    /// Called once in Start and then on every gold or money change message.
    /// </summary>
    public void UpdateCost()
    {
        uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }
}
