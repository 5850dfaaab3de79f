/*
 * Drives the energy popup: it shows the player's gold, the energy item's stock or price, and the
 * ad button's look, and it turns clicks into power purchases, item use or a rewarded ad. Start
 * wires the buttons, subscribes to the gold, item, power and open-panel messages, and starts a
 * one-second poll of ad availability. OnEnable repeats the item and ad refresh each time the panel
 * is shown again. Every purchase or use path first checks PowerFull and shows PowerFullTip instead
 * of spending anything. The last awakened instance is exposed as a static singleton.
 */
using UnityEngine;
public class UIEnergyPop : UIPanelBase
{
	/// <summary>
	/// Key the panel manager uses to open and close this popup; GetUIName, Close and OpenEnergyUI
	/// all pass this same value.
	/// </summary>
	public const string UIName = "UIEnergy_potionPOP";
    public UILabel desc;
    public UIButton btnBack;
    public UIButton btnBuy;
    public UILabel uigold;
    public UILabel uimoney;
    public UILabel timeLeft;
    public UIButton powerbuy;
    public UIButton poweruse;
    public UILabel price;
    public UILabel count;
    public UILabel LabelTextAllPower;
    public GameObject BackMask;
    public UILabel LabelPrice;

    public UILabel LabelTextOnePower;
    public UILabel LabelAdText;

    /// <summary>
    /// Set in Awake, so GetSingleton returns null until a popup has awakened, which is what
    /// IsInitialized tests; a later Awake overwrites it.
    /// </summary>
    private static UIEnergyPop _instance;

    public UISprite SpriteButtonAdPanel;
    public UISprite SpriteButtonAdLabel;

    public UIButton ButtonAd;

    public GameObject ItemContainer;
    public GameObject ItemPowerByAd;

    /// <summary>
    /// Set from the OpenEnergyUI message parameter before the panel opens and reset to false in
    /// OnDisable, so it only describes the current showing.
    /// </summary>
    public bool ManualOpen = false;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIEnergyPop GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    /// <summary>
    /// Removes the gold, item and power observers added in Start so the dispatcher does not call
    /// into a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserverWithParam(RefrehsItem, RSMessageType.SingleItemChange);

        MessageDispatcher.RemoveObserver(UpdateEnergyPrice, RSMessageType.PowerChange);
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Runs once per instance, so the per-showing refresh lives in OnEnable. InvokeRepeating finds
    /// UpdateEnergyAd by its name string, starting at once and repeating every second, so renaming
    /// that method stops the poll without a compile error.
    /// </summary>
    void  Start()
    {
        UpdateCost();
        EventDelegate.Add(btnBack.onClick, OnClickBack);
        EventDelegate.Add(btnBuy.onClick, OnClickBuy);
        EventDelegate.Add(powerbuy.onClick, OnPowerBuy);
        EventDelegate.Add(poweruse.onClick, OnPowerUse);

        UIEventListener.Get(BackMask).onClick = OnBackDark;

        EventDelegate.Add(ButtonAd.onClick, OnClickAd);
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.AddObserverWithParam(RefrehsItem, RSMessageType.SingleItemChange);

        MessageDispatcher.AddObserver(UpdateEnergyPrice, RSMessageType.PowerChange);
        MessageDispatcher.AddObserverWithParam(OpenEnergyUI, RSMessageType.OPenEnergyUI);
        // The same PowerCost value is the gold amount that OnClickBuy charges, so the label and
        // the charge stay in step.
        LabelPrice.text = ProxyManager.dataConfigDataProxy.PowerCost.ToString();

        LabelTextOnePower.text = Utility.GetString(TEXT_DEFINES.ID.describe_07);
        LabelAdText.text = Utility.GetString(TEXT_DEFINES.ID.describe_07);

        UpdateItemEnergy();

        UpdateEnergyPrice();
        InvokeRepeating("UpdateEnergyAd", 0, 1.0f);
    }

