/*
 * A shop slot button that shows an item's icon and localized name, a lock icon and an unlock
 * price. Init fills the button from an item template by id and returns that template. Unlock swaps
 * the button to its unlocked look. Reset clears the id and restores the default icon and name. A
 * click forwards the item to actionCallBack and, only when a callback is set, also requests the
 * shop discount.
 */
using UnityEngine;
using System;

public class UIItem : MonoBehaviour
{
    public int mID;
    public int UDID;
    public UISprite icon;
    public UILabel nameLabel;
    public UIButton btn;
    public Action<UIItem> actionCallBack;

    public int UnlockPrice;

    //Create shop
    public UISprite BgPanel;
    public GameObject GoldPanel;
    public UISprite IconLock;
    public UILabel LabelPrice;

    public UNetPkg.ItemTemplate Init(int templateid)
    {
        mID = templateid;
        UNetPkg.ItemTemplate item = ProxyManager.itemProxy.GetTemplateById(templateid);
        icon.spriteName = item.Icon;
        // The template's Name is a numeric text id parsed into a TEXT_DEFINES.ID; a non-numeric
        // value throws.
        nameLabel.text = Utility.GetString((TEXT_DEFINES.ID)int.Parse(item.Name));
        return item;
    }

    void Start()
    {
        nameLabel.text = Utility.GetString(TEXT_DEFINES.ID.describe_19);
    }

    public void Unlock()
    {
        nameLabel.gameObject.SetActive(true);
        BgPanel.spriteName = "btn_target_plot02";
        btn.normalSprite = "btn_target_plot02";
        GoldPanel.SetActive(false);
        // Unlock renames the icon's atlas before setting the sprite, and it hides the lock and
        // price panel while showing the name and icon.
        icon.atlas.name = "Item_icon";
        icon.spriteName = "icon_plot_choose";
        IconLock.gameObject.SetActive(false);
        icon.gameObject.SetActive(true);
        UpdateLabelName();
    }

    public void UpdateLabelName()
    {
    }

    public void SetSlotPrice(int price)
    {
        UnlockPrice = price;
        LabelPrice.text = price.ToString();
    }

    /// <summary>
    /// NGUI sends this OnClick message when the object's collider is clicked; without a callback,
    /// the click does nothing.
    /// </summary>
    void OnClick()
    {
        if (actionCallBack != null)
        {
            actionCallBack(this);
            ProxyManager.playerDataProxy.RequestShopDiscount();         
        }
    }

    public void Reset()
    {
        this.mID = 0;
        icon.spriteName = "icon_plot_choose";
        nameLabel.text = Utility.GetString(TEXT_DEFINES.ID.describe_19);
    }
}
