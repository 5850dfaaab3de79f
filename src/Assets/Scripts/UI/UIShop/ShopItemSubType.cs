/// <summary>
/// Itemsid of special shop rows
/// </summary>
public enum ShopItemSubType
{
    ADS_SUB = 101,
}
