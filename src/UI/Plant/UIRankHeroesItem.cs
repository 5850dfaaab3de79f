/*
 * Fills one ranking row from a HeroScore. It shortens the name, shows the hero count, adds one
 * icon per listed hero id in ascending order marked true, and then adds icons marked false for
 * each hero template whose Type is not in that list. DestroyItems removes every icon it created.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class UIRankHeroesItem : UIRankItemBase
{
    public UILabel lbl_heroCount;
    public GameObject parent;
    public GameObject heroIconPrefab;
    private List<int> heroIds = new List<int>();
    private List<GameObject> items = new List<GameObject>();
    
    //用于根据关卡实体字段初始化item
    public override void Init<T>(int _ranking, T _data)
    {
        base.Init<T>(_ranking, _data);
        PBMessage.HeroScore heroScore = _data as PBMessage.HeroScore; 
        // Names longer than four characters are cut to four plus an ellipsis; for example,
        // "ABCDEFG" becomes "ABCD…".
        if (!string.IsNullOrEmpty(heroScore.name) && heroScore.name.Length > 4)
        {
            lbl_name.text = heroScore.name.Substring(0, 4) + "…";
        }
        else
        {
            lbl_name.text = heroScore.name;
        }

        lbl_heroCount.text = Utility.GetString(TEXT_DEFINES.ID.GUI_text_316) + heroScore.heroId.Count;

        // AddRange appends, so calling Init again on the same row adds to the ids from the earlier
        // call.
        heroIds.AddRange(heroScore.heroId);
        InitUsersHeroIcon();
        InitUserWithoutHeroIcon();
    }

    void InitUsersHeroIcon()
    {
        if (heroIds == null || heroIds.Count <= 0)
        {
            return;
        }
        heroIds.Sort();
        for (int i = 0; i < heroIds.Count; i++)
        {
            GameObject go = NGUITools.AddChild(parent, heroIconPrefab);
            go.GetComponent<UIRankHeroIconItem>().Init(heroIds[i], true);
            items.Add(go);
        }
    }

    void InitUserWithoutHeroIcon()
    {
		List<UNetPkg.HeroTemplate> userAllHeroData = ProxyManager.heroDataProxy.mData;

        for (int i = 0; i < userAllHeroData.Count; i++)
        {
            int currentHeroType = userAllHeroData[i].Type;
            // Template Type is compared with the score's hero ids, so those ids are hero type
            // values.
            if (!heroIds.Contains(currentHeroType))
            {
                GameObject go = NGUITools.AddChild(parent, heroIconPrefab);
                go.GetComponent<UIRankHeroIconItem>().Init(userAllHeroData[i].Type, false);
                items.Add(go);
            }
        }
    }

    public void DestroyItems()
    {
        items.ForEach(
            go =>
            {
                Destroy(go);
            }
        );
        items = null;
    }
}
