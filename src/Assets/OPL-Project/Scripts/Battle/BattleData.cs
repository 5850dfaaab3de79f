/*
 * Holds one battle's tallies (combo, best combo, perfect, good and miss hits, distance, points)
 * and the items looted during it. Reset must run before InsertBagItem because Reset creates the
 * loot list, and TakeItemToBag later moves each looted stack into the bag data proxy.
 */
global using Logic;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using PblConfig;
using PblTable;

namespace Logic;

[Serializable]
public class BattleData
{
	//連擊
	public int combo = 0;
	//最高連擊
	public int maxCombo = 0;

	//記錄擊中
    public int perfect = 0;
    public int good = 0;
    public int miss = 0;

    //進行距離
    public int distance = 0;
    //分數
    public int point = 0;

    //掉落物
    public List<BagItem> lootItems;

    public static int ttt = 0;

    public void Reset()
    {
        combo = 0;
        maxCombo = 0;

        perfect = 0;
        good = 0;
        miss = 0;
        distance = 0;
        point = 0;

        if (lootItems == null)
        {
            lootItems = new List<BagItem>();
        }

        lootItems.Clear();
    }

    /// <summary>
    /// Merges by modelId: inserting item 5 twice with count 1 leaves one entry with count 2; a new
    /// id appends a new BagItem.
    /// </summary>
    public void InsertBagItem(int itemid, int count = 1)
    {
        for (int i = 0; i < lootItems.Count; i++)
        {
            if (lootItems[i].modelId == itemid)
            {
                lootItems[i].count += count;
                return;
            }
        }
        lootItems.Add(new BagItem(itemid, count));
    }

    /// <summary>
    /// Adds each stack to the bag but leaves lootItems as it is; only Reset empties it.
    /// </summary>
    public void TakeItemToBag()
    {
        for (int i = 0; i < lootItems.Count; i++)
        {
            ProxyManager.bagDataProxy.AddItem(lootItems[i].modelId, lootItems[i].count);
        }
    }
}
