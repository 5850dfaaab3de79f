/// <summary>
/// Effect of a cottage item (ItemTemplate.effect)
/// </summary>
public enum BagiItemType
{
    GoldAdd = 1,
    PointAdd = 2,
    Good2Perfect = 4,
}
