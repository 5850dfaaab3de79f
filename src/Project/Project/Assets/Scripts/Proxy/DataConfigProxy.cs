using System;
using UNetPkg;
using UnityEngine;

public class DataConfigProxy : FrontTemplateProxy<DataConfigTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DataConfigProxy"/> class.
    /// </summary>
    public DataConfigProxy() : base("DataConfigTemplate")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public DataConfigTemplate GetTemplateById(string id)
    {
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].ID == id)
            {
                return this.mData[i];
            }
        }

        return null;
    }

    public string GetDataConfigByID(DATA_CONFIG_DEFINES.ID id)
    {
        return mData[(int)id].DATA;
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
    public DataConfigTemplate GetTemplateByIndex(int index)
    {
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }
}
