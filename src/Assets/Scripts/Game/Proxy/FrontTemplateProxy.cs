/*
 * Holds a named list of template records of one type. AddElement appends to mData in insertion
 * order without deduplicating, and subclasses search that list.
 */
using System.Collections.Generic;

/// <summary>
/// 数据资源-前端模板
/// </summary>
public class FrontTemplateProxy<T>
{
    public string mName;
    public List<T> mData;
    public FrontTemplateState mResState;


    public FrontTemplateProxy(string _name)
    {
        this.mName = _name;
        this.mData = new List<T>();
    }

    /// <summary>
    /// 添加模板数据
    /// </summary>
    public void AddElement(T temp)
    {
        this.mData.Add(temp);
    }
}
