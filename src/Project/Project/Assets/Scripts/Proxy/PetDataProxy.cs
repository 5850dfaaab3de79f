using System;
using UNetPkg;
using UnityEngine;

/// <summary>
/// 宠物
/// </summary>
public class PetDataProxy : FrontTemplateProxy<PetTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PetDataProxy"/> class.
    /// </summary>
    public PetDataProxy() : base("PetDataProxy")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public PetTemplate GetTemplateById(int id)
    {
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
    public PetTemplate GetTemplateByIndex(int index)
    {
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }
}
