//one gift bag entry: item id and count
public class GiftItemData
{
    /// <summary>
    /// Parsed from one "id,count" pair of a gift bag's DATA string.
    /// </summary>
    public int id;
    public int count;
}
