/// <summary>
/// Buy gift bag offered for an unfinished cottage task, by the task's Task_SubType
/// </summary>
public enum BuyGiftBagType
{
    None = -1,
    Buy_Coin = 5,
    Buy_Perfect = 6,
    Buy_Score = 7,
}
