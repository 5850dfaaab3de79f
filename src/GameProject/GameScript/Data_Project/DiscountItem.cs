/// <summary>
/// 折扣物体数据结构
/// </summary>
public class DiscountItem
{
    public int ItemId;

    public int Discount;
}
