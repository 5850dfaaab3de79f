using System;
using UNetPkg;
using UnityEngine;

public class TowerDefenceDataProxy : FrontTemplateProxy<TowerDefenceTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TowerDefenceDataProxy"/> class.
    /// </summary>
    public TowerDefenceDataProxy() : base("TowerDefenceDataProxy")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public TowerDefenceTemplate GetTemplateById(int id)
    {
        // Linear scan on Id. The first matching entry wins, and null means no entry matched.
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
    public TowerDefenceTemplate GetTemplateByIndex(int index)
    {
        // An index at or past Count returns null rather than throwing.
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }

    /// <summary>
    /// Gets the template by type.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public TowerDefenceTemplate GetTemplateByType(int id)
    {
        // This compares Id, just as GetTemplateById does, so both methods return the same entry
        // for the same argument.
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].Id == id)
            {
                return this.mData[i];
            }
        }

        return null;
    }
}
