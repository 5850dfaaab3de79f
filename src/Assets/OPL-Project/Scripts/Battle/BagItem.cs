using System;

/// <summary>
/// An item id with its count (battle loot, bag contents)
/// </summary>
[Serializable]
public class BagItem
{
    public int modelId;
    public int count;

    public BagItem(int modelId, int count)
    {
        this.modelId = modelId;
        this.count = count;
    }
}
