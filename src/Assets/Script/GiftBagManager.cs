/*
 * Decides when gift bag panels open and what they hold, records which rewards the player has
 * claimed, and hands out the contents. Chapter gift bags are tiered by the chapter's star count in
 * the current difficulty: GetChapterGiftBagLevel turns stars and saved claim keys into
 * ChapterGiftBagLevel flags, and ChapterGiftBagGot stores one key per claimed tier. Facebook and
 * share bags parse a task template's Award string into GiftData and pass it to a UI panel along
 * with a claim callback. Buy prompts read the current cottage's task list, per-level death counts
 * and a running prompt counter held in PlayerDataPrefs player data, and IsShowBuyGiftBagHero
 * leaves taskHeroId set for ShowBuyGiftBagHero to read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Death counter for one level in one difficulty. SaveLevelDieCount creates it at 1 and increments
/// it on later deaths, and IsShowBuyGiftBagDie compares it with the configured threshold.
/// </summary>
[System.Serializable]
public class LevelDieCount
{
    public int level;//关卡
    public int dieCount;//死亡次数
    public DIFFICULTY_MODE mode;
}

[System.Serializable]
public class CottageShowGiftbagCount
{
    public int cottageId;
    public int count;//在当前关卡弹出提示购买的次数
    public DIFFICULTY_MODE mode;
}

/// <summary>
/// Singleton through which the gift bag panels are opened. Claims, death counts and the prompt
/// counter live in PlayerDataPrefs and the ProxyManager proxies; this class's own fields only cache
/// the current cottage's task ids and the hero found by the last hero check.
/// </summary>
public class GiftBagManager : SingletonMonoBehaviour<GiftBagManager>
{
    /// <summary>
    /// Star thresholds for the chapter tiers: 13 or 14 stars offers Low, 15 to 17 adds Middle, and
    /// exactly 18 adds High. Any count outside 13 to 18 gives None.
    /// </summary>
    public const int LowGiftBagStarsCount = 13;
    public const int MiddleGiftBagStarsCount = 15;
    public const int HightGiftBagStarsCount = 18;

    /// <summary>
    /// Id treated as gold. IsCoin matches it, IsHero uses it as the exclusive upper bound for hero
    /// ids, and InitGiftBag(TaskData) compares award ids against the literal "1000".
    /// </summary>
    public const int COIN_ID = 1000; //内部金币 id

    //回调：用于章节任务领取了礼包后要更新相应任务UI
    public System.Action<int> OnGotChapterGiftBag;

    /// <summary>
    /// Only Newcommer opens a panel; the chapter and Buy cases fall through without opening
    /// anything.
    /// </summary>
    public void ShowGiftBagPanel(GiftBagType _type, System.Action _callback = null)
    {
        switch (_type)
        {
            case GiftBagType.Newcommer:
                UIPanelManager.Instance.OpenUI("UINewcommerGiftBag");
                // The callback is added to the panel's close event with +=, so it runs when the
                // close button is clicked. Each call adds another subscription on the same
                // singleton panel.
                UINewCommerGiftBag.GetSingleton().OnCloseBtnOnClick += _callback;
                break;
            case GiftBagType.chapter:
                break;
            case GiftBagType.Buy:
                break;
        }
    }

    /// <summary>
    /// Opens the chapter panel with the chapter's configured gift, whether any tier is claimable,
    /// whether all three tiers are already claimed, and the pending tier flags. The flags are
    /// computed once here and captured by the claim callback, so the tiers recorded are the ones
    /// that were shown even if the stars change while the panel is open.
    /// </summary>
    public void ShowChapterGiftBag(int _chapterIndex)
    {
        UIPanelManager.Instance.OpenUI("UIChapterGiftBag");
        GiftData giftData = ProxyManager.dataConfigDataProxy.GetChapterGiftDataById(_chapterIndex);
        bool isCanGet = IsChapterGiftBagCanGet(_chapterIndex);
        bool isGot = IsChapterGiftBagGot(_chapterIndex);
        ChapterGiftBagLevel level = GetChapterGiftBagLevel(_chapterIndex);
        UIChapterGiftBag.GetSingleton().Init(_chapterIndex, giftData, isCanGet, isGot, level, () =>
        {
            // Records every tier flag set in level as claimed, then posts
            // GotChapterOrNewCommerGiftBag with the chapter index.
            ChapterGiftBagGot(_chapterIndex, level);
			MessageDispatcher.PostMessageWithParam(RSMessageType.GotChapterOrNewCommerGiftBag, _chapterIndex);
        });
    }

    /// <summary>
    /// Hero template id written as a side effect of IsShowBuyGiftBagHero and read by
    /// ShowBuyGiftBagHero right after it. It holds the Condition of the last HeroSpecify task
    /// examined.
    /// </summary>
    int taskHeroId;
    /// <summary>
    /// Task ids of the current cottage, rebuilt by InitCottageTaskIds before each hero or buy-type
    /// check. A position in this list is the task index that is passed to
    /// CottageData.IsTaskSuccess.
    /// </summary>
    List<int> taskIds = new List<int>();
    /// <summary>
    /// A hero gift bag for a required hero the player lacks takes priority. Otherwise the generic
    /// buy bag opens when the prompt counter is a nonzero multiple of the configured interval, and
    /// the counter is incremented after the check. With an interval of 3, the counts checked are 0,
    /// 1, 2, 3, so the bag shows on the 4th, 7th and 10th pass through this branch. The counter
    /// does not change when the hero bag shows.
    /// </summary>
    public void ShowBuyGiftBagHero(int _cottageid)
    {
        if (IsShowBuyGiftBagHero())
        {
            UIPanelManager.Instance.OpenUI("UIBuyGiftBag");
            UIBuyGiftBag.GetSingleton().Init(taskHeroId);
        }
        else
        {
            if (IsShowBuyGiftBagExcludeHeroAndDie())
            {
                ShowBuyGiftBag();
            }
            SaveCottageShowGiftbagCount();
        }
    }

    /// <summary>
    /// Chooses the panel from the first unfinished cottage task whose subtype is a BuyGiftBagType
    /// value. The coin, perfect and score types each open UIBuyGiftBag with their own configured
    /// gift id, and None only logs an error.
    /// </summary>
    public void ShowBuyGiftBag()
    {
        BuyGiftBagType type = GetBuyGiftBagType();
        switch (type)
        {
            case BuyGiftBagType.Buy_Coin:
                UIPanelManager.Instance.OpenUI("UIBuyGiftBag");
                UIBuyGiftBag.GetSingleton().Init(ProxyManager.dataConfigDataProxy.GetBuyGiftBagCoinId());
                break;
            case BuyGiftBagType.Buy_Perfect:
                UIPanelManager.Instance.OpenUI("UIBuyGiftBag");
                UIBuyGiftBag.GetSingleton().Init(ProxyManager.dataConfigDataProxy.GetBuyGiftBagPerfectId());
                break;
            case BuyGiftBagType.Buy_Score:
                UIPanelManager.Instance.OpenUI("UIBuyGiftBag");
                UIBuyGiftBag.GetSingleton().Init(ProxyManager.dataConfigDataProxy.GetBuyGiftBagScoreId());
                break;

            default:
                Debug.LogError("GiftBagType.None!!!!");
                break;
        }

    }

    /// <summary>
    /// Opens the death-triggered buy bag once the recorded death count for this id in the current
    /// difficulty reaches ShowBuyGiftBagDieCount. The id is matched against the level field of the
    /// LevelDieCount records.
    /// </summary>
    public void ShowBuyGiftDie(int _cottage)
    {
        if (IsShowBuyGiftBagDie(_cottage))
        {
            UIPanelManager.Instance.OpenUI("UIBuyGiftBag");
            UIBuyGiftBag.GetSingleton().Init(ProxyManager.dataConfigDataProxy.GetBuyGiftBagDieId());
        }
    }
	
	/// <summary>
    /// 由于新需求不再是任务弹窗,故用以下方法另行打开FB礼包界面
    /// </summary>
    /// <param name="_taskData">fb礼包</param>
    public void ShowFacebookLikeGiftBag(TaskData _taskData)
    {
        UIPanelManager.Instance.OpenUI("UIGiftBagPanel");
        // giftData is null when no task template matches taskId, and it is passed on to the panel
        // unchanged.
        GiftData giftData = InitGiftBag( _taskData );
        // Claimable once the Facebook like count reaches the task's target value. The claimed
        // state is tracked separately by task id.
        bool isCanGet = SingletonMonoBehaviour<FaceBookManager>.Instance.GetLikeCount() >= _taskData.taskTargetVal;
        bool isGot = ProxyManager.playerDataProxy.IsFacebookGiftBagGot( _taskData.taskId );
        UIGiftBagPanel.GetSingleton().Init(giftData, isCanGet, isGot, () =>
        {
            // The claim callback marks the task id as claimed and then posts GotFBGiftBag.
            ProxyManager.playerDataProxy.FacebookGiftBagGot(_taskData.taskId);
			MessageDispatcher.PostMessage(RSMessageType.GotFBGiftBag);
        });
    }

    /// <summary>
    /// 由于新需求不再是任务弹窗,故用以下方法另行打开FB礼包界面
    /// </summary>
    /// <param name="_taskData">fb礼包</param>
    public void ShowFacebookInviteGiftBag(TaskData _taskData)
    {
        UIPanelManager.Instance.OpenUI("UIGiftBagPanel");
        GiftData giftData = InitGiftBag( _taskData );
        // Same flow as ShowFacebookLikeGiftBag, but the invite count is compared against the
        // target.
        bool isCanGet = SingletonMonoBehaviour<FaceBookManager>.Instance.GetInviteCount() >= _taskData.taskTargetVal;
        bool isGot = ProxyManager.playerDataProxy.IsFacebookGiftBagGot( _taskData.taskId );
        UIGiftBagPanel.GetSingleton().Init(giftData, isCanGet, isGot, () =>
        {
            ProxyManager.playerDataProxy.FacebookGiftBagGot(_taskData.taskId);
			MessageDispatcher.PostMessage(RSMessageType.GotFBGiftBag);
        });
    }

    /// <summary>
    /// True only while the newcomer bag is unclaimed and the player guide flow has ended.
    /// </summary>
    public bool IsNewCommerGiftBagCanGot() {
        return !ProxyManager.playerDataProxy.IsGotNewcommerGiftBag() && PlayerGuideManager.GetSingleton().IsGuideFlowEnd();
    }

    public void ShowShareGiftBag(UNetPkg.TaskTemplate _taskData)
    {
        UIPanelManager.Instance.OpenUI("UIGiftBagPanel");
        GiftData giftData = InitGiftBag( _taskData );
        // Claimable after a share has been recorded and before its reward is taken. Once
        // GotFacebookShareReward runs, isCanGet becomes false and isGot becomes true.
        bool isCanGet = ProxyManager.playerDataProxy.IsFacebookShare() && !ProxyManager.playerDataProxy.IsGotFacebookShareReward();
        bool isGot = ProxyManager.playerDataProxy.IsGotFacebookShareReward();
		
		UIGiftBagPanel.GetSingleton().Init(giftData, isCanGet, isGot, () =>
        {
            // Order in the callback: mark the task claimed, grant the parsed contents, then set
            // the share reward flag that the two checks above read.
            ProxyManager.playerDataProxy.FacebookGiftBagGot(_taskData.Id);
			SingletonMonoBehaviour<GiftBagManager>.Instance.GotGiftBagAward(giftData);
			ProxyManager.playerDataProxy.GotFacebookShareReward();
        });
    }

    /// <summary>
    /// Grants the configured newcomer gift directly, with no panel. Only the first item entry is
    /// granted, so items needs at least one entry, and coinCount goes to GoldChange negated, the
    /// same sign used for coin awards elsewhere in this class. It then sets the claimed flag and
    /// saves.
    /// </summary>
    public void GetNewcomerGiftBag()
    {
        GiftData giftData = ProxyManager.dataConfigDataProxy.GetNewcommerGiftData();
        ProxyManager.bagDataProxy.AddItem(giftData.items[0].id, giftData.items[0].count);
        ProxyManager.playerDataProxy.GoldChange(-giftData.coinCount, "新手礼包");
        ProxyManager.playerDataProxy.GotNewcommerGiftBag();
        Utility.SaveData();
    }

    /// <summary>
    /// Parses the template's Award string: entries are separated by ';' and each entry is id,count
    /// separated by ','. Ids 0 and 9999 are skipped, 1000 sets coinCount, ids 101 to 999 set
    /// heroId, and anything else becomes an item. Example: "1000,50;205,1;3001,2" gives 50 coins,
    /// hero 205 and item 3001 x2. A later coin or hero entry overwrites an earlier one, and null is
    /// returned when the template id is unknown.
    /// </summary>
    private GiftData InitGiftBag(TaskData _taskData)
    {
        UNetPkg.TaskTemplate tempTask = ProxyManager.taskProxy.GetTemplateById(_taskData.taskId);
        if (tempTask == null)
        {
            return null;
        }
        GiftData giftData = new GiftData();
        string[] awards = tempTask.Award.Split(';');

        for (int i = 0; i < awards.Length; i++)
        {
            string[] award = awards[i].Split(',');

            if (award[0] == "0" || award[0] == "9999")
            {
                continue;
            }
            if (award[0] == "1000")
            {
                giftData.coinCount = int.Parse(award[1]);
            }
            else if (IsHero(int.Parse(award[0])))
            {
                giftData.heroId = int.Parse(award[0]);
            }
            else
            {
                giftData.items.Add(new GiftItemData()
                {
                    id = int.Parse(award[0]),
                    count = int.Parse(award[1])
                });
            }
        }

        // Only FacebookInvite and FacebookLike set a type; other subtypes keep GiftData's default.
        if (_taskData.type == Task_SubType.FacebookInvite)
        {
            giftData.type = GiftBagType.FbInvite;
        }
        else if (_taskData.type == Task_SubType.FacebookLike)
        {
            giftData.type = GiftBagType.FbLike;
        }

        return giftData;
    }

    /// <summary>
    /// 初始化礼包数据
    /// </summary>
    /// <param name="_taskTemplate">服务端任务数据模板</param>
    /// <returns>礼包数据</returns>
    public GiftData InitGiftBag(UNetPkg.TaskTemplate _taskTemplate)
    {
        if (_taskTemplate == null)
        {
            return null;
        }

        GiftData giftData = new GiftData();
        string[] awards = _taskTemplate.Award.Split(';');
        for (int i = 0; i < awards.Length; i++)
        {
            string[] award = awards[i].Split(',');
            if (i < 2)
            {
                giftData.items.Add(new GiftItemData()
                    {
                        id = int.Parse(award[0]),
                        count = int.Parse(award[1])
                    });
            }
            else
            {
                giftData.coinCount = int.Parse(award[1]);
            }
        }

        // Subtype FacebookShare marks the bag as FbShare; other subtypes keep the default type.
        if (_taskTemplate.Subtype == (int)Task_SubType.FacebookShare)
        {
            giftData.type = GiftBagType.FbShare;
        }

        return giftData;
    }

    /// <summary>
    /// 获取礼包里的内容
    /// </summary>
    public void GotGiftBagAward(GiftData _giftData)
    {
        ProxyManager.playerDataProxy.GoldChange(-_giftData.coinCount,string.Empty);
        for (int i = 0; i < _giftData.items.Count; i++)
        {
            ProxyManager.bagDataProxy.AddItem(_giftData.items[i].id, _giftData.items[i].count);
        }

        ProxyManager.heroGameDataProxy.AddHero(_giftData.heroId, true, true);
    }

    /// <summary>
    /// 获取章节礼包
    /// </summary>
    public void GotChapterGiftBagAward(GiftData _giftData, ChapterGiftBagLevel _level)
    {
        if (IsChapterGiftBagLowLevel(_level))
        {
            AddGiftBagAward(_giftData.items[0].id, _giftData.items[0].count);
        }
        if (IsChapterGiftBagMiddleLevel(_level))
        {
            AddGiftBagAward(_giftData.items[1].id, _giftData.items[1].count);
        }
        if (IsChapterGiftBagHighLevel(_level))
        {
            AddGiftBagAward(_giftData.items[2].id, _giftData.items[2].count);
        }
    }

    /// <summary>
    /// Routes one reward by id, checked in this order: hero ids 101 to 999, coin 1000, VIP 1001,
    /// and otherwise a bag item. The VIP branch ignores count: it starts the trial and shows
    /// GUI_text_288 with the third VipDuration value passed through ConvertDayFromMinutes.
    /// </summary>
    public void AddGiftBagAward(int _id, int _count)
    {
        if (IsHero(_id))
        {
            ProxyManager.heroGameDataProxy.AddHero(_id, true, true);
        }
        else if (IsCoin(_id))
        {
            ProxyManager.playerDataProxy.GoldChange(-_count,string.Empty);
        }
        else if (IsVIP(_id))
        {
            ProxyManager.playerDataProxy.TrailVIP();
            Utility.ShowPopMessage(TEXT_DEFINES.ID.GUI_text_288, Utility.ConvertDayFromMinutes(ProxyManager.dataConfigDataProxy.VipDuration[2]).ToString());
        }
        else
        {
            ProxyManager.bagDataProxy.AddItem(_id, _count);
        }
    }
    public bool IsHero(int _id)
    {
        // Hero ids are those strictly between 100 and COIN_ID, that is 101 to 999.
        return _id > 100 && _id != COIN_ID && _id < COIN_ID;
    }
    public bool IsVIP(int _id)
    {
        // 1001 is handled as VIP, and it falls outside both the hero range and the coin id.
        return _id == 1001;
    }
    public bool IsCoin(int _id)
    {
        return _id == COIN_ID;
    }

    /// <summary>
    /// 当前章节礼包是否可以获得
    /// </summary>
    public bool IsChapterGiftBagCanGet(int _chapter)
    {
        ChapterGiftBagLevel chapterLevel = GetChapterGiftBagLevel(_chapter);
        if (chapterLevel == ChapterGiftBagLevel.None)
        {
            return false;
        }
        if (IsChapterGiftBagLowLevel(chapterLevel) || IsChapterGiftBagMiddleLevel(chapterLevel) || IsChapterGiftBagHighLevel(chapterLevel))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Bit tests on ChapterGiftBagLevel. A combined value such as Low | Middle passes both the Low
    /// test and the Middle test.
    /// </summary>
    public bool IsChapterGiftBagLowLevel(ChapterGiftBagLevel _level)
    {
        return (_level & ChapterGiftBagLevel.Low) == ChapterGiftBagLevel.Low;
    }

    public bool IsChapterGiftBagMiddleLevel(ChapterGiftBagLevel _level)
    {
        return (_level & ChapterGiftBagLevel.Middle) == ChapterGiftBagLevel.Middle;
    }

    public bool IsChapterGiftBagHighLevel(ChapterGiftBagLevel _level)
    {
        return (_level & ChapterGiftBagLevel.Hight) == ChapterGiftBagLevel.Hight;
    }
    /// <summary>
    /// Stars are counted for the current difficulty. The result holds the unclaimed tiers up to the
    /// earned one, and only when the already-claimed tiers form a prefix in the order Low, Middle,
    /// High. Examples: 16 stars with Low claimed gives Middle; 18 stars with nothing claimed gives
    /// all three; 14 stars with Low claimed, 16 stars with Middle claimed but not Low, or 19 stars
    /// gives None.
    /// </summary>
    public ChapterGiftBagLevel GetChapterGiftBagLevel(int _chapter)
    {
        int starCount = ProxyManager.cottageGameDataProxy.GetStarCountOfChapter(ProxyManager.cottageGameDataProxy.Difficulty, _chapter);
        ChapterGiftBagLevel chapterLevel = ChapterGiftBagLevel.None;
        if (starCount >= LowGiftBagStarsCount && starCount < MiddleGiftBagStarsCount && !IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Low))
        {
            chapterLevel = ChapterGiftBagLevel.Low;
        }
        else if (starCount >= MiddleGiftBagStarsCount && starCount < HightGiftBagStarsCount)
        {
            if (!IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Low) && !IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Middle))
            {
                chapterLevel = ChapterGiftBagLevel.Low | ChapterGiftBagLevel.Middle;
            }
            else if (IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Low) && !IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Middle))
            {
                chapterLevel = ChapterGiftBagLevel.Middle;
            }
        }
        else if (starCount == HightGiftBagStarsCount) 
        {
            if (!IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Low) && !IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Middle) && !IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Hight))
            {
                chapterLevel = ChapterGiftBagLevel.Low | ChapterGiftBagLevel.Middle | ChapterGiftBagLevel.Hight;
            }
            else if (IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Low) && !IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Middle) && !IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Hight))
            {
                chapterLevel = ChapterGiftBagLevel.Middle | ChapterGiftBagLevel.Hight;
            }
            else if (IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Low) && IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Middle) && !IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Hight))
            {
                chapterLevel = ChapterGiftBagLevel.Hight;
            }
        }
        else
        {
            chapterLevel = ChapterGiftBagLevel.None;
        }
        return chapterLevel;
    }

    /// <summary>
    /// True only when all three tiers are recorded for the chapter in the current difficulty.
    /// ShowChapterGiftBag passes this to the panel as its already-claimed flag.
    /// </summary>
    private bool IsChapterGiftBagGot(int _chapter)
    {
        return IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Low) && IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Middle) && IsChapterGiftBagGot(_chapter, ChapterGiftBagLevel.Hight);
    }

    /// <summary>
    /// 章节礼包是否已经领取过
    /// </summary>
    public bool IsChapterGiftBagGot(int _chapter, ChapterGiftBagLevel _level)
    {
        int chapter = ProxyManager.cottageGameDataProxy.Difficulty == DIFFICULTY_MODE.EASY ? _chapter + 10000 : _chapter + 20000;
        if (_level == ChapterGiftBagLevel.Middle)
        {
            chapter += 100;
        }
        else if (_level == ChapterGiftBagLevel.Hight)
        {
            chapter += 1000;
        }

        return PlayerDataPrefs.GetSingleton().GetPlayerData().TheChaptersOfGotGiftBag.Contains(chapter);
    }

    /// <summary>
    /// 保存章节礼包领取记录
    /// </summary>
    /// <param name="_chapter"></param>
    public void SaveChapterGiftBagGotData(int _chapter, ChapterGiftBagLevel _level)
    {
        int chapter = ProxyManager.cottageGameDataProxy.Difficulty == DIFFICULTY_MODE.EASY ? _chapter + 10000 : _chapter + 20000;
        if (_level == ChapterGiftBagLevel.Middle)
        {
            chapter += 100;
        }
        else if (_level == ChapterGiftBagLevel.Hight)
        {
            chapter += 1000;
        }
        if (!PlayerDataPrefs.GetSingleton().GetPlayerData().TheChaptersOfGotGiftBag.Contains(chapter))
        {
            PlayerDataPrefs.GetSingleton().GetPlayerData().TheChaptersOfGotGiftBag.Add(chapter);
        }
    }

    /// <summary>
    /// 章节礼包领取了，存储数据
    /// </summary>
    /// <param name="_chapter"></param>
    public void ChapterGiftBagGot(int _chapter, ChapterGiftBagLevel _level)
    {
        if ((_level & ChapterGiftBagLevel.Low) == ChapterGiftBagLevel.Low)
        {
            SaveChapterGiftBagGotData(_chapter, ChapterGiftBagLevel.Low);
        }
        if ((_level & ChapterGiftBagLevel.Middle) == ChapterGiftBagLevel.Middle)
        {
            SaveChapterGiftBagGotData(_chapter, ChapterGiftBagLevel.Middle);
        }
        if ((_level & ChapterGiftBagLevel.Hight) == ChapterGiftBagLevel.Hight)
        {
            SaveChapterGiftBagGotData(_chapter, ChapterGiftBagLevel.Hight);
        }
    }


    #region 主动出现购买界面 优先关主线方法：
    /// <summary>
    /// Rebuilds taskIds from the comma-separated list that RealTask returns for the cottage of
    /// BattleManager.DifficultyMode. The list stays empty when no cottage template matches.
    /// </summary>
    void InitCottageTaskIds()
    {
        taskIds = new List<int>();
        CottageData cottage = ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode);
        UNetPkg.CottageTemplate cottageTemp = ProxyManager.cottageDataProxy.GetTemplateById(cottage.cottageID);
        if (cottageTemp!=null)
        {
            string[] taskIdsAry = ProxyManager.cottageGameDataProxy.RealTask(cottageTemp).Split(',');
            for (int i = 0; i < taskIdsAry.Length; i++)
            {
                int _id = int.Parse(taskIdsAry[i]);
                taskIds.Add(_id);
            }
        }
    }

    /// <summary>
    /// Looks for a HeroSpecify task whose required hero, read from Condition, differs from the hero
    /// currently operated, is not owned, and is not one of ids 103, 201 or 202. When this returns
    /// true, taskHeroId holds that hero.
    /// </summary>
    private bool IsShowBuyGiftBagHero()
    {
        InitCottageTaskIds();

        for (int i = 0; i < taskIds.Count; i++)
        {
            UNetPkg.TaskTemplate temp = ProxyManager.taskProxy.GetTemplateById(taskIds[i]);
            if (temp.Subtype == (int)Task_SubType.HeroSpecify && temp.Condition != OperateManager.GetSingleton().GetHero().mData.templateid.ToString())
            {
                taskHeroId = int.Parse(temp.Condition);
                if (!ProxyManager.heroGameDataProxy.Exist(taskHeroId, true) && !IsGivenHero(taskHeroId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool IsGivenHero(int _heroId)
    {
        return _heroId == 103 || _heroId == 201 || _heroId == 202;
    }
     
    /// <summary>
    /// Returns the subtype of the first unfinished task, in task list order, whose value is defined
    /// in BuyGiftBagType. Finished tasks and undefined subtypes are skipped, and None comes back
    /// when no task qualifies. IsTaskSuccess is checked by task index, not by task id.
    /// </summary>
    private BuyGiftBagType GetBuyGiftBagType()
    {
        InitCottageTaskIds();
        BuyGiftBagType _type = BuyGiftBagType.None;
        CottageData cd = ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode);
        for (int i = 0; i < taskIds.Count; i++)
        {
            Debug.LogError("task id ::" + taskIds[i]);
            if (!cd.IsTaskSuccess(i))
            {
                UNetPkg.TaskTemplate tempTask = ProxyManager.taskProxy.GetTemplateById(taskIds[i]);
                Debug.LogError("tasktemp.Subtype::" + tempTask.Subtype);
                _type = (BuyGiftBagType)tempTask.Subtype;
                if (System.Enum.IsDefined(typeof(BuyGiftBagType), _type))
                {
                    Debug.LogError("buyGiftBagType:::" + _type);
                    return _type;
                }
            }
            else
            {
                Debug.LogError("Achieved::" + taskIds);
            }
        }
        return BuyGiftBagType.None;
    }

    /// <summary>
    /// A level with no death record never shows the bag.
    /// </summary>
    public bool IsShowBuyGiftBagDie(int _chapter)
    {
        LevelDieCount ldc = GetLevelDieCountById(_chapter);
        if (ldc != null && ldc.dieCount >= ProxyManager.dataConfigDataProxy.ShowBuyGiftBagDieCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first record matching both the level and the current difficulty, or null.
    /// </summary>
    public LevelDieCount GetLevelDieCountById(int _level)
    {
        for (int i = 0; i < PlayerDataPrefs.GetSingleton().GetPlayerData().LevelDieCount.Count; i++)
        {
            LevelDieCount ldc = PlayerDataPrefs.GetSingleton().GetPlayerData().LevelDieCount[i];
            if (ldc.level == _level && ldc.mode == ProxyManager.cottageGameDataProxy.Difficulty)
            {
                return ldc;
            }
        }
            return null;
    }

    /// <summary>
    /// Increments every matching record, since the loop does not stop at the first match. If none
    /// match, it appends a new record starting at 1 for the current difficulty.
    /// </summary>
    public void SaveLevelDieCount(int _level)
    {
        bool isExist = false;
        for (int i = 0; i < PlayerDataPrefs.GetSingleton().GetPlayerData().LevelDieCount.Count; i++)
        {
            LevelDieCount ldc = PlayerDataPrefs.GetSingleton().GetPlayerData().LevelDieCount[i];
            if (ldc.level == _level && ldc.mode == ProxyManager.cottageGameDataProxy.Difficulty)
            {
                ldc.dieCount++;
                isExist = true;
            }
        }
        if (!isExist)
        {
            LevelDieCount ldc = new LevelDieCount();
            ldc.dieCount = 1;
            ldc.level = _level;
            ldc.mode = ProxyManager.cottageGameDataProxy.Difficulty;
            PlayerDataPrefs.GetSingleton().GetPlayerData().LevelDieCount.Add(ldc);
        }
    }

    /// <summary>
    /// True when the counter is nonzero and a multiple of ShowBuyGiftBagExcludeHeroAndDieCount;
    /// with 3 it holds at 3, 6 and 9. A configured value of 0 makes the modulo throw.
    /// </summary>
    public bool IsShowBuyGiftBagExcludeHeroAndDie()
    {
        return PlayerDataPrefs.GetSingleton().GetPlayerData().CottageShowGiftbagCount != 0 && PlayerDataPrefs.GetSingleton().GetPlayerData().CottageShowGiftbagCount % ProxyManager.dataConfigDataProxy.ShowBuyGiftBagExcludeHeroAndDieCount == 0;
    }
    public void SaveCottageShowGiftbagCount()
    {
        PlayerDataPrefs.GetSingleton().GetPlayerData().CottageShowGiftbagCount++;
    }
    #endregion
}
