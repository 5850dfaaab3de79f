/// <summary>
/// Holds one payment's result values, and ToString joins them as comma-separated Name:value pairs,
/// e.g. OrderId:a,ProductId:b,Amount:1.99,...
/// </summary>
public class PaymentData
{
    public string OrderId;
    public string ProductId;
    public double Amount;
    public int Currency;
    public int AddCoin;
    public int ChargeStatus;

    public override string ToString()
    {
        return "OrderId:" + OrderId + ",ProductId:" + ProductId + ",Amount:" + Amount + ",Currency:" + Currency + ",AddCoin:" + AddCoin + ",ChargeStatus:" + ChargeStatus;
    }
}
