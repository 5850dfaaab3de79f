/*
 * Runs the hero actor in battle: it holds its HeroData and a BattleData tally of hits, combos and
 * points. SetHeroInfor sets full hp from the hero template and, in battle, registers each talent
 * with ScenseManager. SetState refuses changes that the current state or hp don't allow, then
 * starts the state's animation. Update sends finished one-shot actions back to Run, or on to the
 * ending once the last hit succeeded. Injure takes hp and, at zero, either ends the battle or asks
 * for a revive. CustomUpdate turns battle messages into tallies, score text, gold and sounds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Map actor Hero: the hero the player controls
/// </summary>
public class Hero : Actor
{
    public const string ACTION_HURT = "hurt";
    public const string ACTION_HIGHLIGHT = "highlight";        // ending action after the last hit

    public HeroData mData;                                     // hero data
    public Transform trans_GetDrop;                            // where the coins fly to
    public Transform CacheTransformIce;                        // where the ice freeze effect sits
    public bool DisableOperate;                                // operation disabled

    /// <summary>
    /// Created in Awake and reset again in SetHeroInfor, so each new hero data starts a clean
    /// tally.
    /// </summary>
    private BattleData mBattleData;                            // this battle's results

    public override void Awake()
    {
        base.Awake();
        mFaceRight = true;
        mBattleData = new BattleData();
        mBattleData.Reset();
    }

    public override ActorType mActorType
    {
        get { return ActorType.Hero; }
    }

    public void SetHeroInfor(HeroData data)
    {
        mData = data;
        UNetPkg.HeroTemplate template = ProxyManager.heroDataProxy.GetTemplateById(data.templateid);
        // Both the original and the current hp come from the template, so the hero starts at full
        // health.
        mActorInfor.OriginalHp = template.hp;
        mActorInfor.mHp = template.hp;
        mBattleData.Reset();

        // the hero's talents work in battle
        if (StateManager.GetSingleton().GetCurrentGAMESTATE() == GAMESTATE.GAME_STATE_BATTLE)
        {
            // Talent ids without a template are skipped; ATK_DROP talents register their loot as
            // the value, and all others their effect.
            for (int i = 0; i < data.talent.Count; i++)
            {
                UNetPkg.TalentTemplate talent = ProxyManager.talentDataProxy.GetTemplateById(data.talent[i]);
                if (talent == null) continue;
                ScenseManager.GetSingleton().AddTalent((TalentType)talent.Type, talent.Probability,
                    talent.Type == (int)TalentType.ATK_DROP ? talent.Loot : talent.Effect);
            }
        }
    }

    public BattleData GetBattleData()
    {
        return mBattleData;
    }

    public int GetStar()
    {
        return mData.star;
    }

    public void SetPosition(float x, float y, float z)
    {
        mCachedTransform.position = new Vector3(x, y, z);
    }

    // walk in from off screen to the battle position
    public void MoveInScreen(float duration)
    {
        // The Run state is set first, so the run animation plays while only x moves linearly to
        // the battle position.
        SetState(EnumActorState.Run);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(GameDefine.HERO_NORMAL_LEVEL_DEFAULT_POSITION_X, mCachedTransform.position.y, mCachedTransform.position.z),
            "time", duration, "EaseType", "linear"));
    }

    // fall back to the ground after a missed QTE
    public void DropDown(float duration)
    {
        // Only y moves, down to the height of the scene's hero start point.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(mCachedTransform.position.x, ScenseManager.GetSingleton().mHeroStartPoint.position.y, mCachedTransform.position.z),
            "time", duration, "EaseType", "linear"));
    }

    public void SetPetDirection(DIRECTION direction)
    {
        Pet pet = GetComponentInChildren<Pet>();
        if (pet != null)
        {
            Vector3 scale = pet.transform.localScale;
            // The sign is applied to the absolute scale, so repeated calls can't flip twice: x =
            // -2 with RIGHT gives 2, and with LEFT stays -2.
            scale.x = Mathf.Abs(scale.x) * (direction == DIRECTION.LEFT ? -1 : 1);
            pet.transform.localScale = scale;
        }
    }

    public void SetDefaultAnimation(string animation)
    {
        mAnimation.SetDefaultAnimation(animation);
    }

    // animation speed follows the music's tempo
    public void UpdateTimeLine(float ratio)
    {
        SetTimeScale(ratio);
    }

    public void ResetTimeLine()
    {
        SetTimeScale(1f);
    }

    public bool IsAppearAction()
    {
        return mState.State == EnumActorState.Appear && !mAnimation.IsAnimationOver();
    }

    public void DestroyMeSelf()
    {
        Destroy(gameObject);
    }

    // frozen: the animation stops until the ice is tapped to pieces, or the hero is out of hp
    public void StartIceFreeze()
    {
        PauseAnimation();
        StartCoroutine(WaitIceBreak());
    }

    IEnumerator WaitIceBreak()
    {
        // Waits frame by frame until the ice is gone or hp reaches 0, then restarts the animation.
        while (BattleController.GetSingleton().IceFreezeVisible && mActorInfor.mHp > 0)
        {
            yield return null;
        }
        ResumeAnimation();
    }

    #region talent
    /// <summary>
    /// talent and buff bonus; talentActive is set when a talent triggers
    /// </summary>
    public int CheckBuffAndTalent(TalentType type, int source, ref bool talentActive)
    {
        ScenseManager scense = ScenseManager.GetSingleton();
        switch (type)
        {
            case TalentType.GOLD_ADD:
            case TalentType.SCORE_ADD:
                // A result different from source means the talent triggered. The buff is applied
                // to the talent's result: 100 raised to 120 by the talent is then passed to the
                // buff check as 120.
                int ret = scense.CheckScenseTalent(type, source);
                if (ret != source)
                {
                    talentActive = true;
                    UIBattleMain.GetSingleton().TalentActive(type == TalentType.GOLD_ADD ? GameDefine.TALENT_NAME_GOLD_UP : GameDefine.TALENT_NAME_SCORE_UP);
                }
                return scense.CheckScenseBuffer(type == TalentType.GOLD_ADD ? Buffer_Type.GOLD_ADD : Buffer_Type.POINT_ADD, ret);
            case TalentType.ATK_DROP:
                // A triggered ATK_DROP talent replaces source with its effect, and no buff is
                // applied.
                TalentInfor infor = scense.mAdmin.CheckTalent(type);
                if (infor != null)
                {
                    talentActive = true;
                    return infor.talentEffect;
                }
                return source;
            default:
                // Other talents only change the value; they neither set talentActive nor show a
                // name.
                return scense.CheckScenseTalent(type, source);
        }
    }

    public bool CanGood2Perfect(ref bool talentActive)
    {
        // The check passes 0, and a result of 1 means the talent turned this good into a perfect.
        if (ScenseManager.GetSingleton().CheckScenseTalent(TalentType.Good2Perfect, 0) == 1)
        {
            talentActive = true;
            UIBattleMain.GetSingleton().TalentActive(GameDefine.TALENT_NAME_GOOD_TO_PERFECT);
            return true;
        }
        return false;
    }
    #endregion

    #region state
    public override void Injure()
    {
        SetState(EnumActorState.Injure);
    }

    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param)
    {
        switch (_state)
        {
            case EnumActorState.Attack:
            case EnumActorState.Defence:
                // a new action replaces the running one; only the hurt action holds until its Event_Break allows a break
                if (mActorInfor.mHp <= 0 || mState.State == EnumActorState.LastOneHitEnd || mState.State == EnumActorState.Dead)
                    return false;
                // forceSet lets an attack or defence cut into the hurt action.
                if (mState.State == EnumActorState.Injure && !forceSet)
                    return false;
                break;
            case EnumActorState.Injure:
                // A hit during NoDamageStatus changes nothing: no hp loss and no hurt action.
                if (NoDamageStatus || mActorInfor.mHp <= 0 || mState.State == EnumActorState.Dead)
                    return false;
                break;
            case EnumActorState.LastOneHitEnd:
                // The ending is entered only once, and never at zero hp.
                if (mActorInfor.mHp <= 0 || mState.State == EnumActorState.LastOneHitEnd)
                    return false;
                break;
        }

        // The previous state is saved only after the guards pass, so a refused change leaves both
        // states as they were.
        mStatePrev.State = mState.State;
        mStatePrev.SubState = mState.SubState;
        mState.State = _state;
        mState.SubState = _subState;

        switch (_state)
        {
            case EnumActorState.Appear:
                mAnimation.SetAnimation(mAnimation.DefaultAppearAnim, false, true);
                break;
            case EnumActorState.Run:
                mAnimation.SetDefaultAnimation(mAnimation.DefaultLayerAnim[0]);
                break;
            case EnumActorState.IdleCity:
                mAnimation.SetDefaultAnimation(mAnimation.DefaultIdleCity);
                break;
            case EnumActorState.Attack:
                mAnimation.SetAnimation(mAnimation.DefaultAttackAnim, false);
                break;
            case EnumActorState.Defence:
                mAnimation.SetAnimation(mAnimation.defaultDefence, false);
                break;
            case EnumActorState.Jump:
                mAnimation.SetAnimation(mAnimation.DefaultJumpAction, false);
                break;
            case EnumActorState.Injure:
                // hp 3 hit for 2 leaves 1; the next hit gives -1, which is clamped to 0 before the
                // music and the hp bar are told.
                mActorInfor.mHp -= BattleManager.GetSingleton().HurtHpNeed();
                if (mActorInfor.mHp < 0) mActorInfor.mHp = 0;
                FMODAudioPlayer.SharedInstance().SetParamBgMusicHealth(mActorInfor.mHp);
                UIBattleMain.GetSingleton().RefreshHp(mActorInfor.mHp);
                mAnimation.SetAnimation(ACTION_HURT, false);
                if (mActorInfor.mHp <= 0)
                {
                    // out of hp: ask for a revive; the endless mode allows one
                    BattleManager battle = BattleManager.GetSingleton();
                    // Endless mode ends the battle once a revive has been used; every other case,
                    // including the first death in endless mode, asks for a revive.
                    if (battle.CottageBattleState == BattleState.Infinite && battle.ReviveCount >= 1)
                        battle.GameOver(0, false);
                    else
                        battle.OnRevive();
                }
                break;
            // The time scale is set back to 1 so the ending plays at normal speed; a failed last
            // hit plays the fail action instead of the highlight.
            case EnumActorState.LastOneHitEnd:
                // the ending action's Event_Afx:freeze2 ends the battle
                ResetTimeLine();
                if (BattleManager.GetSingleton().LastOneHitFailed)
                {
                    mAnimation.SetAnimation(mAnimation.defaultFailAnim, false, true);
                }
                else
                {
                    EnemyManager.GetSingleton().PlayMonsterHurtByLastOneHit();
                    FMODAudioPlayer.SharedInstance().PlaySoundEffect(GameDefine.AUDIO_EVENT_HIGHLIGHT_ENDING[0]);
                    mAnimation.SetAnimation(ACTION_HIGHLIGHT, false, true);
                }
                break;
            case EnumActorState.Dead:
                // the dead action's Event_Afx:freeze2 ends the battle
                mAnimation.SetAnimation(mAnimation.DefaultDeadAnim, false, true);
                break;
        }
        return true;
    }

    void Update()
    {
        switch (mState.State)
        {
            case EnumActorState.Appear:
            case EnumActorState.Attack:
            case EnumActorState.Defence:
            case EnumActorState.Jump:
            case EnumActorState.Injure:
                // Waits until the one-shot action ends; states not listed, such as Run, IdleCity,
                // LastOneHitEnd and Dead, are never changed here.
                if (!mAnimation.IsAnimationOver())
                    break;
                // Without a BattleManager the hero simply returns to Run.
                if (BattleManager.IsInitialized() && BattleManager.GetSingleton().LastOneHitSuccess)
                    SetState(EnumActorState.LastOneHitEnd);
                else
                    SetState(EnumActorState.Run);
                break;
        }
    }
    #endregion

    #region message
    public override bool CustomUpdate(ActorMsg message, params object[] param)
    {
        switch (message)
        {
            case ActorMsg.ActorMsg_PerfectGet:
                mBattleData.perfect++;
                PopCenter.GetSingleton().PopText(PopType.Perfect, null, this);
                break;
            case ActorMsg.ActorMsg_GoodGet:
                mBattleData.good++;
                PopCenter.GetSingleton().PopText(PopType.Good, null, this);
                break;
            case ActorMsg.ActorMsg_MissGet:
                mBattleData.miss++;
                // A miss is counted in the hero's tally and in the battle's MissTimes.
                BattleManager.GetSingleton().MissTimes++;
                PopCenter.GetSingleton().PopText(PopType.Miss, null, this);
                break;
            case ActorMsg.ActorMsg_Combo:
                mBattleData.combo++;
                // The highest streak is kept across clears: combos 1, 2, 3, a clear, then 1 leave
                // maxCombo at 3.
                if (mBattleData.combo > mBattleData.maxCombo)
                    mBattleData.maxCombo = mBattleData.combo;
                break;
            case ActorMsg.ActorMsg_ComboClear:
                mBattleData.combo = 0;
                break;
            case ActorMsg.ActorMsg_PointGet:
                mBattleData.point += (int)param[0];
                // The score shows points divided by 100 as an integer: 12345 points show as 123.
                UIBattleMain.GetSingleton().score.text = (mBattleData.point / 100).ToString();
                break;
            case ActorMsg.ActorMsg_GoldGet:
                // Gold is added as the amount times 100: 3 adds 300.
                BattleManager.GetSingleton().GoldCountInGame += (int)param[0] * 100;
                MessageDispatcher.PostMessage(RSMessageType.GoldOrMoneyChange);
                break;
            // param[0] is read as a BeatType; a defence also plays the defence-success action,
            // while an attack only plays its sound.
            case ActorMsg.ActorMsg_AttackSuccess:
                // sound and action of a successful attack or defence
                if ((BeatType)param[0] == BeatType.Defence)
                {
                    mAnimation.SetAnimation(mAnimation.defaultDefenceSuccess, false);
                    FMODAudioPlayer.SharedInstance().PlaySoundEffect(GetEventAfxName(GameDefine.AUDIO_KEY_DEFENCE_SUCCESS));
                }
                else
                {
                    FMODAudioPlayer.SharedInstance().PlaySoundEffect(GetEventAfxName(GameDefine.AUDIO_KEY_ATTACK_SUCCESS));
                }
                break;
            case ActorMsg.ActorMsg_StartMove:
                SetState(EnumActorState.Run);
                break;
        }
        return true;
    }
    #endregion
}
