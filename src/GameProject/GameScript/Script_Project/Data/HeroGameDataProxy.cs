/*
 * Wraps the hero list of the saved player data. Init takes the list reference from
 * PlayerDataPrefs, so additions and removals here change that player data's list itself. Heroes
 * carry two flags: Trail for a trial copy and status 1 for the chosen main hero. Exist, AddHero
 * and the trial methods use Trail to keep trial copies apart from owned ones, and changes are
 * announced through MessageDispatcher messages such as HeroChange.
 */
using System.Collections.Generic;

//游戏里英雄数据代理
public class HeroGameDataProxy
{

    //主体相关
    public List<HeroData> heroes;    //英雄列表

    //构造方法
    public HeroGameDataProxy()
    {
        Init();
    }

    //初始化
    public void Init()
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();

        heroes = data.heroes;
    }

    public void ShowHeroExistTip()
    {
        Utility.ShowPopMessage(TEXT_DEFINES.ID.UI_text_205);
    }

    //添加英雄，已经存在则返还部分金币
    public bool AddHero(int templateid, bool change = true, bool pop = false)
    {
        // Ids of zero or below are rejected with no side effects.
        if (templateid <= 0) return false;

        // A duplicate is not added; instead GoldChange receives minus a third of the shop price by
        // integer division, e.g. price 100 gives -33. A hero held only as a trial does not count
        // here, so a permanent copy is added next to it.
        if (Exist(templateid))
        {
            UNetPkg.ShopTemplate shopTemplate = ProxyManager.shopDataProxy.GetTemplateByItemid(templateid);
            ProxyManager.playerDataProxy.GoldChange(-shopTemplate.Price / 3, string.Empty);
            if (pop) ShowHeroExistTip();
            return false;
        }
        heroes.Add(new HeroData(templateid, 1));
        // The rank score post sends all template ids, trial ones included, before the optional
        // HeroChange message.
        SingletonMonoBehaviour<RankManager>.Instance.PostHeroScoreData(SingletonMonoBehaviour<AccountManager>.Instance.UserName, GetUserOwnHeroIds());
        if (change)
            MessageDispatcher.PostMessage(RSMessageType.HeroChange);
        return true;
    }

    //试用结束
    public void TrailOver()
    {
        // Trial flags are cleared first. If a trial hero is in the list, hero 101 becomes main
        // again before the trial entry is removed, and the data is saved either way.
        PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHero = false;
        PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHeroDuration = 0;

        HeroData trailData = ProxyManager.heroGameDataProxy.GetTrailHero();
        if (trailData != null)
        {
            HeroData originData = ProxyManager.heroGameDataProxy.SearchHero(101);
            ProxyManager.heroGameDataProxy.SetMainHero(originData);
            ProxyManager.heroGameDataProxy.DeleteHero(trailData.templateid);
            if (UIHeroAltar.IsInitialized())
            {
                UIHeroAltar.GetSingleton().SetUsedHero();
            }
        }
        Utility.SaveData();
    }

    /// <summary>
    /// 添加体验英雄
    /// </summary>
    /// <param name="templateid"></param>
    /// <returns></returns>
    public bool AddHeroByTrail(int templateid)
    {
        if (templateid <= 0) return false;

        // Rejects the id only if a permanent copy exists; existing trial copies are not checked.
        if (Exist(templateid)) return false;

        HeroData data = new HeroData(templateid, 1);
        data.Trail = 1;
        heroes.Add(data);
        MessageDispatcher.PostMessage(RSMessageType.HeroChange);

        return true;
    }

    //试用英雄
    public void OnTrailHero()
    {
        ProxyManager.shopGameDataProxy.AddNewHeroByTrail(UIHeroAltar.GetSingleton().ShopItemFreeAd.HeroId);
    }

    //判断英雄是否存在
    public bool Exist(int templateid, bool trail = true)
    {
        for (int i = 0; i < heroes.Count; i++)
        {
            HeroData data = heroes[i];
            // With trail true, trial entries (Trail == 1) are skipped; with false, any entry with
            // the template id counts.
            if (trail)
            {
                if (data.templateid == templateid && data.Trail != 1)
                    return true;
            }
            else
            {
                if (data.templateid == templateid)
                    return true;
            }
        }
        return false;
    }

    //删除英雄
    public void RemoveHero(HeroData data)
    {
        heroes.Remove(data);
    }

    //查找英雄
    public HeroData SearchHero(int templateid)
    {
        for (int i = 0; i < heroes.Count; i++)
        {
            if (heroes[i].templateid == templateid)
                return heroes[i];
        }
        return null;
    }

    //获取试用英雄
    public HeroData GetTrailHero()
    {
        for (int i = 0; i < heroes.Count; i++)
        {
            if (heroes[i].Trail == 1)
            {
                return heroes[i];
            }
        }

        return null;
    }

    //删除英雄
    public void DeleteHero(int templateId)
    {
        for (int i = 0; i < heroes.Count; i++)
        {
            // Removes only trial entries of the template; permanent copies stay.
            if (heroes[i].templateid == templateId && heroes[i].Trail == 1)
            {
                heroes.Remove(heroes[i]);
            }
        }
    }

    //删除英雄
    public void DeleteHeroForDebug(int templateId)
    {
        for (int i = 0; i < heroes.Count; i++)
        {
            if (heroes[i].templateid == templateId)
            {
                heroes.Remove(heroes[i]);
            }
        }
    }

    //设置用户喜爱的主角代理
    public void SetMainHero(HeroData data)
    {
        // The old main hero's status is reset before the new one is set, so status 1 stays on a
        // single hero as long as main heroes change only here. The hero is then reloaded, the data
        // saved and two change messages posted.
        HeroData old = GetMainHero();

        if (old != null) old.status = 0;
        data.status = 1;
        OperateManager.GetSingleton().LoadHero();
        Utility.SaveData();
        MessageDispatcher.PostMessage(RSMessageType.MainHeroChange);
        MessageDispatcher.PostMessage(RSMessageType.UsedHero);
    }

    //获取用户喜爱的主角代理
    public HeroData GetMainHero()
    {
        for (int i = 0; i < heroes.Count; i++)
        {
            if (heroes[i].status == 1)
            {
                return heroes[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取用户拥有的英雄
    /// </summary>
    /// <returns></returns>
    public int GetUserOwnHeroCount()
    {
        // Counts trial heroes too.
        return heroes.Count;

    }
    /// <summary>
    /// 获取用户拥有的英雄
    /// </summary>
    /// <returns></returns>
    public List<int> GetUserOwnHeroIds()
    {
        // Returns null only if the list was never assigned. Otherwise it returns a new list of
        // template ids in list order, trial heroes included.
        if (heroes != null)
        {
            List<int> ownHeroIds = new List<int>();
            for (int i = 0; i < heroes.Count; i++)
            {
                ownHeroIds.Add(heroes[i].templateid);
            }
            return ownHeroIds;
        }
        return null;

    }
}
