/*
 * Wraps the shop template rows held by FrontTemplateProxy and offers linear lookups between shop
 * ids, item ids, prop ids and store product identifiers. InitHeroItemData walks every row once,
 * copies the type-1 rows into HeroItemData, and registers each row's SKU string with the current
 * Android activity through AddSKU. It then asks the activity to query all registered SKUs, so it
 * must run after mData is filled. Each finder returns the first matching row in list order, or
 * null (0 for the price) when nothing matches.
 */
using System;
using UNetPkg;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a shop row's Itemsid with its product identifier for the type-1 rows gathered by
/// InitHeroItemData.
/// </summary>
public class ShopItemData
{
    public int Id;
    public string ProductIdentifier;

    public ShopItemData()
    {
    }

    public string ToString()
    {
        // Id 5 with ProductIdentifier "abc" gives "Id:5,Product:abc".
        return "Id:" + Id + ",Product:" + ProductIdentifier;
    }

}


public class ShopDataProxy : FrontTemplateProxy<ShopTemplate>
{
    /// <summary>
    /// Set only by InitHeroItemData, so it is null until that runs, and each call rebuilds it from
    /// scratch.
    /// </summary>
    public List<ShopItemData> HeroItemData;

    /// <summary>
    /// Initializes a new instance of the <see cref="ShopDataProxy"/> class.
    /// </summary>
    public ShopDataProxy() : base("ShopDataProxy")
    {
    }

    public void InitHeroItemData()
    {
        HeroItemData = new List<ShopItemData>();
        string sku = string.Empty;
        for (int i = 0; i < this.mData.Count; ++i)
        {
            ShopTemplate temp = this.mData[i];
            // Only type-1 rows go into HeroItemData, but every row of any type is still registered
            // as a SKU below.
            if (temp.Type == 1)
            {
                ShopItemData data = new ShopItemData();
                data.Id = temp.Itemsid;
                data.ProductIdentifier = temp.ProductIdentifier;
                HeroItemData.Add(data);
            }
            // Product identifier and Consume are joined by a comma, so the Java side receives both
            // in a single string argument.
            sku = temp.ProductIdentifier + "," + temp.Consume;
            AddSKU(sku);
        }

        // Runs once after the loop so the query covers every SKU added above.
        QuerySkuDetails();
    }
    public void AddSKU(string sku)   
    {
        // Resolves the current Unity activity through UnityPlayer, and the using blocks dispose
        // both JNI wrappers after the call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("AddSKU", sku);
            }
        }
    }

    public void QuerySkuDetails()  
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Takes no arguments and works on the SKUs already handed over through AddSKU.
                jo.CallStatic("QueryWithSkus");
            }
        }
    }

    /// <summary>
    /// Gets the template by type.
    /// </summary>
    /// <param name="type">Type.</param>
    public ShopTemplate GetTemplateByType(int type)
    {
        for (int i = 0; i < this.mData.Count; ++i)
        {
            // Returns the first row of this type, so later rows that share the type are never
            // returned here.
            if (this.mData[i].Type == type)
            {
                return this.mData[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the template by ItemsId.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public ShopTemplate GetTemplateByItemid(int id)
    {
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].Itemsid == id)
            {
                return this.mData[i];
            }
        }

        return null;
    }

    public string GetProductIdentifierByPropId(string id)
    {
        for(int i=0;i<this.mData.Count;++i)
        {
            // String == compares values in C#, so any row with equal PropId text matches.
            if(this.mData[i].PropId == id)
            {
               return  this.mData[i].ProductIdentifier;
            }
        }
        return null;
    }

    public string GetProductIdentifierByHeroId(int _heroId)
    {
        for(int i=0;i<this.mData.Count;++i)
        {
            // Matches on Itemsid, the same field GetTemplateByItemid uses, but returns only the
            // product identifier.
            if(this.mData[i].Itemsid == _heroId)
            {
                return this.mData[i].ProductIdentifier;
            }
        }
        return null;
    }

    public string GetPropIdByProductIdentifier(string identifier)
    {
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].ProductIdentifier == identifier)
            {
                return this.mData[i].PropId;
            }
        }
        return null;
    }

    public float GetLocalPriceByProductIdentifier(string identifier)
    {
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].ProductIdentifier == identifier)
            {
                return this.mData[i].CurrencyPrice;
            }
        }
        // With no match the result is 0, which looks the same as a row whose CurrencyPrice is 0.
        return 0.00f;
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
    public ShopTemplate GetTemplateByIndex(int index)
    {
        // Only the upper bound is checked: an index at or past Count gives null, while a negative
        // one reaches the List indexer, which throws.
        if (index < this.mData.Count)
        {
            return this.mData[index];
        }

        return null;
    }

    /// <summary>
    /// 通过ProductIdentifier获得到的ShopTemplate
    /// </summary>
    /// <returns>The template byidentifier.</returns>
    public ShopTemplate GetTemplateByProductIdentifier(string identifier)
    {
        for (int i = 0; i < this.mData.Count; i++)
        {
            if (this.mData[i].ProductIdentifier == identifier)
                return this.mData[i];
        }
        return null;
    }

    public ShopTemplate GetTemplateById(int id)
    {
        for (int i = 0; i < this.mData.Count; i++)
        {
            if (this.mData[i].Id == id)
                return this.mData[i];
        }
        return null;
    }

    public ShopTemplate GetTemplateByShopId(int _shopId)
    {
        for(int i=0;i<this.mData.Count;i++)
        {
            // Compares against Id just as GetTemplateById does, so both return the same row for
            // the same number.
            if (this.mData[i].Id == _shopId)
                return this.mData[i];
        }
        return null;
    }
}
