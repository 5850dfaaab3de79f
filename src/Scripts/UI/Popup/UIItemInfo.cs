/*
 * Popup that shows one shop item and lets the player choose a quantity from 1 to 10 and buy it
 * with coins. Awake records the live instance so other code can reach it through the static
 * accessors, and OnDestroy clears it. Start wires the buttons, and it subscribes to gold and money
 * changes so the gold label stays current. Callers are expected to call InitItem before the popup
 * is used. InitItem loads the item and its discounted unit Price, and each quantity step
 * recomputes the total as Price times the count.
 */
using UnityEngine;

public class UIItemInfo : UIDialogBase
{
    public const string UIName = "UIShopPOPitem";
	
    public UILabel name;
    public UISprite icon;

    public UILabel desctitle;
    public UILabel desc;
    public UIButton back;
    public UIButton buy;
    public UIButton add;
    public UIButton reduce;
    public PowerBar count;
    public UILabel coutLabel;
    public UILabel cost;
    public UILabel uimoney;
    public UILabel uigold;
    UNetPkg.ShopTemplate template;

    public GameObject BackDark;

    public UISprite SpriteItemDiscount;
    public UILabel LabelDiscount;
    public int Price;

    private static UIItemInfo _instance;

    /// <summary>
    /// The quantity persists between calls to InitItem, so a new item opens with the previous
    /// count.
    /// </summary>
    int buyCount = 1;
    int buyMax = 10;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIItemInfo GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        UIDialogBase.AwakeUIDialogBase(this);
        _instance = this;
    }

    /// <summary>
    /// The observer added in Start is removed here so the dispatcher no longer calls into the
    /// destroyed popup.
    /// </summary>
    void OnDestroy()
    {
        _instance = null;
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
    }
	void Start ()
    {
        EventDelegate.Add(back.onClick, onClose);
        EventDelegate.Add(buy.onClick, onBuy);
        EventDelegate.Add(add.onClick, onAdd);
        EventDelegate.Add(reduce.onClick, onReduce);
        UIEventListener.Get(BackDark).onClick = onBack;
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        // Called once right away so the gold label shows the current amount before any change
        // message arrives.
        UpdateCost();
	}

    public void ShowItemDiscount()
    {
        SpriteItemDiscount.gameObject.SetActive(true);
        LabelDiscount.gameObject.SetActive(true);
    }

    public void CloseItemDiscount()
    {
        SpriteItemDiscount.gameObject.SetActive(false);
        LabelDiscount.gameObject.SetActive(false);
    }

    /// <summary>
    /// The shop name and the item description are stored as numeric text ids, which are parsed and
    /// looked up in the localized strings.
    /// </summary>
    public void InitItem(UNetPkg.ShopTemplate _template)
    {
        template = _template;
        UNetPkg.ItemTemplate temp = ProxyManager.itemProxy.GetTemplateById(_template.Itemsid);
        name.text = Utility.GetString( (TEXT_DEFINES.ID)int.Parse(template.Name));
        icon.spriteName = temp.Icon;
        desc.text = Utility.GetString((TEXT_DEFINES.ID)int.Parse(temp.Description));
        coutLabel.text = "X" + buyCount;
        UpdatePriceDiscount(_template);
        cost.text = (Price * buyCount).ToString();
        count.SetValue(buyCount, buyCount, buyMax);
    }

    /// <summary>
    /// When the popup is shown again, the discount is recomputed so it reflects current player
    /// bonuses. The cost label is left as it was.
    /// </summary>
    void OnEnable()
    {
        if (template != null)
        {
            UpdatePriceDiscount(template);
        }
    }

    /// <summary>
    /// The discount is a percentage of the full price, and 100 means no discount. For example, a
    /// price of 200 at 75 becomes 150, while 99 at 75 gives 74.25, which the cast truncates to 74.
    /// </summary>
    void UpdatePriceDiscount(UNetPkg.ShopTemplate _template)
    {
        int priceDiscount = ProxyManager.playerDataProxy.GetFinalDiscountByItemId(template.Itemsid);
        float discountUsed = priceDiscount / 100.0f;
        if (priceDiscount == 100)
        {
            Price = _template.Price;
            CloseItemDiscount();
        }
        else
        {
            Price = (int)(_template.Price * discountUsed);
            ShowItemDiscount();
            LabelDiscount.text = Utility.GetDiscountText(priceDiscount);
        }
    }

    void onBack(GameObject obj)
    {
        Close();
    }

    void onClose()
    {
        Close();
    }

    void Close()
    {
        UIPanelManager.Instance.CloseUI(UIItemInfo.UIName);
    }

    /// <summary>
    /// The total shown is not passed on, only the template, the quantity and the coin payment type.
    /// The popup then closes.
    /// </summary>
    void onBuy()
    {
        ProxyManager.shopGameDataProxy.Buy(template, buyCount, PAYMENT_TYPE.COIN);
        UIPanelManager.Instance.CloseUI(UIItemInfo.UIName);
    }

    /// <summary>
    /// Each change pushes the new count to the bar, the count label and the total, keeping the
    /// three in step.
    /// </summary>
    void onAdd()
    {
        if (buyCount >= buyMax)
            return;
        buyCount++;
        count.SetValue(buyCount, buyCount, buyMax);
        coutLabel.text = "X" + buyCount;
        cost.text = (buyCount * Price).ToString();
    }

    void  onReduce()
    {
        if (buyCount <= 1)
            return;
        buyCount--;
        count.SetValue(buyCount, buyCount,buyMax);
        coutLabel.text = "X" + buyCount;
        cost.text = (buyCount * Price).ToString();
    }

    void UpdateCost()
    {
        uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }
}
