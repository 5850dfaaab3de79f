/*
 * Fills a reward row from an item template: the icon sprite, the localized name, and the count as
 * "X" followed by the number, e.g. X3.
 */
using UnityEngine;

public class RewardBonusItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel LabelName;
    public UILabel LabelCount;

    public void Init(UNetPkg.ItemTemplate template, int count)
    {
        Icon.spriteName = template.Icon;
        // template.Name must hold an integer text id; int.Parse throws on anything else.
        LabelName.text = Utility.GetString((TEXT_DEFINES.ID)int.Parse(template.Name));
        LabelCount.text = "X" + count;
    }
}
