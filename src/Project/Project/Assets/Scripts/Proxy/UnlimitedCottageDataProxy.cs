using System;
using UNetPkg;
using UnityEngine;

/// <summary>
/// 无尽闯关数据-大关数据
/// </summary>
public class UnlimitedCottageDataProxy : FrontTemplateProxy<CottageTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnlimitedCottageDataProxy"/> class.
    /// </summary>
    public UnlimitedCottageDataProxy() : base("UnlimitedCottageDataProxy")
    {
    }

    /// <summary>
    /// 通过大关ID获取对应关卡信息
    /// </summary>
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


    public CottageTemplate GetTemplateByIndex(int index)
    {
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }
        return null;
    }

}
