/// <summary>
/// Holds a store product's identifier, numeric price, currency and price text with its symbol. The
/// constructor sets all four, and the setters replace each of them except the identifier, which
/// only the constructor sets.
/// </summary>
public class ProductInfo
{
    public string productIdentifier;
    public float price;
    public string currency;
    public string symbolPrice;

    public ProductInfo(string _productIdentifier, float _price, string _currency, string _symbolPrice)
    {
        productIdentifier = _productIdentifier;
        price = _price;
        currency = _currency;
        symbolPrice = _symbolPrice;
    }

    public void SetPrice(float _price)
    {
        price = _price;
    }

    public void SetCurrency(string _currency)
    {
        currency = _currency;
    }

    public void SetSymbolPrice(string _symbolPrice)
    {
        symbolPrice = _symbolPrice;
    }
}
