using System;
using UNetPkg;
using UnityEngine;
/// <summary>
/// 音乐节拍数据
/// </summary>
public class MusicBeatProxy : FrontTemplateProxy<MusicBeatTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MusicBeatProxy"/> class.
    /// </summary>
    public MusicBeatProxy() : base("MusicBeatProxy")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public MusicBeatTemplate GetTemplateById(int id)
    {
        // Linear scan on Id. When Ids repeat, the earliest entry wins. Null covers both a miss and
        // an empty list.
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
    public MusicBeatTemplate GetTemplateByIndex(int index)
    {
        // An index at or past Count gives null rather than an exception.
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }
}
