/*
 * Shows one talent's icon and description from its talent template. The template is looked up
 * either from a TalentInfor or from a raw id, and both overloads do the same work.
 */
using UnityEngine;

public class UIProperty : MonoBehaviour
{
    public UISprite icon;
    public UILabel val;
    public bool bigShow;

    public void SetTalent(TalentInfor talent)
    {
        UNetPkg.TalentTemplate t = ProxyManager.talentDataProxy.GetTemplateById(talent.talentId);
        if (icon != null && t != null)
        {
            // With bigShow set, a trailing b is appended, so icon x becomes sprite xb.
            icon.spriteName = t.Icon + (bigShow ? "b" : string.Empty);
        }
        if (val != null && t != null)
        {
            // Desc holds a numeric text id; int.Parse throws if it is not numeric.
            val.text = Utility.GetString((TEXT_DEFINES.ID)int.Parse(t.Desc));
        }
    }

    public void SetTalent(int talent)
    {
        UNetPkg.TalentTemplate t = ProxyManager.talentDataProxy.GetTemplateById(talent);
        if (icon != null && t != null)
        {
            icon.spriteName = t.Icon + (bigShow ? "b" : string.Empty);
        }
        if (val != null && t != null)
        {
            val.text = Utility.GetString((TEXT_DEFINES.ID)int.Parse(t.Desc));
        }
    }
}
