/*
 * Fills a pet panel's name label and icon from the pet template looked up by the pet data's
 * template id.
 */
using UnityEngine;

public class UIPetInfo : MonoBehaviour
{
    public UILabel name;
    public UISprite icon;
    public UIProperty prop1;
    public UIProperty prop2;

    public void Init(PetData data)
    {
        UNetPkg.PetTemplate temp = ProxyManager.petDataProxy.GetTemplateById(data.tempalteid);
        name.text = temp.Name;
        icon.spriteName = temp.Icon;
    }
}
