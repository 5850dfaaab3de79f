/*
 * Plain gift bag record holding star, hero, coins, shop id, discount, type and an item list that
 * starts empty.
 */
using System.Collections.Generic;

//a gift bag (DataConfig IDN/IDC/IDB rows)
public class GiftData
{
    public int id;
    public int star;
    public int heroId;
    public int coinCount;
    public int shopId;
    public float discount;
    public GiftBagType type;
    public List<GiftItemData> items = new List<GiftItemData>();
}
