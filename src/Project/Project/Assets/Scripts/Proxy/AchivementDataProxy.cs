using System;
using UNetPkg;
using UnityEngine;
/// <summary>
/// 成就模块
/// </summary>
public class AchivementDataProxy : FrontTemplateProxy<TaskTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AchivementDataProxy"/> class.
    /// </summary>
    public AchivementDataProxy() : base("AchivementDataProxy")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public TaskTemplate GetTemplateById(int id)
    {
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
    public TaskTemplate GetTemplateByIndex(int index)
    {
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }

    public int GetAchivementTemplateCount()
    {
        return GetDataCount();
    }

    public TaskTemplate GetTemplateObj(int index)
    {
        return GetTemplateByIndex(index);
    }
}
