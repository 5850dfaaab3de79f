/*
 * Fills one gift-bag slot widget: Init sets the icon and background sprite names and the count and
 * star texts, and shows or hides the mark object.
 */
using UnityEngine;

public class UIChapterGiftBagItem : MonoBehaviour
{
    public UISprite ItemIcon;
    public UISprite ItemBg;
    public UILabel ItemCount;
    public UISprite ItemMark;
    public UILabel StarCount;

    public void Init(string _iconName, string _bgName, string _itemCount, bool _isShow, int _starCount)
    {
        ItemIcon.spriteName = _iconName;
        ItemBg.spriteName = _bgName;
        ItemCount.text = _itemCount;
        ItemMark.gameObject.SetActive(_isShow);
        StarCount.text = _starCount.ToString();
    }
}
