using System;
using UNetPkg;

public class MonsterDataProxy : FrontTemplateProxy<MonsterTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MonsterDataProxy"/> class.
    /// </summary>
    public MonsterDataProxy() : base("MonsterDataProxy")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public MonsterTemplate GetTemplateById(int id)
    {
        // Linear scan matching on Type. If Types repeat, the first entry wins. Null means either
        // no match or an empty list.
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].Type == id)
            {
                return this.mData[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the template by resource name.
    /// </summary>
    /// <param name="name">Resource name.</param>
    public MonsterTemplate GetTemplateByResname(string name)
    {
        // Names are compared with string equality. A null name matches only entries whose
        // Resources is also null.
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].Resources == name)
            {
                return this.mData[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the data count.
    /// </summary>
    public int GetDataCount()
    {
        return this.mData.Count;
    }


    /// <summary>
    /// Gets the index of the template by.
    /// </summary>
    /// <param name="index">Identifier.</param>
    public MonsterTemplate GetTemplateByIndex(int index)
    {
        // Any index at or past the count returns null instead of throwing.
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }
}
