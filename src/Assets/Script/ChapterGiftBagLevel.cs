/// <summary>
/// Bit flags for chapter gift bag levels, combined with OR: Low|Hight is 5.
/// </summary>
[System.Flags]
public enum ChapterGiftBagLevel
{
    None = 0,
    Low = 1,
    Middle = 2,
    Hight = 4,
}
