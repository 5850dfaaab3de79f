/*
 * Fills one gift bag reward row and shows the icon on either the hero sprite or the item sprite,
 * depending on the type.
 */
using UnityEngine;

/// <summary>
/// Shop购买礼包里的每一项物品类.
/// </summary>
public class UIBuyGiftBagItem : MonoBehaviour
{
    public UISprite ItemIcon;//物品图标
    public UISprite HeroIcon;

    public UISprite ItemBg;//物品背景框
    public UILabel ItemCount;//物品数量和价格

	public void Init( string _iconName, string _bgName, string _itemCount, GoodType _type = GoodType.Item)
    {
        ItemIcon.spriteName = _iconName;
        ItemBg.spriteName = _bgName;
        // The count label is optional on the prefab; rows without one skip it.
        if (ItemCount != null)
        {
            ItemCount.text = _itemCount;
        }

        if (_type == GoodType.Hero)
        {
            HeroIcon.gameObject.SetActive(true);
            ItemIcon.gameObject.SetActive(false);
            HeroIcon.spriteName = _iconName; 
        }
        else
        {
            HeroIcon.gameObject.SetActive(false);
            ItemIcon.gameObject.SetActive(true);
            ItemIcon.spriteName = _iconName;
        }
    }
}
