/*
 * Runs the Android VIP subscription popup, where the player picks golden or diamond VIP with two
 * toggles and either buys it or sees the time left on an active subscription. Awake builds one
 * item per configured template id into each grid and sets the duration labels. OnEnable, both
 * toggles and a once-a-second Update all call UpdateState. UpdateState reads the player's VIP type
 * to choose between a price with an enabled buy button and the remaining time with the button
 * disabled. Buying passes the selected SKU's shop template into the player purchase call.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UNetPkg;

public class UIAndroidVIPSubscription : UIPanelBase
{
    public const string UIName = "UIPopup_vip_android";

    public const string STR_BUTTON_SPRITE = "btn_pop_s_green";
    public const string STR_VIP_SPRITE = "frame_plot_popup_choose";

    public UIButton back;
    public GameObject BackDark;

    public UIToggle ToggleGolden;
    public UIToggle TOggleDiamond;

    private static UIAndroidVIPSubscription _instance;

    public UIGrid GoldenVipGrid;
    public UIGrid DiamondVipGrid;

    public UILabel LabelVIPText;
    public UISprite SpriteButton;

    public UIButton ButtonBuy;

    public UILabel LabelGoldenVIPDuration;
    public UILabel LabelDiamondVIPDuration;

    /// <summary>
    /// Seconds gathered since the last refresh; Update refreshes once the count reaches one.
    /// </summary>
    float TimeDelta = 0;

    long day = 0, hour = 0, minute = 0, second = 0, millisecond = 0;

    StringBuilder TimeBuilder = new StringBuilder();

    public static UIAndroidVIPSubscription GetSingleton()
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

        LoadItems(ProxyManager.dataConfigDataProxy.GoldenVIPData, GoldenVipGrid);
        LoadItems(ProxyManager.dataConfigDataProxy.DiamondVIPData, DiamondVipGrid);

		EventDelegate.Add(ToggleGolden.onChange, OnGoldenVIP);
		EventDelegate.Add(TOggleDiamond.onChange, OnDiamondVIP);
        EventDelegate.Add(ButtonBuy.onClick, OnClickBuy);

        // VipDuration index 0 feeds the golden label and index 1 the diamond label, each converted
        // from minutes to days, so the list needs at least two entries.
        string str = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_256), Utility.ConvertDayFromMinutes(ProxyManager.dataConfigDataProxy.VipDuration[0]).ToString());
        LabelGoldenVIPDuration.text = str;

        str = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_256), Utility.ConvertDayFromMinutes(ProxyManager.dataConfigDataProxy.VipDuration[1]).ToString());
        LabelDiamondVIPDuration.text = str;

        GoldenVipGrid.Reposition();
    }

    public void OnGoldenVIP()
    {
        // Refreshes only when this toggle has turned on, so a change to off does nothing here.
        if (ToggleGolden.value)
        {
            UpdateState(true);
        }
    }
    public void OnDiamondVIP()
    {
        if (TOggleDiamond.value)
        {
            UpdateState(true);
        }
    }

    public void OnClickBuy()
    {
        // Any VIP type other than none blocks buying with a message, even when the other tier is
        // selected.
        if (ProxyManager.playerDataProxy.VIPType != (int)VIP_TYPE.NO_VIP)
        {
            Utility.ShowPopMessage(TEXT_DEFINES.ID.GUI_text_259);
            return;
        }

        // The golden toggle decides the SKU; when it is off, the diamond SKU is used.
        string sku = ToggleGolden.value ? ProxyManager.dataConfigDataProxy.VipGoldSKU : ProxyManager.dataConfigDataProxy.VipDiamondSKU;

        ShopTemplate item = ProxyManager.shopDataProxy.GetTemplateByProductIdentifier(sku);
		ProxyManager.playerDataProxy.Purchase(sku, item.CurrencyPrice, item.PropId);
    }

    public int GetVipType()
    {
        return ToggleGolden.value ? (int)VIP_TYPE.GOLDEN_VIP : (int)VIP_TYPE.DIAMOND_VIP;
    }

    void OnEnable()
    {
        UpdateState(true);
    }

    void Update()
    {
        TimeDelta += Time.deltaTime;
        if (TimeDelta >= 1)
        {
            TimeDelta = 0;
            UpdateState(true);
        }
    }

    public void UpdateState(bool setSprite = false)
    {
        // With no VIP, the selected tier's price is shown and the buy button is enabled. With
        // golden or diamond, selecting that same tier shows its remaining time and disables the
        // button, while the other tier shows a price. With both, the golden toggle shows remaining
        // time and the diamond one shows a price.
        if (ProxyManager.playerDataProxy.VIPType == (int)VIP_TYPE.NO_VIP)
        {
            if (setSprite)
            {
                SpriteButton.spriteName = STR_BUTTON_SPRITE;
                ButtonBuy.enabled = true;
            }
            UpdateVIPrice(setSprite);
        }
        else if (ProxyManager.playerDataProxy.VIPType == (int)VIP_TYPE.GOLDEN_VIP)
        {
            if (ToggleGolden.value)
            {
                if (setSprite)
                {
                    SpriteButton.spriteName = STR_VIP_SPRITE;
                    ButtonBuy.enabled = false;
                }
                UpdateVIPExpired();
            }
            else
            {
                UpdateVIPrice(setSprite);
            }
        }
        else if (ProxyManager.playerDataProxy.VIPType == (int)VIP_TYPE.DIAMOND_VIP)
        {
            if (TOggleDiamond.value)
            {
                if (setSprite)
                {
                    SpriteButton.spriteName = STR_VIP_SPRITE;
                    ButtonBuy.enabled = false;
                }
                UpdateVIPExpired();
            }
            else
            {
                UpdateVIPrice(setSprite);
            }
        }
        else if (ProxyManager.playerDataProxy.VIPType == (int)VIP_TYPE.BOTH)
        {
            if (ToggleGolden.value)
            {
                // In this branch changes are made only when the state differs, rather than
                // depending on setSprite.
                if (ButtonBuy.enabled)
                {
                    ButtonBuy.enabled = false;
                }
                if (SpriteButton.spriteName != STR_VIP_SPRITE)
                {
                    SpriteButton.spriteName = STR_VIP_SPRITE;
                }

                UpdateVIPExpired();
            }
            else
            {
                UpdateVIPrice(setSprite);
            }
        }
    }

    public void UpdateVIPExpired()
    {
        TimeBuilder.Remove(0, TimeBuilder.Length);

        // Splits the proxy's remaining time into parts and formats days through seconds;
        // milliseconds are read but not shown.
        Utility.FormatTime(ProxyManager.playerDataProxy.VIPRemainingTime, out day, out hour, out minute, out second, out millisecond);
        Utility.FormatTimeBuilder(TimeBuilder, day, hour, minute, second);

        LabelVIPText.text = TimeBuilder.ToString();
    }
    public void UpdateVIPrice(bool setSprite = false)
    {
        // Both toggles are checked independently, so the diamond price overwrites the golden one
        // if both are on.
        if (ToggleGolden.value)
        {
            if (setSprite)
            {
                SpriteButton.spriteName = STR_BUTTON_SPRITE;
                ButtonBuy.enabled = true;
            }
            UpdateVIPPrice(ProxyManager.dataConfigDataProxy.VipGoldSKU);
        }
        if (TOggleDiamond.value)
        {
            if (setSprite)
            {
                SpriteButton.spriteName = STR_BUTTON_SPRITE;
                ButtonBuy.enabled = true;
            }
            UpdateVIPPrice(ProxyManager.dataConfigDataProxy.VipDiamondSKU);
        }
    }

    public void UpdateVIPPrice(string sku)
    {
        string Price = PaymentManager.GetSingleton().GetProductPrice(sku);

        // With no store price available, falls back to the shop's local price divided by 100 with
        // a USD prefix, so 499 becomes USD 4.99.
        if (Price == string.Empty)
        {
			LabelVIPText.text = "USD " + ProxyManager.shopDataProxy.GetLocalPriceByProductIdentifier(sku) / 100.0f;
        }
        else
        {
            LabelVIPText.text = Price;
        }
    }

    public void LoadItems(List<int> lists, UIGrid parent)
    {
        int length = lists.Count;

        for (int i = 0;  i < length; i++)
        {
			VIPSubscriptionTemplate data = ProxyManager.VipConfigProxy.GetTemplateById (lists [i]);

			// Each entry loads and instantiates the vipItem prefab, parents it under the grid and
			// initializes it with that id's template; Awake then repositions only the golden grid.
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/" + "vipItem"));
            go.transform.parent = parent.transform;
            go.SetActive(true);
            VIPDetailtem item = go.GetComponent<VIPDetailtem>();
            item.Init(data);
        }
    }

    public override string GetUIName()
    {
        return UIName;
    }

    void OnDestroy()
    {

    }

    void Start()
    {
        EventDelegate.Add(back.onClick, onClose);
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
        // Clears the town's scroll-guide check flag before closing the panel.
        UITown.GetSingleton().CheckScrollGuideFlag = false;
        UIPanelManager.Instance.CloseUI(UIName);
    }

    void Refresh()
    {
    }
}
