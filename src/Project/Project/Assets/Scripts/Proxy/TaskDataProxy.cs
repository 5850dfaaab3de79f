using System;
using UNetPkg;
using UnityEngine;
/// <summary>
/// 成就模块
/// </summary>
public class TaskDataProxy : FrontTemplateProxy<TaskTemplate>
{
    private int likeTaskcount = 0;
    private int inviteTaskcount = 0;
    /// <summary>
    /// Initializes a new instance of the <see cref="TaskDataProxy"/> class.
    /// </summary>
    public TaskDataProxy() : base("TaskTemplate")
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
    /// 是否存在该任务的模板
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool ExistTemplateById(int id)
    {
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].Id == id)
            {
                return true;
            }
        }
        return false;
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

    public int GetLikeTaskCount()
    {
        if (likeTaskcount > 0)
        {
            return likeTaskcount;
        }
        for (int i = 0; i < this.mData.Count; i++)
        {
            if (this.mData[i].Id > 300000 && this.mData[i].Id < 400000)
            {
                likeTaskcount++;
            }
        }
        return likeTaskcount;
    }

    public int GetInviteTaskCount()
    {
        if (inviteTaskcount > 0)
        {
            return inviteTaskcount;
        }
        for (int i = 0; i < this.mData.Count; i++)
        {
            if (this.mData[i].Id > 200000 && this.mData[i].Id < 300000)
            {
                inviteTaskcount++;
            }
        }
        return inviteTaskcount;
    }

}
