/*
 * Drives a beat-timed boss whose state changes come from SetState and whose frame-by-frame
 * progress comes from LateUpdate polling the beat timeline and animation completion. Run walks
 * toward the hero until the timeline passes AttackTime, then Attack; if the timeline then passes
 * the good-end time unanswered, the boss runs away, a miss is scored, the combo is cleared and the
 * hero is injured. A hit enters Injure, costing one hp; at zero hp the boss drops loot and goes to
 * Dying, otherwise it retreats to DefaultPosition over two beats and plays an angry or idle
 * animation. The spit-ice action schedules a freeze effect that is attached to the hero three
 * seconds later.
 */
using com.game.vo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossIceHowl : Monster
{
	/// <summary>
	/// Return point for MoveBack; Appear sets it 22 units left of the spawn point and MoveOver then
	/// replaces it with the position actually reached.
	/// </summary>
	public Vector3 DefaultPosition;

    private bool IsActionSplitChargeBall;

    /// <summary>
    /// True from entering Appear until the appear animation finishes in LateUpdate.
    /// </summary>
    public bool IsBossComeIn;

    private bool isActionLeafSpin;

    public string ActionAnger = "rage";

	public string AppearAction = "come_into";

	public string ACTION_SPIT_ICE = "spit_ice";

	public string ACTION_WALK = "walk";

	public string KEY_READY = "Ready";

	public string KEY_GO = "Go";

	public string ACTION_HURT = "hurt";

	public string ACTION_DEAD = "die";

	public string ACTION_FREEZE = "freeze";

	public string ACTION_SCREAM = "scream";

	public string ACTION_ANGRY = "angry";

	public bool HitImpact;

	public bool HitNormal;

    /// <summary>
    /// Set on every Injure; MoveBack reads it to play the escape sound and MoveBackComplete reads
    /// it to choose angry or idle, then clears it.
    /// </summary>
    public bool HitFlag;

	public IceFreeze FreezeEffect;

	public Dictionary<int, string> AttackReadyTable = new Dictionary<int, string>();

    /// <summary>
    /// Raised when the angry animation starts after a hit retreat; LateUpdate in Idle restores the
    /// default idle once that animation ends, then lowers it.
    /// </summary>
    private bool AngryActionFlag;

    
    [HideInInspector]
	private void Awake()
	{
		// Faces right, targets the hero and hands the freeze effect to EffectManager so it is
		// reachable outside this boss.
		base.Awake();
		this.mFaceRight = true;
		this.SetAtkTarget(OperateManager.GetSingleton().GetHero());
		EffectManager.GetSingleton().FreezeEffect = this.FreezeEffect;
    }

	public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param)
	{
		// The previous state is saved before overwriting; nested calls such as Prepare falling to
		// Idle overwrite it again with the intermediate state.
		this.mStatePrev.State = this.mState.State;
		this.mStatePrev.SubState = this.mState.SubState;
		this.mState.State = _state;
		this.mState.SubState = _subState;
		switch (_state)
		{
		case EnumActorState.Idle:
			break;
        // Matches the hero's horizontal speed, then drops straight to Idle; param[0] must be an
        // int or the cast throws.
        case EnumActorState.Prepare:
            {
                this.SetSpeedX(OperateManager.GetSingleton().GetHero().GetSpeed().x);
                int index = (int)param[0];
                this.SetState(EnumActorState.Idle, EnumActorSubState.None, false, new object[0]);
            }
            break;

        // Appear, Run and Action all need a BeatInfo in param[0], else the cast throws.
        case EnumActorState.Appear:
            this.mAnimation.SetDefaultAnimation (this.mAnimation.DefaultIdle, true);
            this.mAnimation.SetAnimation(this.AppearAction, false, false);
            this.SetBeatInfo((BeatInfo)param[0]);
            this.Appear(OneBeatTime);
            IsBossComeIn = true;
            break;
        case EnumActorState.Run:

            this.SetBeatInfo((BeatInfo)param[0]);
            this.mAnimation.SetAnimation(this.ACTION_WALK, true, false);
            this.MoveToHeroWithBoss();
           
            break;
		case EnumActorState.Action:
			this.SetBeatInfo((BeatInfo)param[0]);
			// Spit ice starts the freeze coroutine (three seconds) and pushes z to -5; any other
			// action uses z -2.
			if (this.GetAnimationName(this.ActionId) == this.ACTION_SPIT_ICE)
			{
				base.StartCoroutine(this.ShowIceFreezeEffect(3f));
                SetZorder(-5);
            }
            else
            {
                SetZorder(-2);
            }
			this.mAnimation.SetAnimation(this.GetAnimationName(this.ActionId), false, false);
			break;
		case EnumActorState.Attack:
        {
            string animationName = this.GetAnimationName(this.AttackActionId);
            this.mAnimation.SetAnimation(animationName, false, false);
        }
			break;
		case EnumActorState.Defence:
			this.mAnimation.SetAnimation(this.mAnimation.DefaultAttackAnim, false, false);
			break;
		// Each hit removes exactly one hp; with hp 1 the value becomes 0, so Drop runs, the die
		// animation is chosen and the boss moves on to Dying.
		case EnumActorState.Injure:
            this.HitFlag = true;
			this.PlayHurtEffect(this.TalentActive);
			this.TalentActive = false;
			this.CheckAttackLevel();
			this.mActorInfor.mHp--;

            if (this.mActorInfor.mHp <= 0)
			{
                this.Drop();
				this.mAnimation.SetAnimation(this.ACTION_DEAD, false, false);
            }
			else
			{
				this.mAnimation.SetAnimation(this.ACTION_HURT, false, false);
			}
			if (this.mActorInfor.mHp <= 0)
			{
				this.SetState(EnumActorState.Dying, EnumActorSubState.None, false, new object[0]);
			}
			break;
		case EnumActorState.RunAway:
                this.MoveBack();
			break;
		case EnumActorState.Dying:
			break;
		// Ends the battle, then parks in None so nothing further reacts.
		case EnumActorState.Dead:
			BattleManager.GetSingleton().EndBattle();
			this.SetState(EnumActorState.None, EnumActorSubState.None, false, new object[0]);
			break;
		}
		return true;
	}

    public void DebugTest() {
        StartCoroutine(this.ShowIceFreezeEffect(3f));
    }

	public void MoveBack ()
	{
        this.mAnimation.SetAnimation("back", true, false);

        if (HitFlag)
        {
             FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Monster/BOSS_4/4-5_Boss_escape", false, false, false, 120f);
        }
        
        Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3((float)Screen.width, 0f, 0f));
		// Tweens back to DefaultPosition over two beats; iTween then calls MoveBackComplete on
		// this game object.
		iTween.MoveTo(base.gameObject,iTween.Hash(new object[]{
			"position",
            DefaultPosition,
			"time",
			OneBeatTime*2,
			"EaseType",
			"linear",
			"oncomplete",
			"MoveBackComplete"
		}));
	}

	/// <summary>
	/// Parenting the effect to the hero at its ice anchor keeps it following the hero; it is
	/// activated before its freeze_start state so the animation can play.
	/// </summary>
	public IEnumerator ShowIceFreezeEffect(float time)
	{
		yield return new WaitForSeconds(time);
		BattleController.GetSingleton().IceFreezeVisible = true;
		Hero hero = OperateManager.GetSingleton().GetHero();
		this.FreezeEffect.transform.SetParent(hero.transform);
		this.FreezeEffect.transform.position = hero.CacheTransformIce.position;
		this.FreezeEffect.gameObject.SetActive(true);
		this.FreezeEffect.SetState(EnumActorState.Action, EnumActorSubState.None, false, new object[]
		{
			"freeze_start"
		});
		hero.StartIceFreeze();
		yield break;
    }

    private void LateUpdate()
    {
        // While the scene is inactive nothing runs, including BossHurtEnd.
        if (!BattleManager.GetSingleton().isScenseActive())
        {
            return;
        }
        BossHurtEnd();
        switch (mState.State)
        {
            case EnumActorState.Idle:

                if (AngryActionFlag == true && this.mAnimation.IsAnimationOver())
                {
                    this.mAnimation.SetDefaultAnimation(mAnimation.DefaultIdle, true);
                    AngryActionFlag = false;
                }
                break;

            // Switching to None after starting walk_back makes this fire only once.
            case EnumActorState.Runback:
                if (this.mAnimation.IsAnimationOver())
                {
                    this.mAnimation.SetAnimation("walk_back", true, false);
                    this.SetState(EnumActorState.None, EnumActorSubState.None, false, new object[0]);
                }
                break;
            case EnumActorState.Attack:
                
                {
                    // Example: with a good-end time of 12.5 and the timeline at 12.6, the player
                    // missed the window and the boss escapes.
                    float timeLinePosition = BeatManager.GetSingleton().GetTimeLinePosition();
                    float goodEndTime = this.GetGoodEndTime2();
                    if (timeLinePosition > this.GetGoodEndTime2())
                    {
                      
                        this.SetState(EnumActorState.RunAway, EnumActorSubState.None, false, new object[0]);
                        BattleManager.GetSingleton().CheckAttackResult(PopType.Miss);
                        BattleManager.GetSingleton().ClearCombo();
                        OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Injure, EnumActorSubState.None, false, new object[0]);
                    }
                }
                break;
            case EnumActorState.Dying:
                if (this.mAnimation.IsAnimationOver())
                {
                    
                }
                break;
            case EnumActorState.Dead:
                if (this.mAnimation.IsAnimationOver())
                {
                    this.SetState(EnumActorState.None, EnumActorSubState.None, false, new object[0]);
                }
                break;

            case EnumActorState.Injure:
                if (this.mAnimation.IsAnimationOver())
                {
                    // The state is Idle for the whole retreat; MoveBack drives the motion and
                    // HitFlag is still true here, so the escape sound plays.
                    SetState(EnumActorState.Idle, EnumActorSubState.None, false, new object[0]);
    
                    MoveBack();
                }
                break;


            case EnumActorState.Run:
                {
                    float timeLinePosition2 = BeatManager.GetSingleton().GetTimeLinePosition();
                    // Attack changes the state away from Run, so this triggers once per approach.
                    if (Utility.CompareFloatGreater(timeLinePosition2, this.AttackTime, 0.0001f))
                    {
                        this.Attack();
                    }
                }
                break;

            case EnumActorState.RunAway:
                // HitImpact is cleared only after the run-away animation finishes.
                if (this.HitImpact && this.mAnimation.IsAnimationOver())
                {
                    this.HitImpact = false;
                }
                break;

            case EnumActorState.Action:
                if (this.mAnimation.IsAnimationOver())
                {
                    if (this.IsActionSplitChargeBall)
                    {
                        this.IsActionSplitChargeBall = false;
                    }
                    // The leaf mask is shown once, when the action animation that raised this flag
                    // ends.
                    if (this.isActionLeafSpin)
                    {
                        this.isActionLeafSpin = false;
                        UIBattleMain.GetSingleton().ShowMaskType(MASK_TYPE.LEAF);
                    }
                }
                break;

            case EnumActorState.Appear:
                if (this.mAnimation.IsAnimationOver())
                {
                    if (this.IsBossComeIn)
                    {
                        this.IsBossComeIn = false;
                    }
                    // After the entrance animation the boss rests in None until a new state is
                    // set.
                    SetState(EnumActorState.None, EnumActorSubState.None, false);
                }
                break;
        }
    }


    /// <summary>
    /// Only the boss-attack message acts, moving a Prepare boss to Idle; every message returns
    /// true.
    /// </summary>
    public override bool CustomUpdate(ActorMsg message, params object[] param)
	{
		ActorMsg actorMsg = message;
		if (actorMsg != ActorMsg.ActorMsg_BossAttack)
		{
		}
		else
		{
			if (this.mState.State == EnumActorState.Prepare)
			{
                this.SetState(EnumActorState.Idle, EnumActorSubState.None, false, new object[0]);
			}
		}

        return true;
	}


	public override ActorType mActorType
	{
		get
		{
			return ActorType.Boss;
		}
	}

	public override void Attack()
	{
		this.SetState(EnumActorState.Attack, EnumActorSubState.None, false, new object[0]);
	}

	/// <summary>
	/// Records the beat length, activates the boss and places it at the right screen edge; with a
	/// tween time of 0 the move to DefaultPosition is immediate and MoveOver records where it
	/// landed.
	/// </summary>
	public void Appear(float appearTime)
	{
        OneBeatTime = appearTime;
        base.gameObject.SetActive(true);
        this.SetCreatePostion(0);
        this.DefaultPosition = new Vector3(mCachedTransform.position.x - 22, mCachedTransform.position.y, mCachedTransform.position.z);
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]{
            "position",
			DefaultPosition,
			"time",
			0,
			"EaseType",
			"linear",
			"oncomplete",
			"MoveOver"
		}));
    }

    /// <summary>
    /// Copying the final position means later retreats return exactly to where the entrance ended.
    /// </summary>
    public void MoveOver()
    {
        DefaultPosition = new Vector3(base.gameObject.transform.position.x, base.gameObject.transform.position.y, base.gameObject.transform.position.z);
    }

    /// <summary>
    /// A hit retreat plays the one-shot angry animation, which LateUpdate replaces with idle; an
    /// unhit retreat goes straight to looping idle.
    /// </summary>
    public void MoveBackComplete()
    {
        if (HitFlag)
        {
            AngryActionFlag = true;
            this.mAnimation.SetAnimation (ACTION_ANGRY, false, true);
        }
        else {
            mAnimation.SetDefaultAnimation (mAnimation.DefaultIdle, true);
            this.mAnimation.SetAnimation (mAnimation.DefaultIdle, true, false);
        }
        HitFlag = false;
    }

    public void MoveBackOver()
    {
        this.SetState(EnumActorState.Idle, EnumActorSubState.None, false, new object[0]);
    }

    public bool IsIdleState()
    {
        return this.mState.State == EnumActorState.Idle;
    }

    /// <summary>
    /// Keeps x and y and writes order as the world z value.
    /// </summary>
    public void SetZorder(int order)
    {
        this.mCachedTransform.position = new Vector3(this.mCachedTransform.position.x,this.mCachedTransform.position.y,order);
    }



    /// <summary>
    /// Example: if the right screen edge maps to world x 20 and the width is 8, the boss spawns at
    /// x 22, at the hero start height, with z -1.
    /// </summary>
    public void SetCreatePostion(int slotIndex = 0)
    {
        //出生点设计

        Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3((float)Screen.width, 0f, 0f));
        Vector3 localPosition = base.transform.localPosition;
        localPosition.Set(vector.x - this.GetWidth()+10, ScenseManager.GetSingleton().mHeroStartPoint.position.y, (float)(-1));
        this.mCachedTransform.position = localPosition;
    }

	/// <summary>
	/// Clears per-battle flags so a restarted battle starts from a fresh entrance.
	/// </summary>
	public override void ReStart()
	{
		base.ReStart();
        IsActionSplitChargeBall = false;
        IsBossComeIn = false;
        isActionLeafSpin = false;
        this.HitImpact = false;
		this.HitNormal = false;
		this.HitFlag = false;

        SetCreatePostion(string.Empty, 0);
    }
}
