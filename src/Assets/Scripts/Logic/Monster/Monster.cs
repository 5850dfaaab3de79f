/*
 * Drives an enemy in a rhythm battle, plus a small Pet actor at the end. Init parses a server
 * template into hit points, points, gold, loot pairs and tutorial steps. SetCreatePostion places
 * the monster off screen by its type, and SetBeatInfo supplies the timing that MoveToHero and the
 * judging windows are built from. CheckAttackLevel compares the beat timeline with those windows
 * and awards points through BattleManager. CheckTalent fills TalentGold and DropItemId, which Drop
 * later reads to spawn coins and roll loot, so CheckTalent has to run first. Pet only maps two
 * battle messages and a few states to animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Map 角色Monster定义文件
/// </summary>

public class Monster : Actor
{
    public int templateid;                                  //模版ID
    private DG.Tweening.Tweener mMoveTweener;                //移动器
    public ActorTweenMover mMonsterMover;                     // Mover 控制器/

    /// <summary>
    /// Keys looked up in RelativeParentPos through GetOffset; a key with no entry gives a zero
    /// offset.
    /// </summary>
    public static string PARENT_HERO = "HERO";
    public static string PARENT_GUIDE = "GUIDE";
    public static int DISTANCE_BETWEEN_HERO = 10;

    protected Actor mAtkTarget;                           //目标
    public MonsterType mMonsterType;                      //怪物类型
    protected BeatType mBeatType;                           //当前是被攻击，还是防御状态

    public float mMoveDelay;                              // 移动间隔时间
    public float mIdleDelay;                              // idle间隔时间
    protected float mMoveDelayCounter;                     //移动间隔计数器
    public int mMonsterIndex;                             //怪物的位置

    /// <summary>
    /// Point where hurt visuals are anchored.
    /// </summary>
    public Transform transHurt;                             //e 伤害 位置

    /// <summary>
    /// Built in Init from the template's springback string.
    /// </summary>
    public SpringBackData SpringBack;                     /// <summary> 弹回数据 </summary>


    /// <summary>
    /// Base gold from the template; Drop overwrites it with TalentGold.
    /// </summary>
    public int mGold;                                     /// <summary> 收集到的金币数量 </summary>
    /// <summary>
    /// Base score; results multiply it by 100, and a Good halves it first.
    /// </summary>
    public int mPoint;                                    /// <summary> 怪物的分数 </summary>
    /// <summary>
    /// Flat list of (item id, drop rate) pairs filled by ParseDropLoot; even slots hold ids, odd
    /// slots hold rates out of 1000.
    /// </summary>
    public List<int> mLoot;                               /// <summary> 掉落列表 </summary>

    /// <summary>
    /// Target's x at the moment SetAtkTarget ran; later target moves do not update it.
    /// </summary>
    public float TargetPositionX;                         /// <summary> 怪物攻击时停留的距目标的位置 </summary>

    public QTEJumpUp QteJumpup;                           /// <summary> QTE跳起来怪物 </summary>

    public bool NoHurt;                                    /// <summary> 镜头居中的怪，需要特殊对待 </summary>

    public int ActionId;

    /// <summary>
    /// -1 means no talent drop; CheckTalent sets it and Reset and Init restore -1.
    /// </summary>
    public int DropItemId = -1;                             /// <summary> 怪物死亡掉落物品类型ID </summary>

    public string ExtraData;                              /// <summary> 特殊数据所配 </summary>

    public int AttackActionId;                            /// <summary> 特殊动作 id </summary>

    /// <summary>
    /// First value of the template's TargetOffset pair; an Air monster shifts left by this much on
    /// its first move step.
    /// </summary>
    public float TargetOffset;                            /// <summary> 精灵对于目标的偏移位置 </summary>
    public float TDActorAttackOffset;                     /// <summary> 目标要做此动作，需目标再后退多少 </summary>
    public float TDActorPlayHurtAniOffset;                /// <summary> 远程怪物，需要目标提前播放受伤动作，提前的偏移量</summary>

    /// <summary> 怪物受击的效果 </summary>
    public Effect HurtEffect;
    /// <summary> 普通受击的效果 </summary>
    public Effect NormalHurtEffect;
    /// <summary> 天赋激活时受击的效果 </summary>
    public Effect TalentActiveEffect;
    public bool ShowGuideFlag;                            //防止新手指示图出现多次

    public bool IsLastOneHit;                              //该物体是当前攻击序列中的最后一个



    public float MoveInterval;//移动间隔
    public bool MoveToHeroFlag;//怪物移动到目标
    public float AttackTime;//攻击时间
    public float OneBeatTime;//一个节拍的总时间
    public float DistanceBetweenHero;//与主角生成时的位移的长度

    public int FlyMoveStep;//飞行怪的步数

    public Reminder GuideReminder;
    public List<int> GuideLists;
    public int GuideReminderIndex;

    /// <summary>
    /// Set by ResultPerfect or ResultGood; Drop rolls the loot table only when this is Perfect.
    /// </summary>
    public PopType CurrentPopType;//当前命中的类型几个good还是perfect，只适用于一套连击
    /// <summary>
    /// Gold after the GOLD_ADD talent, computed in CheckTalent and used as the coin count in Drop.
    /// </summary>
    public int TalentGold;         //天赋获得的金币
    public bool DropItemFlag;      //天赋掉落道具

    public bool PlayAttackAniFlag;  //播放攻击动画标识

    /// <summary>
    /// Restores animation speed before hiding, so a monster frozen by DeadFreeze is not left
    /// paused.
    /// </summary>
    public override void Death()
    {
        if (mStatePrev.State == EnumActorState.Injure)
        {
        }
        ResumeAnimation();
        gameObject.SetActive(false);
        if (EnemyManager.GetSingleton().GetEnemyCount() == 0&& BattleManager.GetSingleton().GetBattleState()==BattleState.End
            &&OperateManager.GetSingleton().GetHero().GetHP()!=0)
        {
        }
    }

    /// <summary>
    /// 播放新手引导声音
    /// </summary>
    public void PlayGuideSound(int index, bool isLeft)
    {
        // Guide audio plays only in the guide level and only while BattleManager allows beat-point
        // sounds.
        if (ProxyManager.cottageGameDataProxy.IsGuideLevel())
        {
            if (BattleManager.GetSingleton().PlayBeatPointFlag)
            {
                // index is 1-based, so index 1 plays entry 0 of the guide sound table; an index of
                // 0 would read out of range.
                FMODAudioPlayer.SharedInstance().PlaySoundEffect(GameDefine.AUDIO_EVENT_GUIDE_SOUND_EFFECT[index - 1], true, true, false, 120f);

                if (isLeft)
                {
                    // The spoken direction cue is added only for guide step 1; other steps get the
                    // effect sound alone.
                    if (index == 1)
                    {
                        StartCoroutine(PlaySound("event:/SFX/VO/vo_left"));
                    }
                    
                }
                else
                {
                    if (index == 1)
                    {
                        StartCoroutine(PlaySound("event:/SFX/VO/vo_right"));
                    }
                }
            }
        }
    }
     
    /// <summary>
    /// 延迟播放声音
    /// </summary>
    /// <param name="_soundName"></param>
    /// <returns></returns>
    private IEnumerator PlaySound(string _soundName)
    {
        // Delays the voice line by 0.3 seconds so it follows the effect sound started just before
        // it.
        yield return new WaitForSeconds(0.3f);

        FMODAudioPlayer.SharedInstance().PlaySoundEffect(_soundName, true, true, false, 120f);
    }

    /// <summary>
    /// 显示引导
    /// </summary>
    public void ShowGuideReminder()
    {
        // Takes the next guide entry and moves the cursor on, wrapping to 0. With GuideLists
        // {1,-1,2}, successive calls use 1, -1, 2, 1 and so on.
        GuideReminder.gameObject.SetActive(true);
        int index = GuideLists[GuideReminderIndex];
        GuideReminderIndex++;
        if (GuideReminderIndex >= GuideLists.Count)
        {
            GuideReminderIndex = 0;
        }
        // An attack beat shows the attack hint with the right-side voice, and a defence beat shows
        // the defence hint with the left-side voice. An entry of -1 hides the hint for that beat.
        if (mBeatType == BeatType.Attack)
        {
            if (index != -1)
            {
                string name = GetGuideAnimationName(EnumActorState.Attack, index);
                GuideReminder.SetState(EnumActorState.Attack, EnumActorSubState.None, true, name);
                PlayGuideSound(index, false);
            }
            else
            {
                GuideReminder.HideAnimation();
            }
        }
        else if (mBeatType == BeatType.Defence)
        {
            if (index != -1)
            {
                string name = GetGuideAnimationName(EnumActorState.Defence, index);
                GuideReminder.SetState(EnumActorState.Defence, EnumActorSubState.None, true, name);
                PlayGuideSound(index, true);
            }
            else
            {
                GuideReminder.HideAnimation();
            }
        }

        // Every call hides the reminder again after 0.3 seconds, whichever branch ran. A BeatType
        // of None still activates the reminder and moves the cursor on.
        StartCoroutine(HideGuideReminderByDelay(0.3f));
    }

    /// <summary>
    /// 杀死了怪物
    /// </summary>
    /// <param name="monsterId"></param>
    public virtual void KilledMonster(int monsterId)
    {

    }

    /// <summary>
    /// 怪物逃跑了
    /// </summary>
    /// <param name="monsterId"></param>
    public virtual void MonsterEscape(int monsterId)
    {

    }

    public virtual void ReStart()
    { 
        
    }

    /// <summary>
    /// Flashes the perfect-attack hint for 0.3 seconds; the reminder must already exist through
    /// LoadGuideReminder.
    /// </summary>
    public void ShowGuideAttackPerfect()
    {
        GuideReminder.gameObject.SetActive(true);
        GuideReminder.SetState(EnumActorState.AttackPerfect, EnumActorSubState.None, true, GameDefine.GUIDE_ATTACK_PERFECT);
        StartCoroutine(HideGuideReminderByDelay(0.3f));
    }

    public void ShowGuideDefencePerfect()
    {
        GuideReminder.gameObject.SetActive(true);
        GuideReminder.SetState(EnumActorState.DefencePerfect, EnumActorSubState.None, true, GameDefine.GUIDE_DEFENCE_PERFECT);
        StartCoroutine(HideGuideReminderByDelay(0.3f));
    }

    /// <summary>
    /// Maps a 1-based guide index to an animation name. Index 2 reads element 1 of the attack or
    /// defence table, and other states get an empty name.
    /// </summary>
    public string GetGuideAnimationName(EnumActorState state, int index)
    {
        switch (state)
        {
            case EnumActorState.Attack:
                return GameDefine.GUIDE_ATTACK_ANI_NAME[index - 1];
            case EnumActorState.Defence:
                return GameDefine.GUIDE_DEFENCE_ANI_NAME[index - 1];
            default:
                return string.Empty;
        }
    }

    public IEnumerator HideGuideReminderByDelay(float dt)
    {
        yield return new WaitForSeconds(dt);
        GuideReminder.gameObject.SetActive(false);
    }

    /// <summary>
    /// 加载引导提示
    /// </summary>
    public void LoadGuideReminder()
    {
        // Loads and instantiates the reminder prefab from Resources, keeps it hidden and parents
        // it to this monster.
        GameObject guideObj = Instantiate(Resources.Load("Actor/Other/Reminder")) as GameObject;
        GuideReminder = guideObj.GetComponent<Reminder>();
        guideObj.SetActive(false);
        guideObj.transform.parent = gameObject.transform;
        // The position is set in world space after parenting: x is the guide offset alone, and y
        // is 7 above the guide offset for attack monsters or 3 for the rest. This relies on
        // mBeatType already being set, which Init does.
        Vector2 offsetVector = GetOffset(Monster.PARENT_GUIDE);

        if (mBeatType == BeatType.Attack)
        {
            guideObj.transform.position = new Vector3(0f + offsetVector.x, 7f + offsetVector.y, 1f);
        }
        else
        {
            guideObj.transform.position = new Vector3(0f + offsetVector.x, 3f + offsetVector.y, 1f);
        }
    }

    /// <summary>
    /// Fills every per-template field, so it runs before placement or movement. BeatType is
    /// assigned before SetMonsterInfor and the other parsers run.
    /// </summary>
    public void Init(UNetPkg.MonsterTemplate template)
    {
        templateid = template.Type;
        ParseParentPos(template.parent);
        ParseAction(template.actionName);
        mMonsterType = (MonsterType)template.MonsterType;
        BeatType = (BeatType)template.beatType;
        SetAttackBackType(template.AttackBack);
        SetMonsterInfor(template);
        ParseEventAfx(template.EventAfx);
        ParseAnimations(template.animations);
        ParseRunAwayContinueAction(template.RunAwayContinueAction);
        // TargetOffset must hold at least two comma-separated numbers parsed with invariant
        // culture. For example, "1.5,0.8" gives TargetOffset 1.5 and TDActorAttackOffset 0.8.
        string[] vals = template.TargetOffset.Split(new char[] { ',' });
        TargetOffset = float.Parse(vals[0], System.Globalization.CultureInfo.InvariantCulture);
        TDActorAttackOffset = float.Parse(vals[1], System.Globalization.CultureInfo.InvariantCulture);
        // The hurt-animation lead is fixed at 1 here rather than read from the template.
        TDActorPlayHurtAniOffset = 1;
        SpringBack = new SpringBackData(template.springback);
        ParseDropLoot(template.loot);
        ParseGuide(template.guide);
        // Clears any talent drop left from a previous use of this object.
        DropItemId = -1;
        DropItemFlag = false;
    }

    /// <summary>
    /// Parses a comma-separated list of ints, such as "1,-1,2", and appends them to GuideLists.
    /// Existing entries are not cleared, so a second call makes the list longer. Each entry has to
    /// parse as an int; int.Parse throws on an empty piece such as the one an empty string gives.
    /// </summary>
    public void ParseGuide(string str)
    {
        if (GuideLists == null)
        {
            GuideLists = new List<int>();
        }
        string[] guides = str.Split(new char[]{','});
        for (int i = 0; i < guides.Length; i++)
        {
            GuideLists.Add(int.Parse(guides[i]));
        }
        // Resets the cursor so ShowGuideReminder starts again from the first entry.
        GuideReminderIndex = 0;
    }

    virtual public string GetAttackAnimationName(int monsterid)
    {
        return string.Empty;
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    public IEnumerator StopMove(float duration)
    {
        // Waits the given seconds, then stops every iTween running on this object.
        yield return new WaitForSeconds(duration);

        iTween.Stop(gameObject);
    }

    /// <summary>
    /// 怪物受击的效果
    /// </summary>
    public void PlayHurtEffect(bool talentActive)
    {
        //如果天赋出触发，播放天赋动画
        if (talentActive)
        {
            if (TalentActiveEffect != null)
            {
                HurtEffect = TalentActiveEffect;
                HurtEffect.gameObject.SetActive(true);
            }
        }
        //如果天赋未出发，或无天赋动画，播放普通动画
        else
        {
            if (NormalHurtEffect != null)
            {
                HurtEffect = NormalHurtEffect;
                HurtEffect.gameObject.SetActive(true);
            }
        }
        //如果受击效果存在
        if (HurtEffect != null)
        {
            // Alpha goes back to 1 before playing, because a replayed effect may have been left
            // faded.
            HurtEffect.mAnimation.SetAlpha(1f);
            HurtEffect.PlayEffect();
        }

    }

    /// <summary>
    /// Meant to be polled: it hides the active hurt effect only once its animation reports it has
    /// finished.
    /// </summary>
    public void BossHurtEnd()
    {
        if (HurtEffect != null && HurtEffect.gameObject.activeInHierarchy)
        {
            if (HurtEffect.mAnimation.IsAnimationOver())
            {
                HurtEffect.gameObject.SetActive(false);
            }
        }
    }

    public void HOTMove(Actor target, float duration)
    {
    }

    public void HOTMoveX(float target, float duration)
    {
    }

    public void HOTMoveY(float target, float duration)
    {
    }

    /// <summary>
    /// Clears the beat role; ShowGuideMask and the result sounds then take their defence or no-op
    /// branches.
    /// </summary>
    public void ResetBeatType()
    {
        mBeatType = BeatType.None;
    }

    /// <summary>
    /// Samples the beat timeline once and grades it. With OneBeatTime 1 and AttackTime 0, the
    /// windows are good 0.67 to 0.97, perfect 0.97 to 1.17 and a second good 1.17 to 1.27. Good
    /// windows are tested first. Any time outside all three windows still counts as Good, so this
    /// never scores a miss.
    /// </summary>
    public void CheckAttackLevel()
    {
        float currentTime = BeatManager.GetSingleton().GetTimeLinePosition();

        float goodStartTime = GetGoodStartTime();
        float goodEndTime = GetGoodEndTime();

        float goodStartTime2 = GetGoodStartTime2();
        float goodEndTime2 = GetGoodEndTime2();

        float perfectStartTime = GetPerfectStartTime();
        float perfectEndTime = GetPerfectEndTime();

        if ((Utility.CompareFloatGreater(currentTime, goodStartTime) &&
            Utility.CompareFloatLess(currentTime, goodEndTime)) ||
            (Utility.CompareFloatGreater(currentTime, goodStartTime2) &&
            Utility.CompareFloatLess(currentTime, goodEndTime2)))
        {
            ResultGood();
        }
        else if (currentTime > perfectStartTime && Utility.CompareFloatLess(currentTime, perfectEndTime))
        {
            ResultPerfect();
        }
        else
        {
            ResultGood();
        }
    }

    /// <summary>
    /// 完美结果
    /// </summary>
    public void ResultPerfect()
    {
        // Attack perfects play the hero's perfect sound. Defence perfects play it only for heroes
        // of 4 stars or more, and other heroes get a generic defence sound.
        Hero hero = OperateManager.GetSingleton().GetHero();
        if (mBeatType == BeatType.Attack)
        {
            //设置主角攻击声音
            FMODAudioPlayer.SharedInstance().PlaySoundEffect(hero.mData.AudioEventPerfect);
        }
        else
        {
            //高星是角色语音
            if (hero.mData.star >= 4)
            {
                FMODAudioPlayer.SharedInstance().PlaySoundEffect(hero.mData.AudioEventPerfect);
            }
            else
            {
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Defence_Perfect");
            }
        }

        // Reports the result, counts the perfect and the kill, then adds mPoint times 100 after
        // the SCORE_ADD talent. For example, mPoint 5 passes 500 to the talent check.
        BattleManager.GetSingleton().CheckAttackResult(PopType.Perfect);
        CurrentPopType = PopType.Perfect;
        BattleManager.GetSingleton().PerfectTimes += 1;
        ++EnemyManager.GetSingleton().KilledMonsterCount;

        ShowGuideMask();
        BattleManager.GetSingleton().AddPoint(hero.CheckBuffAndTalent(TalentType.SCORE_ADD, mPoint * 100, ref TalentActive));
    }

    /// <summary>
    /// 不完美结果
    /// </summary>
    public void ResultGood()
    {
        // A talent may upgrade a Good to Perfect. The upgraded case scores like a perfect but
        // skips the perfect sound and the Good recording.
        Hero hero = OperateManager.GetSingleton().GetHero();

        PopType popType = PopType.Good;
        if (hero.CanGood2Perfect(ref TalentActive))
        {
            popType = PopType.Perfect;
            CurrentPopType = PopType.Perfect;
            BattleManager.GetSingleton().PerfectTimes += 1;
            BattleManager.GetSingleton().AddPoint(hero.CheckBuffAndTalent(TalentType.SCORE_ADD, mPoint * 100, ref TalentActive));
        }
        else
        {
            popType = PopType.Good;
            CurrentPopType = PopType.Good;
            BattleManager.GetSingleton().GoodTimes += 1;
            // A Good halves mPoint with integer shift before scaling. mPoint 5 gives 2, so 200
            // goes to the talent check. Template 603 instead takes mPoint times 100 with no talent
            // applied.
            int pointGet = mPoint;
            if (templateid != 603)
            {
                pointGet = hero.CheckBuffAndTalent(TalentType.SCORE_ADD, (mPoint >> 1) * 100, ref TalentActive);
            }
            else
            {
                pointGet = mPoint * 100;
            }
            // The first RecordTimeNeed Good results also add their points to RecordGoodPoints.
            if (BattleManager.GetSingleton().RecordTime < BattleManager.GetSingleton().RecordTimeNeed)
            {
                BattleManager.GetSingleton().RecordGoodPoints += pointGet;
                BattleManager.GetSingleton().RecordTime += 1;
            }
            BattleManager.GetSingleton().AddPoint(pointGet);
        }
        // The result is reported after the points, with popType holding Good or the upgraded
        // Perfect.
        BattleManager.GetSingleton().CheckAttackResult(popType);
        ShowGuideMask();

        ++EnemyManager.GetSingleton().KilledMonsterCount;
    }

    /// <summary>
    /// 显示引导高光
    /// </summary>
    public void ShowGuideMask()
    {
        // Highlights the right-side control for attack beats and the left-side control for defence
        // beats. This runs only when the guide UI exists and is not already showing its mask
        // automatically.
        if (mBeatType == BeatType.Attack)
        {
            if (UIGuideGamePlay.IsInitialized())
            {
                if(!UIGuideGamePlay.GetSingleton().ShowMaskByAutoCheck)
                UIGuideGamePlay.GetSingleton().ShowGuideAnimation(DIRECTION.RIGHT);
            }
        }
        else if (mBeatType == BeatType.Defence)
        {
            if (UIGuideGamePlay.IsInitialized())
            {
                if(!UIGuideGamePlay.GetSingleton().ShowMaskByAutoCheck)
                    UIGuideGamePlay.GetSingleton().ShowGuideAnimation(DIRECTION.LEFT);
            }
        }
    }

    /// <summary>
    /// 检测节奏点位置
    /// </summary>
    public PopType GetCheckBeatPoint()
    {
        // Uses the same windows as CheckAttackLevel but has no side effects, and returns None when
        // the time is in no window.
        float currentTime = BeatManager.GetSingleton().GetTimeLinePosition();

        float goodStartTime = GetGoodStartTime();
        float goodEndTime = GetGoodEndTime();

        float goodStartTime2 = GetGoodStartTime2();
        float goodEndTime2 = GetGoodEndTime2();

        float perfectStartTime = GetPerfectStartTime();
        float perfectEndTime = GetPerfectEndTime();


        if ((Utility.CompareFloatGreater(currentTime, goodStartTime) &&
            Utility.CompareFloatLess(currentTime, goodEndTime)) ||
              (Utility.CompareFloatGreater(currentTime, goodStartTime2) &&
            Utility.CompareFloatLess(currentTime, goodEndTime2)))
        {
            return PopType.Good;
        }
        else if (currentTime > perfectStartTime && Utility.CompareFloatLess(currentTime, perfectEndTime))
        {
            return PopType.Perfect;
        }
        else
        {
            return PopType.None;
        }
    }

    /// <summary>
    /// 怪物移动到Boss
    /// </summary>
    virtual public void MoveToHeroWithBoss()
    {
        // Moves to the hero's position plus the hero offset over MoveInterval plus one fifth of a
        // beat, at depth -2.
        Vector2 offsetVector = GetOffset(PARENT_HERO);

        Vector3 position = new Vector3(OperateManager.GetSingleton().GetHero().transform.position.x + offsetVector.x,
            OperateManager.GetSingleton().GetHero().transform.position.y + offsetVector.y, -2f);
        float time = (MoveInterval + GetAverageBeatTime());
        iTween.MoveTo(this.gameObject, iTween.Hash("position", position,
            "time",time, "EaseType", "linear"));
    }

    /// <summary>
    /// Sets the hero as the attack target when none is set, then computes the stop point as the
    /// target position plus the hero offset. The switch reads the mMonsterType field; the type
    /// argument is not used.
    /// </summary>
    public void MoveToHero(MonsterType type, int step = 0)
    {
        if (mAtkTarget == null)
            SetAtkTarget(OperateManager.GetSingleton().GetHero());
        Vector2 offsetVector = GetOffset(Monster.PARENT_HERO);
        // 怪物移动到英雄前
        Vector3 position = new Vector3(mAtkTarget.transform.position.x + offsetVector.x,
            mAtkTarget.transform.position.y + offsetVector.y, -1f);
        switch (mMonsterType)
        {
                // 陆地怪物，移动到英雄前
            case MonsterType.Land:
                iTween.MoveTo(this.gameObject, iTween.Hash("position", position,
                    "time", MoveInterval, "EaseType", "linear"));
                break;
                // 从上往下飞行怪物
            case MonsterType.Downward:
                
                // Downward monsters stop 5 to the right of and 3 below the normal stop point.
                iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(mAtkTarget.transform.position.x + offsetVector.x + 5,
                    mAtkTarget.transform.position.y + offsetVector.y - 3, -1f), 
                    "time", MoveInterval, "EaseType", "linear"));
                break;
                // 飞行怪物1
            case MonsterType.Air:
                // Air monsters move in two calls. Step 0 slides left by TargetOffset over one beat
                // to line up with the hero. Step 1 flies to the stop point over one beat plus a
                // fifth of a beat.
                FlyMoveStep = step;
                if (step == 0)
                {
                    Vector3 tempPos = new Vector3(gameObject.transform.position.x - TargetOffset,
                        gameObject.transform.position.y, -1f);
                    //第一步节奏点，与人物水平对齐
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", tempPos,
                        "time", OneBeatTime, "EaseType", "linear"));
                }
                else if (step == 1)
                {
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", position,
                        "time", OneBeatTime + GetAverageBeatTime(), "EaseType", 
                        "linear"));
                }
                break;
                // 飞行怪物2
            case MonsterType.Air2:
                //怪物是由大到小，由远及近移动
                FlyMoveStep = step;
                // Air2 monsters spawn hidden at half scale. Step 0 reveals them and grows them to
                // full size through WaitOneBeatTime. Step 1 flies in like an Air monster.
                if (step == 0)
                {
                    //怪物缓慢变化
                    StartCoroutine(WaitOneBeatTime());
                }
                else if (step == 1)
                {
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", position,
                        "time", OneBeatTime + GetAverageBeatTime(), "EaseType", 
                        "linear"));
                }

                break;
                // QTE动作怪物
            case MonsterType.QTE_JumpUp:
                // QTE monsters hand their run timing to the QteJumpup component instead of moving
                // here.
                QteJumpup.SetState(EnumActorState.Run, MoveInterval, OneBeatTime);
                break;

        }
    }

    /// <summary>
    /// Waits one beat, shows the monster, then scales it to 1 over another beat.
    /// </summary>
    public IEnumerator WaitOneBeatTime()
    {
        yield return new WaitForSeconds(OneBeatTime);
        ShowAnimation();
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),
            "time", OneBeatTime, "EaseType","linear"));
    }

    /// <summary>
    /// Copies the timing that drives every judging window. An AttackActionId of -1 in the beat data
    /// keeps the current value.
    /// </summary>
    public void SetBeatInfo(BeatInfo info)
    {
        MoveInterval = info.MoveInterval;
        OneBeatTime = info.OneBeatTime;
        AttackTime = info.AttackTime;
        mMonsterIndex = info.Data.mMonsterIndex;
        ActionId = info.Data.ActionID;
        if (info.Data.AttackActionId != -1)
        {
            AttackActionId = info.Data.AttackActionId;
        }
    }

    public void SetAttackActionId(int actionId)
    {
        AttackActionId = actionId;
    }

    /// <summary>
    /// 怪物移出屏幕
    /// </summary>
    public void MoveOutOfScreen()
    {
        // Sends the monster back the way it came, to the target's x minus its spawn distance. Air
        // and Air2 use the target's y and depth 0. A target must already be set, which MoveToHero
        // ensures.
        switch (mMonsterType)
        {
            case MonsterType.Air:
            case MonsterType.Air2:
                {
                    float tempX = mAtkTarget.transform.position.x - DistanceBetweenHero;
                    if (tempX >= 0f)
                    {
                    }
                    iTween.MoveTo(this.gameObject, 
                        iTween.Hash("position", new Vector3(tempX, mAtkTarget.transform.position.y,
                        0f),"time", MoveInterval, 
                        "EaseType", "linear"));
                }
                break;
            case MonsterType.Land:
                {
                    float tempX = mAtkTarget.transform.position.x - DistanceBetweenHero;
                    // Land monsters always end at -5.1 or further left. For example, a target at x
                    // 2 with distance 4 gives -2, which is raised to -5.1.
                    if (tempX >= -5f)
                    {
                        tempX = -5.1f;
                    }
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", 
                        new Vector3(tempX, mAtkTarget.transform.position.y,
                        0f), "time", MoveInterval,
                        "EaseType", "linear"));
                }
                break;
        }
    }

    /// <summary>
    /// 使用iTween移动怪物
    /// </summary>
    /// <param name="target"></param>
    /// <param name="time"></param>
    /// <param name="isMoveOrUpdate"></param>
    public void ITweenMove(Actor target, float time, bool isMoveOrUpdate)
    {
    }

    /// <summary>
    /// Drops the tweener reference once it has been killed.
    /// </summary>
    private void OnKillMove()
    {
        mMoveTweener = null;
    }

    virtual public void OnMoveComplete()
    {

    }

    /// <summary>
    /// Caches the target's x when a target is given; a null target clears mAtkTarget and leaves
    /// TargetPositionX unchanged.
    /// </summary>
    public void SetAtkTarget(Actor target)
    {
        mAtkTarget = target;
        if (target != null)
        {
            TargetPositionX = target.transform.position.x;
        }
    }

    public BeatType BeatType
    {
        get { return mBeatType; }
        set { mBeatType = value; }
    }

    //设置怪物的动态配表，如血量和速度
    public void SetMonsterInfor(UNetPkg.MonsterTemplate _template)
    {
        // Creates actor info on first use only; later calls overwrite its values.
        if (mActorInfor == null)
        {
            mActorInfor = new ActorInfor();
        }
        // hp is a comma list with one value per difficulty, indexed by the DifficultyMode enum.
        // For example, "100,150,200" gives 150 when the mode casts to 1. OriginalHp keeps the
        // starting value.
        string[] vals = _template.hp.Split(new char[] { ',' });
        mActorInfor.mHp = int.Parse(vals[(int)BattleManager.DifficultyMode]);
        mActorInfor.OriginalHp = mActorInfor.mHp;
        mPoint = _template.Points;
        mGold = _template.Gold;
    }

    /// <summary>
    /// Expects "id:rate" pairs separated by commas. "12:300,15:50" gives {12,300,15,50}. A string
    /// with no colon leaves the list empty, and empty pieces from a trailing comma are skipped.
    /// mLoot has to exist before this runs.
    /// </summary>
    public void ParseDropLoot(string loot)
    {
        mLoot.Clear();
        if (loot.IndexOf(":") < 0)
        {
            return;
        }

        string[] vals = loot.Split(new char[] { ',' });
        for (int i = 0; i < vals.Length; i++)
        {
            if (string.IsNullOrEmpty(vals[i]))
            {
                continue;
            }
            int index = vals[i].IndexOf(":");
            mLoot.Add(int.Parse(vals[i].Substring(0, index)));
            mLoot.Add(int.Parse(vals[i].Substring(index + 1)));
        }
    }

    /// <summary>
    /// Horizontal distance only; an attack target must be set.
    /// </summary>
    public float GetDistanceBetweenHero()
    {
        return Mathf.Abs((mAtkTarget.transform.position.x - gameObject.transform.position.x));
    }

    /// <summary>
    /// An empty or unknown parent key gives a zero offset instead of throwing.
    /// </summary>
    public Vector2 GetOffset(string parent)
    {
        return (parent == string.Empty || !RelativeParentPos.ContainsKey(parent))
            ? Vector2.zero : RelativeParentPos[parent];
    }

    virtual public void SetCreatePostion(string parent, int slotIndex = 0)
    {
        // temp is the world position of the screen's top-right corner. Most types spawn relative
        // to it, plus the parent offset, at depth -1.
        Vector3 temp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Vector2 offsetVector = GetOffset(parent);
        switch (mMonsterType)
        {
            case MonsterType.Air2:
                // Air2 spawns just inside the right edge and stacks upward from the sky line. Slot
                // 0 sits 4 heights up and slot 3 sits 1 height up. It starts at half scale and
                // hidden for WaitOneBeatTime to reveal.
                mCachedTransform.position = new Vector3(temp.x + GetWidth() - 20f + offsetVector.x, 
                    ScenseManager.GetSingleton().mTransSky.position.y + GetHeight() *
                    (4 - slotIndex) + offsetVector.y, -1f);

                SetScale(0.5f);
                HideAnimation();
                break;
            case MonsterType.Air:
                // Air monsters also spread right by half a width per slot, so slot 2 spawns one
                // extra width further out.
                mCachedTransform.position = new Vector3(temp.x + GetWidth() + slotIndex * (GetWidth() / 2) + offsetVector.x, 
                    ScenseManager.GetSingleton().mTransSky.position.y + GetHeight() * (4 - slotIndex) + offsetVector.y,
                    -1f);
                break;
            case MonsterType.Land:
                mCachedTransform.position = new Vector3(temp.x - GetWidth() + offsetVector.x, 
                    ScenseManager.GetSingleton().mHeroStartPoint.position.y + offsetVector.y, -1f);
                break;
            case MonsterType.Downward:
                mCachedTransform.position = new Vector3(OperateManager.GetSingleton().GetHero().GetPositionX() + 5 + offsetVector.x, 
                    temp.y + offsetVector.y, -1f);
                break;
            case MonsterType.QTE_JumpUp:
                // QTE monsters are attached to the UI root at its origin instead of being placed
                // in the world.
                transform.parent = UIPanelManager.Instance.UIRootTrans;
                transform.localPosition = Vector3.zero;
                transform.localScale = Vector3.one;
                break;
            case MonsterType.Navy:
                mCachedTransform.position = new Vector3(temp.x + GetWidth()*0.5f + offsetVector.x,
                    ScenseManager.GetSingleton().mTransRiver.position.y + offsetVector.y, -1f);
                break;
            case MonsterType.Boss:
                mCachedTransform.position = new Vector3(temp.x - GetWidth() + offsetVector.x, 
                    ScenseManager.GetSingleton().mHeroStartPoint.position.y + offsetVector.y, -1f);
                break;
        }
        // Recorded for every type, QTE included, as the spawn x minus the hero start x.
        // MoveOutOfScreen uses it to send the monster back by the same amount.
        DistanceBetweenHero = mCachedTransform.position.x - ScenseManager.GetSingleton().mHeroStartPoint.position.x;
    }

    public void CheckTalent()
    {
        Hero hero = OperateManager.GetSingleton().GetHero();
        // Gold is scaled by 100 before the talent check and divided back afterwards. If 300 comes
        // back as 360, TalentGold is 3 after integer division.
        TalentGold = hero.CheckBuffAndTalent(TalentType.GOLD_ADD, mGold*100, ref TalentActive)/100;
        // The ATK_DROP talent returns an item id, starting from -1. Only ids of 1 or more arm the
        // drop that Drop processes once.
        DropItemId = hero.CheckBuffAndTalent(TalentType.ATK_DROP, -1, ref TalentActive);
        if (DropItemId >= 1)
        {
            DropItemFlag = true;
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Clears per-attack flags so a pooled monster can be reused. Loot, guide lists and
        // template values stay as they are.
        FlyMoveStep = 0;
        GuideReminderIndex = 0;
        mFaceRight = false;
        MoveToHeroFlag = false;
        ShowGuideFlag = false;
        IsLastOneHit = false;
        DropItemFlag = false;
        DropItemId = -1;
        TalentGold = 0;
        PlayAttackAniFlag = false;
    }

    /// <summary>
    /// 掉落 /
    /// </summary>
    public void Drop()
    {
        // Coins spawn on the skeleton, so a monster without one drops nothing, including loot.
        if (mSkeletonUtility == null)
        {
            return;
        }
        Spine.Slot[] slot = mSkeletonUtility.skeletonRenderer.skeleton.Slots.ToArray();
        int count = slot.Length;
        int val = 1;
        Hero hero = OperateManager.GetSingleton().GetHero();
        // TalentGold is the coin total. Above the cap, the coin count is capped and each coin
        // carries the quotient. With a cap of 10 and 25 gold, 10 coins of value 2 are spawned.
        mGold = TalentGold;
        if (mGold > GameDefine.MAX_GOLD_COUNT)
        {
            val = mGold / GameDefine.MAX_GOLD_COUNT;
            mGold = GameDefine.MAX_GOLD_COUNT;
        }
        if (mGold != 0)
        {
            //播放金币掉落声音
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/GoldDrop");
        }
        Vector2 randomV;
        int j = 0;
        // When this is the last monster, each coin is credited to the hero at once and goldFlag is
        // cleared. A coin the pool cannot supply is credited at once as well.
        bool isLastOne = EnemyManager.GetSingleton().IsLastOneMonster();
        for (int i = 0; i < mGold; ++i)
        {
            Gold gold = EnemyManager.GetSingleton().GetGoldFromPool();
            if (gold != null)
            {
                if (isLastOne)
                {
                    gold.goldFlag = false;
                }
                gold.gameObject.SetActive(true);
                randomV = UnityEngine.Random.insideUnitCircle;
                gold.val = val;
                if(isLastOne)
                    OperateManager.GetSingleton().GetHero().SendMessage(ActorMsg.ActorMsg_GoldGet, val);
                j = UnityEngine.Random.Range(0, count);
                // Each coin sits on a random skeleton slot's bone, scaled by 5, plus up to one
                // unit of random jitter around the monster.
                gold.transform.position = new Vector3(mCachedTransform.position.x + slot[j].Bone.WorldX * 5f + randomV.x,
                    mCachedTransform.position.y + slot[j].Bone.WorldY * 5f + randomV.y, 0);
                gold.transform.localScale = Vector3.one;
            }
            else
                OperateManager.GetSingleton().GetHero().SendMessage(ActorMsg.ActorMsg_GoldGet, val);
        }
        // A talent drop is processed at most once, because the flag is cleared straight after.
        if (DropItemFlag)
        {
            BattleManager.GetSingleton().ProcessBattleDrop(DropItemId, this, "天赋掉落");
            DropItemFlag = false;
        }
        if (CurrentPopType == PopType.Perfect)
        {
            float drop = 0;
            int dropVal = 0;
            // Only perfect hits roll the loot, and one roll in 0 to 999 is shared by all entries.
            // The first entry whose rate exceeds the roll drops, and the loop stops there. With
            // DropRateUp 100 and a rate of 200, the bonus rounds to 20, so rolls below 220 drop.
            int randonVal = UnityEngine.Random.Range(0, 1000);
            for (int i = 0; i < mLoot.Count; i += 2)
            {
                drop = ScenseManager.GetSingleton().CheckScenseTalent(TalentType.DropRateUp, 0, 0);
                if (drop != 0)
                {
                    int d = (int)Math.Round(mLoot[i + 1] * (drop / 1000), MidpointRounding.AwayFromZero);
                    dropVal = mLoot[i + 1] + d;
                }
                else
                {
                    dropVal = mLoot[i + 1];
                }
                if (randonVal < dropVal)
                {
                    BattleManager.GetSingleton().ProcessBattleDrop(mLoot[i], this, mMonsterIndex.ToString());
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Freezes the current frame in the dead state unless the battle has already ended.
    /// </summary>
    public void DeadFreeze()
    {
        if (BattleManager.GetSingleton().GetBattleState() == BattleState.End)
        {
            return;
        }
        PauseAnimation();
        SetState(EnumActorState.Dead);
    }

    public float GetGoodStartTime()
    {
        // The good window opens 3.35 average beats after AttackTime. With OneBeatTime 1, that is
        // 0.67 seconds after it.
        return AttackTime + GetAverageBeatTime() * 3.35f;
    }

    /// <summary>  
    /// 配置为好的结束时间
    /// </summary>

    public float GetGoodStartTime2()
    {
        // The second good window starts where the perfect window ends.
        return GetPerfectEndTime();
    }

    public float GetGoodEndTime2()
    {

        float goodStartTime2 = GetGoodStartTime2();
        float averageBeatTime = GetAverageBeatTime();
        // It lasts half an average beat, 0.1 seconds when OneBeatTime is 1.
        float goodEndTime2 = goodStartTime2 + averageBeatTime * 0.5f;
        return goodEndTime2;
    }
    public float GetGoodEndTime()
    {
        // The first good window lasts one and a half average beats, 0.3 seconds when OneBeatTime
        // is 1.
        return GetGoodStartTime() + GetAverageBeatTime() + GetAverageBeatTime() * 0.5f;
    }

    public float GetPerfectEndTime()
    {
        // The perfect window lasts one average beat.
        return GetPerfectStartTime() + GetAverageBeatTime();
    }

    public float GetAverageBeatTime()
    {                     //平均一个节拍时间
        // An average beat is a fifth of OneBeatTime, so OneBeatTime 0 makes every window collapse
        // onto AttackTime.
        return OneBeatTime / 5;
    }

    public float GetPerfectStartTime()
    {                   //完美节拍开始时间
        return GetGoodEndTime();
    }
    public bool CanBeAttacked()
    {
        // Only the Attack and WeakAtk states accept a hit.
        return mState.State == EnumActorState.Attack || mState.State == EnumActorState.WeakAtk;
    }

    public bool IsInDetectionTime()
    {
        // True once the timeline passes the start of the first good window; it has no end bound.
        float currentTime = BeatManager.GetSingleton().GetTimeLinePosition();

        float goodStartTime = GetGoodStartTime();

        return Utility.CompareFloatGreater(currentTime, goodStartTime);
    }

    //是否出现了，可见级
    public bool IsAppear()
    {
        return gameObject.activeInHierarchy;
    }

    public void ResetAttackCounter()
    {
        // Only records the MonsterFirst guide step; no counter is touched here.
        ProxyManager.guideDataProxy.SetGuide(GuideBattle.MonsterFirst);
    }
}

/// <summary>
/// Map 角色Pet定义文件
/// </summary>
public class Pet : Actor
{
    public string Voice1;
    public string Voice2;
    public string Voice3;

    private void Awake()
    {
        base.Awake();
    }

    public void InitVoice(string v1, string v2, string v3)
    {
        Voice1 = v1;
        Voice2 = v2;
        Voice3 = v3;
    }

    /// <summary>
    /// Stores the previous state and sets the new one, then plays the matching animation. forceSet
    /// and param are ignored, and the result is always true.
    /// </summary>
    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, 
        bool forceSet = false, params object[] param)
    {
        mStatePrev.State = mState.State;
        mStatePrev.SubState = mState.SubState;
        mState.State = _state;
        mState.SubState = _subState;
        switch (_state)
        {
            case EnumActorState.Run:
                mAnimation.SetAnimation(mAnimation.DefaultLayerAnim[0], true);
                break;
            // An attack pops the attack text and marks the PetFirst guide step. A defence reuses
            // the attack animation with the defence text.
            case EnumActorState.Attack:
                mAnimation.SetAnimation(mAnimation.DefaultAttackAnim);
                PopCenter.GetSingleton().PopText(PopType.Attack, null, this);
                ProxyManager.guideDataProxy.SetGuide(GuideBattle.PetFirst);
                break;
            case EnumActorState.Defence:
                mAnimation.SetAnimation(mAnimation.DefaultAttackAnim);
                PopCenter.GetSingleton().PopText(PopType.Defence, null, this);
                break;
            case EnumActorState.Injure:
                mAnimation.SetAnimation("hurt");
                break;
            case EnumActorState.IdleCity:
                mAnimation.SetAnimation(mAnimation.DefaultIdleCity, true);
                break;
            case EnumActorState.RunCity:
                mAnimation.SetAnimation("idle2", true);
                break;
        }
        return true;
    }

    /// <summary>
    /// Turns the attack-appear and defence-appear messages into state changes; other messages are
    /// ignored and the result is always true.
    /// </summary>
    public override bool CustomUpdate(ActorMsg message, params object[] param)
    {
        switch (message)
        {
            case ActorMsg.ActorMsg_AtkAppear:
                SetState(EnumActorState.Attack);
                break;
            case ActorMsg.ActorMsg_DefenceAppear:
                SetState(EnumActorState.Defence);
                break;
        }
        return true;
    }

    public override ActorType mActorType
    {
        get { return ActorType.Pet; }
    }
}
