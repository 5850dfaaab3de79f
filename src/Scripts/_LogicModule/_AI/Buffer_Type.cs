/// <summary>
/// buff 类型, 数值与 buff 表 Type 一致
/// </summary>
public enum Buffer_Type
{
    GOLD_ADD = 1,
    POINT_ADD = 2,
    HP_ADD = 3,
    GOOD2PERFECT = 4,
}
