using System;
using UNetPkg;
using System.Collections.Generic;

/// <summary>
/// Unlock模板数据
/// </summary>
public class UnlockTemplateProxy : FrontTemplateProxy<UnlockTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnlockTemplateProxy"/> class.
    /// </summary>
    public UnlockTemplateProxy() : base("UnlockTemplateProxy")
    {
    }

    /// <summary>
    /// 通过ID获得UnlockTemplate
    /// </summary>
    public UnlockTemplate GetTemplateById(int id)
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
    public UnlockTemplate GetTemplateByIndex(int index)
    {
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }

    /// <returns>The template.</returns>
    /// <param name="_unlocktype">Unlocktype.</param>
    /// <param name="_target">Target.</param>
    public UnlockTemplate GetTemplate(UnlockType _unlocktype, int _target)
    {
        for (int i = 0; i < mData.Count; i++)
        {
            if (this.mData[i].Type == (int)_unlocktype && this.mData[i].Target == _target)
            {
                return this.mData[i];
            }
        }
        return null;
    }

    
    public List<UnlockTemplate> GetTemplateByUnlockType(UnlockType type)
    {
        return mData.FindAll(x =>
        {
            return x.Type == (int)type;
        });
    }
}