    /// <summary>
    /// Looks up the energy item's template and counts it in the bag. With stock, the use button and
    /// a count such as "X3" (for 3 items) are shown. Without stock, the buy button and a price are
    /// shown instead. The price is a markup prefix chosen by the item's price type, followed by a
    /// data-config amount whose entry depends on VIP status.
    /// </summary>
    private void UpdateItemEnergy()
    {
        var itemTemplate = ProxyManager.itemProxy.GetTemplateById((int)ITEM_TYPE.ENERGY);

        int itemCount = 0;
        if (itemTemplate == null)
        {
            itemCount = 0;
        }
        else
        {
            itemCount = ProxyManager.bagDataProxy.GetItemCount(itemTemplate.Id);
        }

        desc.text = Utility.GetString(TEXT_DEFINES.ID.describe_18);

        if (itemCount > 0)
        {
            powerbuy.gameObject.SetActive(false);
            poweruse.gameObject.SetActive(true);
            price.gameObject.SetActive(false);
            count.gameObject.SetActive(true);
            count.text = "X" + itemCount;
        }
        else
        {
            powerbuy.gameObject.SetActive(true);
            poweruse.gameObject.SetActive(false);
            price.gameObject.SetActive(true);
            count.gameObject.SetActive(false);
            UNetPkg.ShopTemplate template = Utility.GetItemPrice(itemTemplate.Id);
            if(ProxyManager.playerDataProxy.IsActivateVIP())
            {
                price.text = (itemTemplate.PriceType == (int)PriceType.Gold ? "[#001]" : "[#011]") + ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.POWER_FULL_GOLD_NEED_VIP);
            }

            else
            {
                price.text = (itemTemplate.PriceType == (int)PriceType.Gold ? "[#001]" : "[#011]") + ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.POWER_FULL_GOLD_NEED);
            }

        }
    }

    /// <summary>
    /// Full energy greys the ad button out before availability is even asked. Otherwise the
    /// availability check, called with false, decides the look.
    /// </summary>
    private void UpdateEnergyAd()
    {
        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (ProxyManager.playerDataProxy.PowerFull())
        {
            DisableAd();
            return;
        }
        
        if (!playerData.IsAdAvaliable(WAY_OF_WATCH.Energy, false))
        {
            DisableAd();

        }
        else
        {
            EnableAd();
        }
    }

    /// <summary>
    /// Clears the manual-open flag so the next showing starts from false unless OpenEnergyUI sets
    /// it again.
    /// </summary>
    void OnDisable()
    {
        ManualOpen = false;
    }

    /// <summary>
    /// Closes the popup the same way Close does, but also plays the back sound effect.
    /// </summary>
    public void CloseEnergyUIAutomaticly()
    {
        UIPanelManager.Instance.CloseUI(UIName);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Back", false, false, false, 120f);
    }

    private void UpdateEnergyPrice()
    {
    }

    public int GetEnergyPrice()
    {
        return 0;
    }

    void OnClickBack()
    {
        Close();
    }

    /// <summary>
    /// Refreshes the price, item and ad views on every showing, because bag, gold and ad state can
    /// change while the panel is hidden.
    /// </summary>
    void OnEnable()
    {
        UpdateEnergyPrice();
        UpdateItemEnergy();
        UpdateEnergyAd();
    }
    /// <summary>
    /// Only the red component of the two button sprites changes; the button stays clickable, which
    /// is why OnClickAd repeats its own checks.
    /// </summary>
    public void DisableAd()
    {
        SpriteButtonAdLabel.red = 0;
        SpriteButtonAdPanel.red = 0;
    }

    public void EnableAd()
    {
        SpriteButtonAdLabel.red = 255;
        SpriteButtonAdPanel.red = 255;
    }

    void OnBackDark(GameObject obj)
    {
        Close();
    }

    void Close()
    {
        UIPanelManager.Instance.CloseUI(UIEnergyPop.UIName);
    }

    /// <summary>
    /// Full energy shows the tip and charges nothing. The sounds, the power change and the
    /// analytics event all happen only when ProcessCost reports that the PowerCost gold was taken.
    /// </summary>
    void OnClickBuy()
    {
        if (ProxyManager.playerDataProxy.PowerFull())
        {
            PowerFullTip();
            return;
        }

        if (ProxyManager.playerDataProxy.ProcessCost(PriceType.Gold, ProxyManager.dataConfigDataProxy.PowerCost,true))
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Buy", false, false, false, 120f);
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_item_use", false, false, false, 120f);
            ProxyManager.playerDataProxy.PowerChange(-1, true);
            GameAnalyticsManager.GetSingleton().OnPower(new string[] { "道具", "金币"});
        }
    }

    public void UpdateCost()
    {
        uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }

    public void UpdateRecoverEnergyTime(object obj)
    {
        timeLeft.text = (string)obj;
    }

    /// <summary>
    /// The dispatched parameter is cast to bool, so a non-bool payload throws before the panel
    /// opens. The flag is set before OpenUI.
    /// </summary>
    public void OpenEnergyUI(object manual)
    {
        ManualOpen = (bool)manual;
        UIPanelManager.Instance.OpenUI(UIEnergyPop.UIName);
    }

    void OnPowerBuy()
    {
        ProxyManager.shopGameDataProxy.BuyItem((int)ITEM_TYPE.ENERGY);
    }

    /// <summary>
    /// Rechecks full energy and ad availability (this time passing true) at click time, because the
    /// one-second poll may be out of date.
    /// </summary>
    void OnClickAd()
    {
        if (ProxyManager.playerDataProxy.PowerFull())
        {
            PowerFullTip();
            return;
        }

        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();

        if (playerData.IsAdAvaliable(WAY_OF_WATCH.Energy,true))
        {
            playerData.ShowAdWithIncentivized(WAY_OF_WATCH.Energy);
        }
    }

    /// <summary>
    /// The on-screen count is not changed here; it updates through RefrehsItem when a
    /// SingleItemChange message for the energy item id arrives.
    /// </summary>
    void OnPowerUse()
    {
        if (ProxyManager.playerDataProxy.PowerFull())
        {
            PowerFullTip();
            return;
        }

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_item_use", false, false, false, 120f);
        ProxyManager.bagDataProxy.UseItem((int)ITEM_TYPE.ENERGY);
    }

    /// <summary>
    /// Shows the energy-full text in a confirm popup with no callbacks and plays the click sound.
    /// </summary>
    public void PowerFullTip()
    {
        UIUtility.PopupConfirm(Utility.GetString(TEXT_DEFINES.ID.energy_full), (System.Action)null, false, 1f, (System.Action)null);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click", false, false, false, 120f);
    }

    /// <summary>
    /// The parameter must be a boxed int item id. Only the energy item, with a known template,
    /// updates the stock and price widgets; all other ids are ignored.
    /// </summary>
    void RefrehsItem(object param)
    {
        int itemId = (int) param;

        var itemTemplate = ProxyManager.itemProxy.GetTemplateById(itemId);
        if (itemTemplate != null && itemId == (int)ITEM_TYPE.ENERGY)
        {
            int itemCount = ProxyManager.bagDataProxy.GetItemCount(itemId);

            if (itemCount > 0)
            {
                powerbuy.gameObject.SetActive(false);
                poweruse.gameObject.SetActive(true);
                price.gameObject.SetActive(false);
                count.gameObject.SetActive(true);
                count.text = "X" + itemCount;
            }
            else
            {
                powerbuy.gameObject.SetActive(true);
                poweruse.gameObject.SetActive(false);
                price.gameObject.SetActive(true);
                count.gameObject.SetActive(false);
                UNetPkg.ShopTemplate template = Utility.GetItemPrice(itemTemplate.Id);
                // On this path the price comes from the shop template's Price, not from the
                // data-config amounts that UpdateItemEnergy uses, and VIP status is not checked.
                price.text = (itemTemplate.PriceType == (int)PriceType.Gold ? "[#001]" : "[#011]") + template.Price;
            }
        }
    }
}
