using System;
using UNetPkg;
using UnityEngine;

public class TalentDataProxy : FrontTemplateProxy<TalentTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TalentDataProxy"/> class.
    /// </summary>
    public TalentDataProxy() : base("TalentTemplate")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public TalentTemplate GetTemplateById(int id)
    {
        // Linear scan on Id. The earliest entry wins on duplicate Ids. Null is returned for a miss
        // or an empty list.
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].Id == id)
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
    public TalentTemplate GetTemplateByIndex(int index)
    {
        // An index equal to or above Count returns null instead of throwing.
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }
}
