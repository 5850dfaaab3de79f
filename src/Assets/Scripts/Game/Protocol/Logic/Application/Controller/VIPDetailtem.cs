/*
 * A list entry for one VIP subscription perk: Init fills the title, description and icon from a
 * VIPSubscriptionTemplate and keeps its Type and Effect for other code to read.
 */
using UnityEngine;
using UNetPkg;

public class VIPDetailtem : MonoBehaviour
{
    [HideInInspector]
    public int Type;

    public UILabel LabelTitle;
    public UILabel LabelDesc;
    public UISprite Icon;

    [HideInInspector]
    public string Effect;

    void Awake () 
	{
	
	}	

    public void Init(UNetPkg.VIPSubscriptionTemplate template)
    {
        LabelTitle.text = Utility.GetString(Utility.GetTextDefineID(template.Title));
        LabelDesc.text = Utility.GetString(Utility.GetTextDefineID(template.Desc));
        this.Type = template.Type;
        if (template.Type == 2)
        {
            LabelDesc.text = string.Format(Utility.GetString(Utility.GetTextDefineID(template.Desc)), template.Effect);
        }
        if (template.Type == 4)
        {
            // For Type 4 the Effect holds two "name,value" pairs split by ';', and only the values
            // fill the placeholders, e.g. "a,10;b,20" gives {0}=10 and {1}=20.
            string[] multiple = template.Effect.Split(';');
            LabelDesc.text = string.Format(Utility.GetString(Utility.GetTextDefineID(template.Desc)), multiple[0].Split(',')[1], multiple[1].Split(',')[1]);
        }
        this.Icon.spriteName = template.Icon;
        this.Effect = template.Effect;
    }
}
