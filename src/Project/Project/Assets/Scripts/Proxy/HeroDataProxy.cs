using System;
using UNetPkg;

public class HeroDataProxy : FrontTemplateProxy<HeroTemplate>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="HeroDataProxy"/> class.
    /// </summary>
    public HeroDataProxy() : base("HeroDataProxy")
    {
    }

    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public HeroTemplate GetTemplateById(int id)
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
    public HeroTemplate GetTemplateByIndex(int index)
    {
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }
}
