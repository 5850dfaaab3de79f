/*
 * Runs one battle level as a scene singleton: Awake stores the instance that the static
 * GetSingleton returns, and other managers reach it through that field. The LoadBattleCottage
 * coroutine loads a level's beats, scene, monsters and win conditions. StartBattle then enters
 * Ready, and SetBattleState's stage cases start the beat music, the distance count and the clapper
 * board. GameOver marks the hero dead and sets the End state, while EndBattle judges the result by
 * hp: a winner walks off screen through an iTween callback into HeroLeaveEnd and OpenGameResult,
 * and a loser gets OpenGameResult directly. OpenGameResult turns the hero's battle data into gold,
 * task progress, a record and a settlement panel. PauseBattle and ResumeBattle pair Time.timeScale
 * with the Suspend and Resume state swap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BattleManager : MonoBehaviour
{
    public bool PlayBeatPointFlag =true;
    /// <summary>
    /// Cleared by GameOver; nothing in this class sets it back to true.
    /// </summary>
    public bool ContinueFlag = true;
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so GetSingleton returns the most recently awoken
    /// instance, or null once it is destroyed.
    /// </summary>
    private static BattleManager _instance;

    /// <summary>
    /// mState is the current state returned by GetBattleState; mStageState keeps the last playing
    /// stage so that Resume can restore it after Suspend has set Pause.
    /// </summary>
    private BattleState mState;
    private BattleState mStageState;
    private BattleMode mMode;
    public static DIFFICULTY_MODE DifficultyMode;
    public bool LastOneHitSuccess;
    public bool LastOneHitFailed;                               // 到达终点仍有未消灭的怪物
    /// <summary>
    /// Counted in hundredths. The result code divides it by 100, so 1250 counts as 12.
    /// LoadBattleCottage resets it to 0.
    /// </summary>
    public int GoldCountInGame;
    
    private BattleConditionChecker mBattleConditionChecker;
    public int PowerNeed;

    /// <summary>
    /// Incremented on each Revive call and sent to analytics as the revive count. LoadBattleCottage
    /// resets it, but EndBattle does not.
    /// </summary>
    public int ReviveTimes;    

    
    public BACK_TYPE BackType;
    /// <summary>
    /// Static, so it keeps counting across levels and instances. EndBattle increments it, and
    /// ShowVideoAd tests it with a modulo.
    /// </summary>
    public static int PlayCottageTimes = 0;

    public int PerfectTimes;
    public int GoodTimes;
    public int MissTimes;
    public int RecordGoodPoints;
    public int RecordTimeNeed;
    public int RecordTime;
    /// <summary>
    /// In Infinite mode OnRevive only offers the revive popup while this is below 1, so that mode
    /// gets one revive per loaded level.
    /// </summary>
    public int ReviveCount;                                 // 在一局关卡中复活的次数
    public int FailedCount = 0;                              // 游戏失败的次数
    public int SuccessCount = 0;                             // 游戏过关的次数
    public int InfiniteSuccessCount = 0;                     // 无尽模式挑战的次数

    public bool InfiniteCottageEnd;
    public static int ttt = 0;
    public static bool DisableInterstitial;
    private bool _pause;
    public bool HidePopText;
    public bool ReviveHero;
    /// <summary>
    /// Set by OpenGameResult. In Infinite mode it is forced to true whatever the hero's hp was.
    /// </summary>
    public bool GameResult;
    public bool NewRecord = false;                           // 是否刷新游戏记录
    public static int NonRwardAdWatchCount = 1;              // 非奖励广告首次观看的次数
    public string mBattleMusic;


    /// <summary>
    /// Tempo of the current section. GetTimeScaleRatio divides it by the base BPM, and ReviveActor
    /// passes it to the hero timeline update.
    /// </summary>
    public float SectionBPM;
    /// <summary>
    /// Read from the first item of the level's beat data in LoadBattleCottage.
    /// </summary>
    public float LevelBPM;
    /// <summary>
    /// Stage type of the loaded level, cast from the template. It stays fixed for the level, while
    /// mState changes through Ready, the stage states and End.
    /// </summary>
    public BattleState CottageBattleState;
    public static BattleManager GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

	// Use this for initialization
	void Awake()
	{
	    // Registers this instance for the static accessors and creates a fresh condition checker.
	    // LoadBattleCondition fills that checker later.
	    _instance = this;
        mBattleConditionChecker = new BattleConditionChecker();
	}

    void OnDestroy()
    {
        _instance = null;
    }
    /// <summary>
    /// Forwards a hit rating to the hero as an actor message. Perfect and Good also play the TD
    /// partner action. When HidePopText is set, nothing is sent at all.
    /// </summary>
    public void CheckAttackResult(PopType type)
    {
       
        if (HidePopText)
        {
            return;
        }                        
        Hero nHero = OperateManager.GetSingleton().GetHero();

        switch (type)
        {
            case PopType.Perfect:
                nHero.SendMessage(ActorMsg.ActorMsg_PerfectGet);
                TDActorManager.GetSingleton().PlayTDPartnerAction(true);
                break;
            case PopType.Good:
                nHero.SendMessage(ActorMsg.ActorMsg_GoodGet);
                TDActorManager.GetSingleton().PlayTDPartnerAction(true);
                break;
            case PopType.Miss:
                nHero.SendMessage(ActorMsg.ActorMsg_MissGet);
                break;
            case PopType.Combo:              
                nHero.SendMessage(ActorMsg.ActorMsg_Combo);
                break;
        }
      
    }

    public void SetBackType(BACK_TYPE type)
    {
        BackType = type;
    }

    public SCENE_TYPE GetSceneType()
    {
        // The scene type is the thousands part of the cottage ID, so ID 2015 gives scene type 2
        // through integer division.
        return (SCENE_TYPE)(ProxyManager.cottageGameDataProxy.CottageID / 1000);
    }

    public int HurtHpNeed()
    {
        return 1;
    }

    /// <summary>
    /// Acts only outside the Boss stage, when BeatManager reports the last monster and no enemies
    /// remain. On a non-guide level a sound plays. A hp argument of 0 stops there, while any other
    /// value moves the hero to LastOneHitEnd and sets LastOneHitFailed.
    /// </summary>
    public void CheckLastOneMonster(int hp)
    {
        if (GetSingleton().CottageBattleState != BattleState.Boss && BeatManager.GetSingleton().IsLastOneMonster() && EnemyManager.GetSingleton().GetEnemyCount() == 0)
        {
            if (!ProxyManager.cottageGameDataProxy.IsGuideLevel())
            {
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Disappointment", false, false, false, 120.0f);
            }
            if (hp!=0)
            {
                Hero nHero = OperateManager.GetSingleton().GetHero();
                nHero.SetState(EnumActorState.LastOneHitEnd);
                GetSingleton().LastOneHitFailed = true;
            }
        }
    }

    public bool IsAllowCheckLastOneMonster()
    {
        // On the guide level the check is blocked until the section index reaches
        // GUIDE_LAST_SECTION_INDEX. At that exact index it is allowed again.
        if (ProxyManager.cottageGameDataProxy.IsGuideLevel() && BeatManager.GetSingleton().SectionIndex < GameDefine.GUIDE_LAST_SECTION_INDEX) 
        {
            return false;
        }
        return true;
    }

    public bool GuideEnd()
    {
        // Uses a strict comparison, so at GUIDE_LAST_SECTION_INDEX itself this returns false even
        // though IsAllowCheckLastOneMonster already returns true.
        if (BeatManager.GetSingleton().SectionIndex > GameDefine.GUIDE_LAST_SECTION_INDEX)
        {
            return true;
        }
        return false;
    }
    public void AddCombo()
    {
        CheckAttackResult(PopType.Combo);
        Hero nHero = OperateManager.GetSingleton().GetHero();
        // The combo counter is only shown once the hero's combo reaches SHOW_COMBO_COUNT_NEED.
        // Lower combos still send the Combo message above.
        if (nHero.GetBattleData().combo >= GameDefine.SHOW_COMBO_COUNT_NEED)            
        {
            UIBattleMain.GetSingleton().ShowComboAnimation(nHero.GetBattleData().combo);
        }
    }

    public void ClearCombo()
    {
        OperateManager.GetSingleton().GetHero().SendMessage(ActorMsg.ActorMsg_ComboClear);
        UIBattleMain.GetSingleton().HideComboAnimation();
    }
    
    /// <summary>
    /// Starts the camera and positions the actor for the stage type, then enters Ready. Ready only
    /// plays music or starts the guide; mStageState is set later by a playing state.
    /// </summary>
    public void StartBattle()
    {
        CameraManager.GetSingleton().Start();
        // The TD stage pins the camera to the main TD actor's offset instead of following the
        // hero.
        if (CottageBattleState == BattleState.TD)
        {
            Vector2 offset = TDActorManager.GetSingleton().GetMainTDActor().Offset;
            CameraManager.GetSingleton().SetCameraFixedPosition(offset.x, offset.y, 0);                    
        }

        if (CottageBattleState == BattleState.Jump)
        {
            Hero nHero = OperateManager.GetSingleton().GetHero();

            if(nHero.mData != null)
            {

                // A hero below the purple star rank uses the normal move-in duration; purple and
                // above use the purple one.
                if (nHero.GetStar() < (int)STAR.PURPLE)
                {
                    nHero.MoveInScreen(GameDefine.DURATION_NORMAL_HERO);
                }
                else
                {
                    nHero.MoveInScreen(GameDefine.DURATION_PURPLE_HERO);
                }
                
            }
            
            
        }
        
        SetBattleState(BattleState.Ready);
    }

    /// <summary>
    /// A win means hp strictly above zero, so an actor left at exactly 0 hp counts as a loss. TD
    /// stages judge the main TD actor, and all other stages judge the hero.
    /// </summary>
    public bool GetGameResult()
    {
        if (CottageBattleState == BattleState.TD)
        {
           return  TDActorManager.GetSingleton().GetMainTDActor().mActorInfor.mHp > 0;
        }
        else
        {
            return OperateManager.GetSingleton().GetHero().mActorInfor.mHp > 0;
        }

    }

    /// <summary>
    /// Freezes the camera, music, hero and monster animations and iTween through the Pause flag. It
    /// touches neither Time.timeScale nor mState, unlike PauseBattle.
    /// </summary>
    public void SetGamePause(bool pause)
    {
        if (pause)
        {
            GetSingleton().Pause = pause;
            CameraManager.GetSingleton().PauseCameraMove();
            FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
            EnemyManager.GetSingleton().PauseMonsterAnimation();
            OperateManager.GetSingleton().GetHero().PauseAnimation();
            EnemyManager.GetSingleton().SetiTweenPause(pause);
            EnemyManager.GetSingleton().PauseMonsterAnimation();

        }
        else
        {
            GetSingleton().Pause = pause;
            CameraManager.GetSingleton().ResumeCameraMove();
            OperateManager.GetSingleton().GetHero().ResumeAnimation();
            EnemyManager.GetSingleton().ResumeMonsterAnimation();
            FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
            EnemyManager.GetSingleton().SetiTweenPause(pause);

        }
    }

    /// <summary>
    /// Suspend and Resume only swap mState. PauseBattle and ResumeBattle wrap them with audio and
    /// timeScale changes.
    /// </summary>
    public void Suspend()
    {
        mState = BattleState.Pause;
    }

    public void Resume()
    {
        mState = mStageState;
    }

    /// <summary>
    /// Closes a run. Monster updates stop and ads are fetched first, then the battle enters End and
    /// the result is judged by GetGameResult. A win only opens the settlement once the hero's exit
    /// tween finishes; a loss opens it directly here.
    /// </summary>
    public void EndBattle()
    {
        EnemyManager.GetSingleton().StopMonsterUpdate();
        LastOneHitFailed = false;
        PlayCottageTimes++;

        // These fetches run before the early return below, so they also happen when the failure
        // panel is already open.
        AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "rotarytable");
        if (!ProxyManager.playerDataProxy.IsDiamondVIP())
        {
            AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Interstitial);
        }
        
        UIBattleMain.GetSingleton().HideCapture();

		// If the failure panel is already open, the rest of the settlement is skipped, so no
		// analytics or second result panel follow.
		if (UIPanelManager.Instance.IsUIOpened ("UISettlement_fail")) {
			return;
		}
        Hero nHero = OperateManager.GetSingleton().GetHero();
        // Resets the hero's default animation to the Idle layer clip before the exit tween or the
        // result panel.
        nHero.mAnimation.SetDefaultAnimation(nHero.mAnimation.DefaultLayerAnim[(int)EnumActorState.Idle],true);

        GetSingleton().SetBattleState(BattleState.End);
        ScenseManager.GetSingleton().StartDistanceCount(false);
        // Read after the End state is set and before monster data is cleared below.
        bool isWin = GetGameResult();
        CameraManager.GetSingleton().PauseCameraMove();



        ClearCottageEnvrionment();

        GameAnalyticsManager.GetSingleton().OnCottage(ProxyManager.cottageGameDataProxy.CottageID, "杀敌数量", EnemyManager.GetSingleton().KilledMonsterCount.ToString());
        if (CottageBattleState == BattleState.Infinite)
        {
            GameAnalyticsManager.GetSingleton().OnPlayGameInfiniteLevelTimes("杀敌数量", GetKillMonsterLevel());
        }

        if (ProxyManager.cottageGameDataProxy.CottageID == GameDefine.GUIDE_COTTAGE_ID)
        {
            GameAnalyticsManager.GetSingleton().OnGuideCottage("结果", GetCheckAttackLevel(), "Perfect", PerfectTimes.ToString (), "Good", GoodTimes.ToString (), "Miss", MissTimes.ToString ());
        }
        if (isWin)
        {
            AnalyticsManager.GetSingleton().FinishedLevel(ProxyManager.cottageGameDataProxy.CottageID.ToString());
            if (GetSingleton().CottageBattleState == BattleState.Normal)
            {
                GameAnalyticsManager.GetSingleton().OnPlayGameTimes("结果", "成功");
                GameAnalyticsManager.GetSingleton().OnCottage(ProxyManager.cottageGameDataProxy.CottageID, "结果", "成功");
            }
            ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.Cottage, 1, true, ProxyManager.cottageGameDataProxy.CottageID);
            ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.HeroSpecify, 1, false, nHero.mData.templateid);

            // The win path defers OpenGameResult(true) to HeroLeaveEnd, which the tween calls
            // about two seconds later.
            HeroLeaveScreen();
        }
        else
        {
            AnalyticsManager.GetSingleton().FailedLevel(ProxyManager.cottageGameDataProxy.CottageID.ToString ());
            OpenGameResult(false);
            // Only the loss path resets the condition checker here. On a win, OpenGameResult runs
            // CheckCondition instead.
            mBattleConditionChecker.Reset();
            GameAnalyticsManager.GetSingleton().OnCottage(ProxyManager.cottageGameDataProxy.CottageID, "结果", "失败");
        }

        // Runs on both paths straight away, before the win path's tween completes.
        EnemyManager.GetSingleton().ClearMonsterData();
        EffectManager.GetSingleton().StopScenseEffect( );
    }

    /// <summary>
    /// Applies bag items to the run's rewards, in bag order. GoldAdd and PointAdd work in
    /// hundredths. For example, GoldCountInGame 1250 with multiple 10 gives gold 12, u = 12 + 1.2 =
    /// 13.2, rounded to 13, so the total becomes 1300. Any remainder below 100 is dropped in the
    /// process.
    /// </summary>
    public void ProcessCottageItem()
    {
        float au;
        float u;
        for (int i = 0; i < ProxyManager.bagDataProxy.CottageItem.Count; i++)
        {
            UNetPkg.ItemTemplate template = ProxyManager.bagDataProxy.CottageItem[i];
            switch ((BagiItemType)(template.effect))
            {
                case BagiItemType.GoldAdd:
                    Debug.Log("gold add");
                    // Integer division happens before the float conversion, so 1299 gives 12, not
                    // 12.99.
                    float gold = GoldCountInGame / 100;
                    au = template.multiple;
                    u = gold + gold * au / 100;

                    // Midpoints round away from zero, so 12.5 becomes 13.
                    gold = (int)(Math.Round(u, MidpointRounding.AwayFromZero));
                    GoldCountInGame = (int)(gold * 100);
                    Debug.Log("gold");
                    break;

                case BagiItemType.PointAdd:
                    int point = OperateManager.GetSingleton().GetHero().GetBattleData().point / 100;
                    au = template.multiple;
                    u = point + point * au / 100;

                    point = (int)(Math.Round(u, MidpointRounding.AwayFromZero));

                    OperateManager.GetSingleton().GetHero().GetBattleData().point = point * 100;

                    break;

                case BagiItemType.Good2Perfect:
                    int num = template.multiple;
                    BattleData data = OperateManager.GetSingleton().GetHero().GetBattleData();
                    int count = 0;
                    // Moves up to multiple Goods into Perfect. With good 5 and multiple 3, good
                    // becomes 2, perfect gains 3 and count is 3. With good 2, perfect gains 2,
                    // good becomes 0 and count is 2.
                    if (data.good >= num)
                    {
                        data.good -= num;
                        data.perfect += num;
                        count = num;
                    }
                    else
                    {
                        data.perfect += data.good;
                        count = data.good;
                        data.good = 0;    
                    }

                    OperateManager.GetSingleton().GetHero().GetBattleData().point += RecordGoodPoints;

                    // Task progress receives the number of Goods that were actually converted, not
                    // the item's multiple.
                    ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.PerfectCount,count,false,0);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the most frequent rating. Ties go to Perfect, then Good, so 4/4/1 gives "Perfect"
    /// and 2/5/5 gives "Good".
    /// </summary>
    public string GetCheckAttackLevel()
    {
        int max = PerfectTimes;
        if (GoodTimes > max)
        {
            max = GoodTimes;
        }
        if (MissTimes > max)
        {
            max = MissTimes;
        }

        if (max == PerfectTimes)
        {
            return "Perfect";
        }
        else if (max == GoodTimes)
        {
            return "Good";
        }
        else
        {
            return "Miss";
        }
    }

    /// <summary>
    /// Buckets the kill count for analytics, with upper bounds inclusive: 10 falls in the first
    /// bucket and 11 in the second.
    /// </summary>
    public string GetKillMonsterLevel()
    {
        int num = EnemyManager.GetSingleton().KilledMonsterCount;
        if (num <= 10)
        {
            return "10只以下";
        }
        else if (num > 10 && num <= 20)
        {
            return "10-20只之间";
        }
        else if (num > 20 && num <= 50)
        {
            return "20-50只之间";
        }
        else if (num > 50 && num <= 100)
        {
            return "50-100只之间";
        }
        else if (num > 100 && num <= 200)
        {
            return "100-200只之间";
        }
        else if (num > 200 && num <= 500)
        {
            return "100-500只之间";
        }
        else
        {
            return "500只以上";
        }
    }
    /// <summary>
    /// Only posts PopHide; listeners of that message do the clearing.
    /// </summary>
    public void ClearCottageEnvrionment()
    {
        MessageDispatcher.PostMessage(RSMessageType.PopHide);
    }

    /// <summary>
    /// Closes the clapper board and clears pop texts, effects and monster state before returning to
    /// the home town.
    /// </summary>
    public void QuitGame()
    {
        CloseClapperBoard();
        PopCenter.GetSingleton().Clear();
        EnemyManager.GetSingleton().ResetQTEJumpUp();
        EffectManager.GetSingleton().StopScenseEffect();
        EnemyManager.GetSingleton().PauseMonsterState();
        ScenseManager.GetSingleton().BackToHomeTown();
        GetSingleton().ClearCottageEnvrionment();
      
    }
    /// <summary>
    /// Settles a run. On a guide level whose new game guide is incomplete, it only advances the
    /// guide and returns, before any analytics, gold, records or panel. Otherwise it applies items,
    /// the VIP bonus, gold, tasks, the record and conditions when GameResult holds, then plays the
    /// result music and opens the panel for the stage type.
    /// </summary>
    public void OpenGameResult(bool isWin)
    {
        if (ProxyManager.cottageGameDataProxy.IsGuideLevel() && PlayerDataPrefs.GetSingleton().GetPlayerData().CompleteNewGameGuide == false)
        {
            // GuideCottageOnce makes this setup run a single time. Later guide completions only
            // set the back type to the cottage map.
            if (PlayerDataPrefs.GetSingleton().GetPlayerData().GuideCottageOnce == false)
            {
                PlayerDataPrefs.GetSingleton().GetPlayerData().GuideCottageOnce = true;
                Debug.Log("NNNNN");
                ProxyManager.playerDataProxy.WriteGuideData();
                // 进入商城
                PlayerDataPrefs.GetSingleton().GetPlayerData().GuideNewGiftBagStep = 1;
                PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete = true;
                PlayerGuideManager.GetSingleton().SetGuideFlowStep(GUIDE_STEP.STEP_5);
                // Finishes the first entry of the player's task list.
                PlayerDataPrefs.GetSingleton().GetPlayerData().tasks[0].Finish();
                UIGuideGameFlow.NewCottageGuideFlag = true;
                PlayerGuideManager.LockScrollView = true;
                GetSingleton().SetBackType(BACK_TYPE.NEXT_COTTAGE_GUIDE);
            }
            else
            {
                GetSingleton().SetBackType(BACK_TYPE.MAP_COTTAGE);
            }
            MessageDispatcher.PostMessage(RSMessageType.CottagePass);
            ScenseManager.GetSingleton().BackToHomeTown();

			return;
        }

        GameAnalyticsManager.GetSingleton().PELTATIAOnPlayerStageFinish("1", ProxyManager.cottageGameDataProxy.CottageID.ToString(), "1", (isWin == true) ? "1" : "0");
        if (isWin)
        {
            GameAnalyticsManager.GetSingleton().OnMissionComplete(ProxyManager.cottageGameDataProxy.CottageID.ToString());
            ProxyManager.playerDataProxy.SavePlayerSuccessCountForRateUs();
        }
        else
        {
            GameAnalyticsManager.GetSingleton().OnMissionFailed(ProxyManager.cottageGameDataProxy.CottageID.ToString(), "角色死亡");
        }

        // Infinite runs always settle as a success, so they always reach the reward block.
        GameResult = CottageBattleState == BattleState.Infinite ? true : isWin;
        if (GameResult)
        {
            // Items are applied before the VIP bonus, so the bonus is taken on the item-boosted
            // gold.
            ProcessCottageItem();

            if (ProxyManager.playerDataProxy.VIPType != (int)VIP_TYPE.NO_VIP)
            {
                // Converts a percentage to a rate. A VIP gold bonus of 20 gives 0.2, so 1000
                // becomes 1200, with the fractional part truncated by the int cast.
                float addRate = ProxyManager.playerDataProxy.GetVIPGoldAdded() / 100.0f;
                GoldCountInGame += (int)(GoldCountInGame * addRate);
            }
            
            #region Gold
            // The hundredths total in whole units. This negated value goes to GoldChange only when
            // the hero's point total is nonzero.
            int goldCost = 1 * GoldCountInGame / 100;
            int perfectPoint = OperateManager.GetSingleton().GetHero().GetBattleData().point;
            if (perfectPoint != 0)
            {
                ProxyManager.playerDataProxy.GoldChange(-goldCost, "关卡");
            }
            GameAnalyticsManager.GetSingleton().PELTATIAOnGoldGet("1", "0", goldCost.ToString(), ProxyManager.playerDataProxy.mPlayer.gold.ToString());
            #endregion

            ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.MaxCoin, GoldCountInGame / 100, true);
            ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.MaxCoinAdd, GoldCountInGame / 100, false);

            // Points are also kept in hundredths, so 4560 reports as 45.
            int ret = perfectPoint / 100;
            
            ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.ScoreCount, ret, true);

            if (CottageBattleState == BattleState.Infinite)
            {
                ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.ScoreCountInfiniteLevel, ret, true);

                // Scores are posted to the ranking only when an account user name is set.
                if (!string.IsNullOrEmpty(AccountManager.Instance.UserName))
                {
                    RankManager.Instance.PostHighestScoreData(AccountManager.Instance.UserName ,OperateManager.GetSingleton().GetHero().mData.templateid, ret);
                }
            }
            
            #region Item
            // Moves items that drops placed in the battle data into the player's bag; this only
            // happens on a successful result.
            OperateManager.GetSingleton().GetHero().GetBattleData().TakeItemToBag();
            #endregion

            #region Record
            // Compared in the same whole units as the stored record. Only a strictly higher score
            // replaces it and sets NewRecord.
            int record = OperateManager.GetSingleton().GetHero().GetBattleData().point / 100;
            if (record > ProxyManager.cottageGameDataProxy.GetCottageRecord())
            {
                ProxyManager.cottageGameDataProxy.RefreshCottageRecord(record);
               
                NewRecord = true;
            }
            #endregion

            MessageDispatcher.PostMessage(RSMessageType.CottagePass);
            
            mBattleConditionChecker.CheckCondition();

        }
        FMODAudioPlayer.SharedInstance().PlayBackgroundMusic(GameResult ? "event:/Music/level_clear" : "event:/Music/level_fail", false);

        // Infinite counts a challenge and always shows the endless panel. Festival adds the
        // current event music on a win and reuses the endless panel for it. Other stages count
        // successes or failures, and each failure is also recorded per level by the gift bag
        // manager.
        if (CottageBattleState == BattleState.Infinite)
        {
            InfiniteSuccessCount++;
            UIPanelManager.Instance.OpenUI(@"UISettlement_endless_mode");
        }
        else if (CottageBattleState == BattleState.Festival)
        {
            if (GameResult)
            {
                PlayerDataPrefs.GetSingleton().GetPlayerData().AddMusic(GameDefine.CURRENT_EVENT_ACTIVITY);
            }
			UIPanelManager.Instance.OpenUI(GameResult ? @"UISettlement_endless_mode" : @"UISettlement_fail");
        }
        else
        {
            if (GameResult)
            {
                SuccessCount++;
            }
            else
            {
                FailedCount++;
                SingletonMonoBehaviour<GiftBagManager>.Instance.SaveLevelDieCount(ProxyManager.cottageGameDataProxy.CottageID);
            }
            UIPanelManager.Instance.OpenUI(GameResult ? @"UISettlement" : @"UISettlement_fail");
        }        
    }
    
    /// <summary>
    /// Shows a non-reward video only when PlayCottageTimes is a multiple of
    /// ShowInterstitialFrequency. With a frequency of 3, that is after the 3rd, 6th, and so on
    /// EndBattle.
    /// </summary>
    public void ShowVideoAd(SETTLEMENT_TYPE type)
    {
        if (PlayCottageTimes % ProxyManager.dataConfigDataProxy.ShowInterstitialFrequency == 0)
        {
            Debug.Log("显示插页广告");
            ShowNonRewardAd();
        }
    }

    public void ShowNonRewardAd()
    {
        Debug.Log("------------------------------------------:::");
        // The counter goes up only when a video is actually available to show.
        if (AdNetworksManager.GetSingleton().IsAvailable(AD_TYPE.Video, null))
        {
            NonRwardAdWatchCount++;
            AdNetworksManager.GetSingleton().Show(AD_TYPE.Video, WAY_OF_WATCH.NonReward, null);
        }
    }
    /// <summary>
    /// Clears LastOneHitSuccess, then tweens the hero to the right along its current y and z.
    /// </summary>
    public void HeroLeaveScreen()
    {
        LastOneHitSuccess = false;
        Hero nHero = OperateManager.GetSingleton().GetHero ();
        
        Vector3 vv = new Vector3(Screen.width, nHero.transform.position.y, nHero.transform.position.z);
        // The target x is past the camera rect width by the hero width plus 5, reached in 2
        // seconds at a linear ease. iTween calls "oncomplete" by method name on this gameObject,
        // so HeroLeaveEnd must keep that exact name or the win settlement never opens.
        iTween.MoveTo(nHero.gameObject,
            iTween.Hash("position", new Vector3(CameraManager.GetSingleton().ActorCameraRect.width+nHero.GetWidth()+5f, nHero.transform.position.y, nHero.transform.position.z), "time",
                        2f, "EaseType", "linear", "oncomplete","HeroLeaveEnd","oncompletetarget",gameObject));        
    }

    public void HeroLeaveEnd()
    {
        // Settles any gold still left on the field before the win result is computed.
        EnemyManager.GetSingleton().CalcLeftGoldImmediatly();
        OpenGameResult(true);
    }

    /// <summary>
    /// Adds the per-battle managers to this same GameObject. ReleasBattleReousrce destroys those
    /// components through their singletons.
    /// </summary>
    public void CreateBattleScript()
    {
        gameObject.AddComponent<EnemyManager>();
        gameObject.AddComponent<BeatManager>();
        gameObject.AddComponent<EffectManager>();
        gameObject.AddComponent<TDActorManager>();
        
    }

    public void ReleasBattleReousrce()
    {
        Destroy(EnemyManager.GetSingleton());
        Destroy(BeatManager.GetSingleton());
        Destroy(EffectManager.GetSingleton());
        Destroy(TDActorManager.GetSingleton());
    }

    /// <summary>
    /// Suspends the state, pauses all audio and stops scaled time. IsAllowPause treats timeScale 0
    /// as already paused, so a second pause is refused.
    /// </summary>
    public void PauseBattle()
    {
        Suspend();
        FMODAudioPlayer.SharedInstance().PauseAllAudioEffect();
        FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
        Time.timeScale = 0;       

        if(TDActorManager.IsInitialized())
        {
            TDActorManager.GetSingleton().Pause();
        }
    }

    /// <summary>
    /// Restores timeScale first, then mState from mStageState, then audio and the TD manager when
    /// it exists.
    /// </summary>
    public void ResumeBattle()
    {
        Time.timeScale = 1;      
        Resume();
        FMODAudioPlayer.SharedInstance().ResumeAllAudioEffect();
        FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
        if(TDActorManager.IsInitialized())
        {
            TDActorManager.GetSingleton().Resume();
        }
    }

    public void PlayLevelBgMusic()
    {
        FMODAudioPlayer.SharedInstance().PlayBackgroundMusic(GetSingleton().mBattleMusic);
    }
    /// <summary>
    /// Every transition, including End, resets the beat counter first. Ready and the playing states
    /// start the run; Blind and BossAppear switch the camera and map; End does nothing more.
    /// </summary>
    public void SetBattleState(BattleState _state)
    {
        mState = _state;

        BeatManager.GetSingleton().ResetCounter();
        switch (mState)
        {
            case BattleState.Ready:
                
                // On non-TD stages Ready starts the level music, except on the guide level, where
                // the guide flow opens instead and the music waits.
                if (CottageBattleState != BattleState.TD)
                {
                    if (!ProxyManager.cottageGameDataProxy.IsGuideLevel()) { PlayLevelBgMusic(); }
                    else
                    {
                        PlayerGuideManager.GetSingleton().SetGuideStep(GUIDE_STEP.STEP_1);
                        PlayerGuideManager.GetSingleton().SetGuideState(GUIDE_STATE.Running);
                        UIPanelManager.Instance.PreloadUI("UINpcTalking");
                        UIPanelManager.Instance.OpenUI("UIGuideGamePlay");
                    }
                }
                break;

            case BattleState.Normal:
            case BattleState.TD:
            case BattleState.Boss:
            case BattleState.Jump:
            case BattleState.Infinite:
            case BattleState.Guide:
			case BattleState.Festival:
                // Remembered so Resume can return here after a pause. This also clears the soft
                // Pause flag.
                mStageState = mState;
                GetSingleton().Pause = false;

                FMODAudioPlayer.SharedInstance().PreLoadSoundEffect("event:/SFX/Defence_Perfect");
                FMODAudioPlayer.SharedInstance().PreLoadSoundEffect("event:/SFX/Iterm_Drop");

                PreLoadAudioEventPerfect();                
                
                BeatManager.GetSingleton().StartBeatMusic(true);
                
                ScenseManager.GetSingleton().StartDistanceCount(true);
                Hero nHero = OperateManager.GetSingleton().GetHero();
                
                Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
                // Reads back the state just assigned above.
                BattleState state = GetSingleton().GetBattleState();
                if (state == BattleState.Infinite)
                {
                    // Infinite builds random beat groups and listens for markers. Every other
                    // stage loads its fixed cottage beats from index 0.
                    BeatManager.GetSingleton().InitRandomGroupCount();
                    BeatManager.GetSingleton().RegisterMarkerEvent();
                    
                }
                else
                {
                    BeatManager.GetSingleton().UpdateCottageBeats(0);
                }
                
                
                // The clapper board title only appears on regular beat stages: not Infinite, TD,
                // Festival or the guide level.
                if (state != BattleState.Infinite && state != BattleState.TD && !ProxyManager.cottageGameDataProxy.IsGuideLevel() && state != BattleState.Festival)
                {
                    StartCoroutine(ShowClapperBoard(GameDefine.CLAPPER_BOARD_READY_TIME, GameDefine.CLAPPER_BOARD_DURATION_TIME));
                }

                // Guide also loads the cottage beats above; marker events are registered on top of
                // them.
                if (state == BattleState.Guide)
                {
                    BeatManager.GetSingleton().RegisterMarkerEvent();                    
                }
             
                break;

            case BattleState.Blind:
                // Blind fades the camera from white to the same colour that BossAppear then fades
                // to black.
                ScenseManager.GetSingleton().CurrentMap =0;
                CameraManager.GetSingleton().ChangeCameraEffect(Color.white, new Color(77.0f/255, 93.0f/255, 235.0f/255));
                break;

            case BattleState.BossAppear:
                // BossAppear stops the beat music and clears beats, enemies and the beat UI before
                // the boss intro animation, so no regular beats carry into the boss.
                ScenseManager.GetSingleton().CurrentMap = 0;
                CameraManager.GetSingleton().ChangeCameraEffect(new Color(77.0f / 255, 93.0f / 255, 235.0f / 255), Color.black);
                UIBattleMain.GetSingleton().ActivateMask(false);
                BeatManager.GetSingleton().StartBeatMusic(false);
                UIBattleMain.GetSingleton().ClearBeat();
                EnemyManager.GetSingleton().Clear();                
                BeatManager.GetSingleton().Clear();
                ScenseManager.GetSingleton().StartDistanceCount(false);
                UIBattleMain.GetSingleton().ShowBattleBossAppearAnim();

                break;

            case BattleState.End:
                

                break;
        }
    }

    public void PreLoadAudioEventPerfect()
    {
        Hero nHero = OperateManager.GetSingleton().GetHero();
        FMODAudioPlayer.SharedInstance().PreLoadSoundEffect(nHero.mData.AudioEventPerfect);
    }
    /// <summary>
    /// Setting Interrupt stops a pending ShowClapperBoard from opening the board after its ready
    /// delay.
    /// </summary>
    public void CloseClapperBoard()
    {
        UIClapperBoard.Interrupt = true;
        UIPanelManager.Instance.CloseUI("UIClapperBoard");
        FMODAudioPlayer.SharedInstance().StopAudioEffect("event:/SFX/UI/Level_Title");
    }

    public IEnumerator ShowClapperBoard(float readyTime, float durationTime)
    {
        // The flag is cleared at start, so only a CloseClapperBoard call during this run's ready
        // delay cancels it.
        UIClapperBoard.Interrupt = false;
        yield return new WaitForSeconds(readyTime);
        BattleState state = GetSingleton().GetBattleState();
      
        // Checked once, after the ready delay. Once the board is open it stays for durationTime,
        // and the closing step below runs regardless.
        if (UIClapperBoard.Interrupt)
        {
            yield break;
        }
		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/Level_Title", true, false, false, 120.0f);
        // The cottage text is only set when OpenUI reports that the panel opened.
        if (UIPanelManager.Instance.OpenUI("UIClapperBoard"))
        {
            UIClapperBoard.GetSingleton().SetText(ProxyManager.cottageGameDataProxy.CottageID);
        }
        yield return new WaitForSeconds(durationTime);
        UIPanelManager.Instance.CloseUI("UIClapperBoard");
    }

  
   

    /// <summary>
    /// Infinite offers one revive per level by fetching a revive ad and showing the popup; after
    /// that this call does nothing. Other stages always show the popup, and when ReviveHero is set
    /// a video ad plays first for non-diamond-VIP players, after which the flag is cleared.
    /// </summary>
    public void OnRevive()
    {
        if (CottageBattleState == BattleState.Infinite)
        {
            if (ReviveCount < 1)
            {
                ReviveCount++;
                AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "revive");
                PopupReviveUI();
            }
        }
        else
        {
            if (ReviveHero)
            {
                Debug.Log("播放了一条视频广告啦啦啦");
                if (!ProxyManager.playerDataProxy.IsDiamondVIP())
                {
                    Utility.PlayVideoAd(WAY_OF_WATCH.Revive);
                }
                ReviveHero = false;
            }
            
            PopupReviveUI();
        }
        
    }

    /// <summary>
    /// Applies a revive chosen in the popup. It logs analytics with the popup time truncated to
    /// whole seconds, clears the soft pause, closes the popup, restores the actor, resets the
    /// battle UI, re-enables beat updates and resumes. Outside Infinite and Boss, a revive at the
    /// last-one-hit point ends the battle immediately.
    /// </summary>
    public void Revive()
    {
        ReviveTimes++;
        int t = (int)UIRevivePop.GetSingleton().TimeStay;
        if (GetSingleton().CottageBattleState == BattleState.Normal)
        {
            GameAnalyticsManager.GetSingleton().OnRevive("结果", "复活", "复活关卡", ProxyManager.cottageGameDataProxy.CottageID.ToString(), "复活用时", t.ToString());
            GameAnalyticsManager.GetSingleton().OnCottage(ProxyManager.cottageGameDataProxy.CottageID, "复活比例", "复活", "复活用时", ReviveTimes.ToString());
        }
        if (GetSingleton().CottageBattleState == BattleState.Infinite)
        {
            GameAnalyticsManager.GetSingleton().OnReviveInfinite("结果", "复活", "复活用时", t.ToString());
        }
        Pause = false;
        UIPanelManager.Instance.CloseUI(@"UIRevive_popup");

        ReviveActor();
        UIBattleMain.GetSingleton().Reset();
        BeatManager.GetSingleton().StopUpdate = false;
        ResumeBattle();

        if (GetSingleton().CottageBattleState == BattleState.Infinite)
        {
            GameAnalyticsManager.GetSingleton().OnPlayGameInfiniteLevelTimes("复活比例", "复活", "复活次数", ReviveTimes.ToString());
        }
       
        if (GetSingleton().CottageBattleState != BattleState.Infinite && 
            GetSingleton().CottageBattleState != BattleState.Boss &&
            EnemyManager.GetSingleton().IsLastOneHit(0))
        {
            EndBattle();
        }
    }

    /// <summary>
    /// Ends a run after death or a declined revive. The hero is set Dead, the camera stops and
    /// ResumeBattle restores timeScale before End is set, so the remaining animations still play.
    /// Duration is truncated to whole seconds for analytics, so 4.8 logs as 4. cancelRevive only
    /// controls the cancel analytics.
    /// </summary>
    public void GameOver(float duration, bool cancelRevive=true)
    {
        OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Dead,EnumActorSubState.None,true);
        ContinueFlag = false;
        CameraManager.GetSingleton().PauseCameraMove();
        ResumeBattle();
        SetBattleState(BattleState.End);
        EnemyManager.GetSingleton().SetMonsterRunAway();
        int t =( int)duration;
        if (GetSingleton().CottageBattleState == BattleState.Normal)
        {
            GameAnalyticsManager.GetSingleton().OnPlayGameTimes("结果", "失败");
            if (cancelRevive)
            {
                GameAnalyticsManager.GetSingleton().OnRevive("结果", "取消", "取消关卡", ProxyManager.cottageGameDataProxy.CottageID.ToString(), "取消用时", t.ToString());
            }
            GameAnalyticsManager.GetSingleton().OnCottage(ProxyManager.cottageGameDataProxy.CottageID, "复活比例", "取消");
        }
        if (GetSingleton().CottageBattleState == BattleState.Infinite)
        {
            if (cancelRevive)
            {
                GameAnalyticsManager.GetSingleton().OnPlayGameInfiniteLevelTimes("复活比例", "取消");
                GameAnalyticsManager.GetSingleton().OnReviveInfinite("结果", "取消", "取消用时", t.ToString());
            }
            // Infinite settles leftover gold right away, because its result counts as a success
            // regardless of the death.
            EnemyManager.GetSingleton().CalcLeftGoldImmediatly();
        }
       
        MessageDispatcher.PostMessage(RSMessageType.ShowHurtAnimation);
    }
    
    /// <summary>
    /// Pauses first so the game stays frozen at timeScale 0 while the revive popup is open; Revive
    /// or GameOver resume it.
    /// </summary>
    public void PopupReviveUI()
    {
        
		GetSingleton().PauseBattle();
		     
        UIPanelManager.Instance.OpenUI(@"UIRevive_popup");
    }

    public void PauseTDAcorUpdate()
    {
        if (CottageBattleState == BattleState.TD)
        {
            TDActorManager.GetSingleton().PauseTDActor();
        }
    }

    /// <summary>
    /// TD stages restore the main TD actor. Other stages first realign the hero timeline to
    /// SectionBPM, then grant no-damage status and reset hp.
    /// </summary>
    public void ReviveActor()
    {
        if (CottageBattleState == BattleState.TD)
        {
            TDActor tdActor = TDActorManager.GetSingleton().GetMainTDActor();
            tdActor.ResetHp();
            tdActor.SetNoDamageStatus(true, true, 40);
            tdActor.UpdateTimeLine();
        }
        else
        {
            Hero hero = OperateManager.GetSingleton().GetHero();
            BeatManager.GetSingleton().UpdateActorTimeLine(SectionBPM);
            hero.SetNoDamageStatus(true, true, 40);
            hero.ResetHp();
        }
    }

    /// <summary>
    /// Returns the starting hp (OriginalHp), not the current value.
    /// </summary>
    public int GetActorHp()
    {
        if (CottageBattleState == BattleState.TD)
        {
            TDActor tdActor = TDActorManager.GetSingleton().GetMainTDActor();
            return tdActor.mActorInfor.OriginalHp;
        }
        else
        {
            return OperateManager.GetSingleton().GetHero().mActorInfor.OriginalHp;
        }
    }
	public BattleState GetBattleState()
    {
        return mState;
    }

    public void SetBattleMode(BattleMode mode)
    {
        mMode = mode;
    }

    public void IsCompleteSection(int hp)
    {       
    }

    public BattleMode GetBattleMode()
    {
        return mMode;
    }

    /// <summary>
    /// A soft pause flag read by SetGamePause users. It is separate from BattleState.Pause, which
    /// Suspend sets.
    /// </summary>
    public bool Pause
    {
        get { return _pause; }
        set { _pause = value; }
    }
    /// <summary>
    /// Loads a level in order: beats, then LevelBPM from the first beat item, then the scene. It
    /// then sets the music and stage type, resets the counters and conditions, loads the TD actor
    /// if the template has one, loads the listed monsters, and fills the gold pool from them.
    /// </summary>
    public IEnumerator LoadBattleCottage(int cottageid)
    {
        // The guide flag is true only for FIRST_COTTAGE_ID.
        ProxyManager.guideDataProxy.isGuide = (cottageid==GameDefine.FIRST_COTTAGE_ID);
        UNetPkg.CottageTemplate template = ProxyManager.cottageDataProxy.GetTemplateById(cottageid);
        // Must complete before LevelBPM is read, since that reads item 0 of the beats loaded here.
        yield return StartCoroutine(BeatManager.GetSingleton().LoadCottageBeats(template.musicbeat));

        LevelBPM = BeatManager.GetSingleton().CurrentLevelBeat.GetItem(0).BPM;

        yield return StartCoroutine(ScenseManager.GetSingleton().LoadScense(template));

        mBattleMusic = template.musicBG;
        CottageBattleState = (BattleState)template.StageType;
      
        
        GoldCountInGame = 0;
        LoadBattleCondition(ProxyManager.cottageGameDataProxy.RealTask(template));

        string[] monsterid = template.MainBattleenemyID.Split(new[] { ',' });

        int TowerDefenceId = template.TowerDefneceID;

        // -1 means the level has no tower defence actor. An unknown ID is also skipped, because
        // the template lookup returns null.
        if (TowerDefenceId != -1)
        {
            UNetPkg.TowerDefenceTemplate tdTemplate = ProxyManager.towerDefneceProxy.GetTemplateById(TowerDefenceId);
            if (tdTemplate != null)
            {
                TDActorManager.GetSingleton().LoadTDActor(tdTemplate);
            }
        }
       
        
        EnemyManager.GetSingleton().KilledMonsterCount = 0;
        ReviveTimes = 0;
        PerfectTimes = 0;
        GoodTimes = 0;
        MissTimes = 0;
        RecordGoodPoints = 0;
        RecordTimeNeed = 0;
        RecordTime = 0;
        ReviveCount = 0;

        // Monster IDs are comma-separated. Empty entries and IDs without a template are skipped,
        // so "101,,102," loads 101 and 102. A non-numeric entry makes int.Parse throw and ends the
        // coroutine.
        for (int i = 0; i < monsterid.Length; i++)
        {
            if (string.IsNullOrEmpty(monsterid[i])) continue;
            UNetPkg.MonsterTemplate monster = ProxyManager.monsterDataProxy.GetTemplateById(int.Parse(monsterid[i]));
            if (monster == null) continue;
            EnemyManager.GetSingleton().LoadMonsters(int.Parse(monsterid[i]), monster);
        }
        // Runs after all monsters are loaded.
        EnemyManager.GetSingleton().InitGoldPool();
    }

    /// <summary>
    /// Section tempo over base tempo: a section at twice the base BPM gives 2. A SectionBPM of 0
    /// only logs and returns 0.
    /// </summary>
    public float GetTimeScaleRatio()
    {
        if (SectionBPM == 0) Debug.Log("secionBPM");
        return SectionBPM / GameDefine.BASE_BPM;
    }

    public IEnumerator LoadUnlimitedCottage(int cottageid) {
        yield break;
    }

	/// <summary>
	/// The scene counts as active in every state except End.
	/// </summary>
	public bool isScenseActive()
	{
		return (GetBattleState () != BattleState.End);
	}
    
    public void AddPoint(int _add)
    {
        OperateManager.GetSingleton().GetHero().SendMessage(ActorMsg.ActorMsg_PointGet,_add);
    }

    /// <summary>
    /// Replaces the previous conditions. Tasks are comma-separated and empty entries are skipped,
    /// so "a,,b" adds two tasks.
    /// </summary>
    private void LoadBattleCondition(string task)
    {
        mBattleConditionChecker.Reset();
        string[] tasks = task.Split(new[] { ',' });
        for (int i = 0; i < tasks.Length; i++)
        {
            if (string.IsNullOrEmpty(tasks[i])) continue;
            mBattleConditionChecker.AddTask(tasks[i]);
        }
    }
    /// <summary>
    /// Same parsing as LoadBattleCondition.
    /// </summary>
    private void Load(string task)
    {
        mBattleConditionChecker.Reset();
        string[] tasks = task.Split(new[] { ',' });
        for (int i = 0; i < tasks.Length; i++)
        {
            if (string.IsNullOrEmpty(tasks[i])) continue;
            mBattleConditionChecker.AddTask(tasks[i]);
        }        
    }

    /// <summary>
    /// Only quits to the home town.
    /// </summary>
    public IEnumerator Restart()
    {
        GetSingleton().QuitGame();
        yield break;
    }

    /// <summary>
    /// Checks run in order. Open dialogs, a settlement panel, timeScale 0 or the Pause state refuse
    /// first. An open UIPause then allows, even after a last-one hit or at End. Otherwise
    /// LastOneHitSuccess or End refuse, and anything else allows.
    /// </summary>
    public bool IsAllowPause()
    {
        if (UIPanelManager.Instance != null && UIPanelManager.Instance.IsUIOpened("UINpcTalking"))
        {
            return false;
        }

        if (UIPanelManager.Instance.IsUIOpened("UIRevive_popup"))
        {
            return false;            
        }

        if (UIPanelManager.Instance.IsUIOpened("UISettlement") || UIPanelManager.Instance.IsUIOpened("UISettlement_fail") || UIPanelManager.Instance.IsUIOpened("UISettlement_endless_mode"))
        {
            return false;
        }

        if (Time.timeScale == 0f)
        {
            return false;
        }

        if (GetBattleState() == BattleState.Pause)
        {
            return false;
        }

        if (UIPanelManager.Instance.IsUIOpened("UIPause"))
        {
            return true;
        }

        if (LastOneHitSuccess)
        {
            return false;
        }

        if (GetBattleState() == BattleState.End)
        {
            return false;
        }

        return true;

    }
	/// <summary>
	/// Pauses and shows the pause menu only when IsAllowPause passes.
	/// </summary>
	public void PauseAndShowUI()
    {
        if (!IsAllowPause())
        {
            return;
        }
        PauseBattle();
        UIPanelManager.Instance.OpenUI("UIPause");
    }

    /// <summary>
    /// Records the drop for analytics and plays the drop sound. Items of type 2 go straight to the
    /// player's bag; others go into the hero's battle data, which OpenGameResult moves to the bag
    /// only on success. Every item except the recovery item shows a pop text at the target.
    /// </summary>
    public void ProcessBattleDrop(int loot,Actor target,string dropSource)
    {
        UNetPkg.ItemTemplate Item = ProxyManager.itemProxy.GetTemplateById(loot);

        GameAnalyticsManager.GetSingleton().OnBonusDrop(dropSource, Item.Name);

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Iterm_Drop", true, false, false, 120.0f);
        if (Item.Type == 2)
        {
            ProxyManager.bagDataProxy.AddItem(loot);
        }
        else
        {
            BattleData bd = OperateManager.GetSingleton().GetHero().GetBattleData();
            bd.InsertBagItem(loot);
        }
        if (loot!=GameDefine.ITEM_ID_HE_RECOVER)
        {
		    PopCenter.GetSingleton().PopText(PopType.Item, null, target, 0, 0, loot);
        }
        else
        {//宝箱特殊处理
            UIBattleMain.GetSingleton().TalentActive(GameDefine.TALENT_NAME_RECOVERY); 
        }
    }
}
