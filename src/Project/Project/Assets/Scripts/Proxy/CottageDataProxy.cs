using System;
using UNetPkg;
using UnityEngine;

public class CottageDataProxy : FrontTemplateProxy<CottageTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CottageDataProxy"/> class.
    /// </summary>
    public CottageDataProxy() : base("CottageDataProxy")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public CottageTemplate GetTemplateById(int id)
    {
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].ChapterID == id)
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
    public CottageTemplate GetTemplateByIndex(int index)
    {
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }
}
