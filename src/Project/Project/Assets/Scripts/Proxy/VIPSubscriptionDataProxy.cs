/*
 * Derives the VIP discount, gold bonus and reward values once, in the constructor, from the rows
 * of ProxyManager.VipConfigProxy, so that proxy must already hold its data when this object is
 * created. Rows are read in list order, and each field takes the first suitable Effect value, with
 * the Golden field filled before the Diamond one.
 */
using UnityEngine;
using UNetPkg;

public class VIPSubscriptionDataProxy
{
    public int GoldenVIPDiscount = 0;

    public int DiamondVIPDiscount = 0;

    public int GoldenVIPGoldAdded = 0;

    public int DiamondVIPGoldAdded = 0;

    public string GoldenVIPRewardData = string.Empty;
    public string DiamondVIPRewardData = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="VIPSubscriptionDataProxy"/> class.
    /// </summary>
    public VIPSubscriptionDataProxy()
    {
        for (int i = 0; i < ProxyManager.VipConfigProxy.mData.Count; i++)
        {
            VIPSubscriptionTemplate vipsTemplate = ProxyManager.VipConfigProxy.mData[i];

            // Type 5 rows are discounts: the first fills GoldenVIPDiscount, the second
            // DiamondVIPDiscount, and any further ones are ignored. Because 0 means unset, a row
            // that parses to 0 leaves its slot open for the next row.
            if(vipsTemplate.Type == 5)
            {
                if(this.GoldenVIPDiscount == 0)
                {
                    // int.Parse throws FormatException when Effect is not an integer string.
                    this.GoldenVIPDiscount = int.Parse(vipsTemplate.Effect);
                    
                }
                else if(this.DiamondVIPDiscount == 0)
                {
                    this.DiamondVIPDiscount = int.Parse(vipsTemplate.Effect);
                    
                }
                continue;
            }
            if (vipsTemplate.Type == 4)
            {
                // Only the first type-4 row is kept, and only as DiamondVIPRewardData;
                // GoldenVIPRewardData is not assigned here.
                if (DiamondVIPRewardData == string.Empty)
                {
                    this.DiamondVIPRewardData = vipsTemplate.Effect;
                }
            }
            // Type 2 rows fill the gold bonuses in the same order, Golden first and then Diamond.
            if (vipsTemplate.Type == 2)
            {
                if (this.GoldenVIPGoldAdded == 0)
                {
                    this.GoldenVIPGoldAdded = int.Parse(vipsTemplate.Effect);
                }
                else if (this.DiamondVIPGoldAdded == 0)
                {
                    this.DiamondVIPGoldAdded = int.Parse(vipsTemplate.Effect);
                }
            }
            
        }
        Debug.Log("VIP");
    }

}
