/*
 * Shows a purchasable gift bag popup. Init(id) looks up the gift data and its shop template, fills
 * the discount and price labels, then spawns one row per reward (coins, hero, items) into the
 * grid. The buy button sends a purchase for the stored shopId. The close button asks
 * UIPanelManager to close the panel by UIName. Awake sets the static instance and caches the grid,
 * so Init must come after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 购买礼包
/// </summary>
public class UIBuyGiftBag : UIPanelBase
{ 

    public const string UIName = "UIBuyGiftBag";
    static UIBuyGiftBag _instance = null;

    //预设
    public GameObject GiftItem;

    GiftData giftData;

    //Grid对象
    public Transform Grid;
    UIGrid uiGrid;

    public GameObject BuyBtn;
    UIButton btn_getGift;
    BoxCollider GetGiftBtnCol;
    UISprite sGetGiftBtn;
    int buyGiftbagId;

    public UIButton btn_close;

    public UILabel lbl_price;//美元价格
    public UILabel lbl_discount;//折扣
    int shopId; 

    public static UIBuyGiftBag GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }


    public override string GetUIName()
    {
        return UIName;
    }


	// Use this for initialization
    void Awake()
    {
        base.Awake();
		// The last panel to wake wins; GetSingleton returns null until one has woken.
		_instance = this;

        uiGrid = Grid.GetComponent<UIGrid>();

        btn_getGift = BuyBtn.GetComponent<UIButton>();
        GetGiftBtnCol = BuyBtn.GetComponent<BoxCollider>();
        sGetGiftBtn = BuyBtn.GetComponent<UISprite>();
        EventDelegate.Add(btn_getGift.onClick, OnBuyClick);
        EventDelegate.Add(btn_close.onClick, OnBtnCloseClick);
    }
	
    public void Init(int _buyGiftbagId)
    {
        buyGiftbagId = _buyGiftbagId;
        giftData = ProxyManager.dataConfigDataProxy.GetBuyGiftDataById(_buyGiftbagId);
        shopId = giftData.shopId;
        // discount is a fraction turned into a whole percent by truncation, e.g. 0.25 gives 25.
        lbl_discount.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_292),(int)(giftData.discount*100));
        UNetPkg.ShopTemplate _shopTemplate = ProxyManager.shopDataProxy.GetTemplateById(shopId);
        // CurrencyPrice is in hundredths, so 499 becomes 4.99 for the fallback label.
        float _price =(float)_shopTemplate.CurrencyPrice/ 100;
        string strPrice = PaymentManager.GetSingleton().GetProductPrice(_shopTemplate.ProductIdentifier);
        // Prefers the store's price string; when the store returns an empty string the label falls
        // back to e.g. "USD 4.99".
        if (strPrice != string.Empty)
        { 
            lbl_price.text =  strPrice;
        }
        else
        {
            lbl_price.text = "USD " + _price.ToString(); 
        }
        // Coins pass id 0 and the hero passes count 0, which is how InsitanceGameobject picks the
        // row type; a zero coinCount or heroId adds no row.
        InsitanceGameobject(0, giftData.coinCount);
        InsitanceGameobject(giftData.heroId, 0);

        for (int i=0;i<giftData.items.Count;i++)
        {
            InsitanceGameobject(giftData.items[i].id,giftData.items[i].count);
        }

        uiGrid.Reposition();
    }


    string GetIAPPriceById(int _id)
    {
        string _identifier=ProxyManager.shopDataProxy.GetProductIdentifierByHeroId(_id);
        string price = PaymentManager.GetSingleton().GetProductPrice(_identifier);
        return price;
    }

    string GetCurrencyPriceById(int _id)
    {
        UNetPkg.ShopTemplate _temp= ProxyManager.shopDataProxy.GetTemplateByShopId( _id);
        return ( _temp.CurrencyPrice/100f).ToString();
    }

    void OnBuyClick()
    {
        //根据shopId来请求购买-向服务器请求
        UNetPkg.ShopTemplate _shopTemplate= ProxyManager.shopDataProxy.GetTemplateByShopId(shopId);
        ProxyManager.playerDataProxy.Purchase(_shopTemplate.ProductIdentifier, _shopTemplate.CurrencyPrice, _shopTemplate.PropId);
    }

    public void OnBtnCloseClick()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }


    void InsitanceGameobject(int _id, int _count)
    {
        // Both zero means there is nothing to show.
        if (_id == 0 && _count == 0)
            return; 
        GameObject _itemGameObject = Instantiate(GiftItem) as GameObject;
        _itemGameObject.SetActive(true);
        _itemGameObject.transform.parent = Grid;
        _itemGameObject.transform.localScale = Vector3.one;
        UIBuyGiftBagItem _buyGiftBagItem = _itemGameObject.GetComponent<UIBuyGiftBagItem>();
        if (_id == 0)
        {
            _buyGiftBagItem.Init("gold_level_1", "frame_pay_package01", string.Format("X{0}",_count.ToString()), GoodType.Item);
        }
        else if (_count == 0)
        {
            UNetPkg.HeroTemplate template = ProxyManager.heroDataProxy.GetTemplateById(giftData.heroId);
            // The frame suffix is heroId / 100 with integer division, e.g. hero 203 gives
            // frame_pay_package02; the template's Name holds a numeric text id.
            _buyGiftBagItem.Init(template.NameIcon, "frame_pay_package0"+ giftData.heroId/100, Utility.GetString( (TEXT_DEFINES.ID)(int.Parse(template.Name))), GoodType.Hero);
        }
        else
        {
            _buyGiftBagItem.Init(ProxyManager.itemProxy.GetTemplateById(_id).Icon, "frame_pay_package01", string.Format("X{0}", _count.ToString()), GoodType.Item);
        }
    }

}
