/// <summary>
/// Buff type; values match the buff table's Type
/// </summary>
public enum Buffer_Type
{
    GOLD_ADD = 1,
    POINT_ADD = 2,
    HP_ADD = 3,
    GOOD2PERFECT = 4,
}
