/*
 * Represents one hero entry that shows either its shop panel or its altar panel depending on sale
 * state. It hides itself when a quality filter does not match.
 */
using UnityEngine;

public class UIHeroItem : MonoBehaviour
{
    public UIAltarItem AlterItem; // Hero base panel

    public UIShopItem ShopHeroItem;

    public int HeroId;

    public int Quality;

    public int Sale;

    public int SortId;
    // Use this for initialization
    void Start()
    {
    }

    public void SetHeroSaleState(HERO_SALE_STATE state)
    {
        if (state == HERO_SALE_STATE.SALE_CAN_BUY)
        {
            ShopHeroItem.gameObject.SetActive(true);
            AlterItem.gameObject.SetActive(false);
        }
        else
        {
            ShopHeroItem.gameObject.SetActive(false);
            AlterItem.gameObject.SetActive(true);
        }
    }

    public void FilterQuality(int quality)
    {
        // The entry stays visible only when the filter equals its Quality exactly.
        this.gameObject.SetActive(quality == this.Quality);
    }

    void OnDestroy()
    {
        
    }
}
