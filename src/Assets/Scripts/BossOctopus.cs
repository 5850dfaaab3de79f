/*
 * Drives a rhythm-battle boss as a state machine. SetState records the previous state, applies the
 * new state's entry effects (animations, sounds, iTween moves, beat info) and sometimes chains
 * straight into another state. LateUpdate runs only while the scene is active; each frame it polls
 * the current state and moves it on when an animation finishes or the beat timeline passes a
 * threshold. Injure takes one hp and leads either to Runback or to Dying, and Dying leads to Dead,
 * which ends the battle.
 */
using UnityEngine;
using Welretix.FSM;

public class BossOctopus : Monster
{
	/// <summary>
	/// Played when the Runback hurt animation finishes in LateUpdate.
	/// </summary>
	public string ActionAnger = "rage";

    /// <summary>
    /// Appended to the monster index to look up the Action entry animation in ActionTable; KEY_GO
    /// looks up the follow-up animation the same way.
    /// </summary>
    public string KEY_READY = "Ready";

    public string KEY_GO = "Go";

    public string ACTION_HURT = "hurt";

    public string ACTION_DEAD = "dead";

    public string ACTION_FREEZE = "freeze";

	/// <summary>
	/// Set in Appear as the slide-in target, then overwritten in MoveOver with where the tween
	/// actually ended; MoveBack slides the boss back to it.
	/// </summary>
	public Vector3 DefaultPosition;

	[HideInInspector]
	public bool ThrowDone = false;

	public System.Collections.Generic.Dictionary<int, string> AttackReadyTable = new System.Collections.Generic.Dictionary<int, string>();

	void Awake()
	{
		base.Awake();
		mFaceRight = true;
		// The hero is fetched here, so OperateManager must already hold it when the boss awakes.
		SetAtkTarget(OperateManager.GetSingleton().GetHero());
	}

    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params System.Object[] param)
    {
        // The previous state is stored before the switch, so a nested SetState in a case (Prepare,
        // Injure) records the state being entered here as its previous state.
        this.mStatePrev.State = this.mState.State;
        this.mStatePrev.SubState = this.mState.SubState;
        this.mState.State = _state;
        this.mState.SubState = _subState;

        switch (_state)
        {
            case EnumActorState.Idle:
                break;

			//進場
            case EnumActorState.Prepare:
                {
                    this.SetSpeedX(OperateManager.GetSingleton().GetHero().GetSpeed().x);
		
                    // The cast requires a boxed int in param[0]; Appear, Run and Action instead
                    // cast param[0] to BeatInfo.
                    int startErrorType = (int)param [0];
                    // Prepare is left at once, so Idle becomes current and Prepare becomes the
                    // previous state.
                    SetState(EnumActorState.Idle);
                }
                break;

            case EnumActorState.Appear:
                this.mAnimation.SetAnimation(this.mAnimation.DefaultLayerAnim[0], true, false);
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Monster/Boss_1/Boss_1_appear", false, false, false, 120.0f);
                SetBeatInfo((BeatInfo)param [0]);
                // OneBeatTime is passed as the slide-in duration, so it comes after the beat info
                // is applied.
                this.Appear(OneBeatTime);
                break;

            case EnumActorState.Run:
                {
                    this.mAnimation.SetAnimation(this.mAnimation.DefaultLayerAnim[0], true, false);
                    SetBeatInfo((BeatInfo)param [0]);
                	// LateUpdate's Run branch later switches to Attack once the timeline passes
                	// AttackTime.
                	MoveToHeroWithBoss();
                }
                break;	

            case EnumActorState.Action:
				{
                ThrowDone = false;

                SetBeatInfo((BeatInfo)param [0]);

                // The ready clip does not loop; LateUpdate waits for it to end before playing the
                // go clip. A missing table key yields an empty name.
                this.mAnimation.SetAnimation(GetActionNameByMonsterId(mMonsterIndex, KEY_READY), false, false);
				}
                break;

            case EnumActorState.Attack:
                break;

            case EnumActorState.Defence:
                this.mAnimation.SetAnimation(this.mAnimation.DefaultAttackAnim, false, false);
                break;

			case EnumActorState.Injure:
            {
				PlayHurtEffect(TalentActive);
				// Cleared after use, so the talent form of the hurt effect applies to this hit
				// only.
				TalentActive = false;
				
				CheckAttackLevel();


                // Each hit costs one hp. At hp 2: 2 becomes 1, the hurt clip plays, the boss
                // slides back and enters Runback. At hp 1: it becomes 0, Drop runs, the dead clip
                // plays and the state goes to Dying.
                mActorInfor.mHp--;
                
                if (mActorInfor.mHp == 0)
                {
	                Drop();
                    mAnimation.SetAnimation(ACTION_DEAD, false, false);
				}
                else
                {
                    mAnimation.SetAnimation(ACTION_HURT, false, false);
                }
                // Stops any running tween on the boss before MoveBack starts its own.
                iTween.Stop(gameObject);
                if (mActorInfor.mHp > 0)
                {
                    MoveBack();
                    SetState(EnumActorState.Runback);
                }
                else
                {
                    this.SetState(EnumActorState.Dying);
                }
            }
            break;
            
            case EnumActorState.Weak:
                break;
            
            case EnumActorState.WeakAtk:
                break;
            
            case EnumActorState.Reveal:
                this.mAnimation.SetAnimation("switch", false, false);
                // During the switch clip the boss moves at twice the hero's speed.
                SetSpeedX(OperateManager.GetSingleton().GetHero().GetSpeed().x * 2);
                break;
            case EnumActorState.RunAway:
                MoveBack();
                break;
            case EnumActorState.Dying:
                break;
            
             case EnumActorState.Dead:
                   // Reached from LateUpdate's Dying branch once the death clip has finished.
                   BattleManager.GetSingleton().EndBattle();
                   break;
                   
        }
        return true;
    }
    
    public string GetActionNameByMonsterId(int monsterId, string key)
    {
        // For example, index 3 and "Ready" give the key "3Ready".
        string tempActionKey = string.Empty + monsterId + key;
        if (ActionTable.ContainsKey(tempActionKey))
        {
            return ActionTable[tempActionKey];
        }
        return string.Empty;
    }
       
    void LateUpdate()
    {

        if (!BattleManager.GetSingleton().isScenseActive())
        {
            return;
        }
	
		// Runs on every active frame, whatever the state.
		BossHurtEnd();
        switch (this.mState.State)
        {
            case EnumActorState.Injure :
                break;
            case EnumActorState.Runback:
                if (this.mAnimation.IsAnimationOver())
                {
                    this.mAnimation.SetAnimation(this.ActionAnger, false, false);
                    // None has no case here, so the boss waits for an outside SetState.
                    this.SetState(EnumActorState.None);
                }
                break;
            case EnumActorState.Action:
                {
                    if (this.mAnimation.IsAnimationOver() && !ThrowDone)
                    {
                        ThrowDone = true;

                        string animationaName = GetActionNameByMonsterId(mMonsterIndex, KEY_GO);
                    
                        this.mAnimation.SetAnimation(GetActionNameByMonsterId(mMonsterIndex, KEY_GO), false, false);
                    }
                }
                break;
            case EnumActorState.Attack:
				float time_line = BeatManager.GetSingleton().GetTimeLinePosition();
                // If the timeline passes the end of the good window while the boss is still in
                // Attack, this counts as a miss: the combo is cleared, the hero is injured and the
                // boss retreats.
                if (time_line > GetGoodEndTime2())
                {
                    this.SetState(EnumActorState.RunAway);
                    BattleManager.GetSingleton().CheckAttackResult(PopType.Miss);
                    BattleManager.GetSingleton().ClearCombo();
                    OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Injure);
                }
                break;
            
            case EnumActorState.WeakAtk:
                break;
            
            case EnumActorState.Reveal:
                break;
            

			case EnumActorState.Dying:
                if (this.mAnimation.IsAnimationOver())
                {
                    // While IsLastOneHit(0) is true, an injure action is replayed instead of
                    // dying, and the check runs again when that animation ends.
                    if(!EnemyManager.GetSingleton().IsLastOneHit(0))
                    {
                        this.SetState(EnumActorState.Dead);
                    }else
                    {
                        PlayInjureAction(false, false);
                    }
                   

                }
                break;
            case EnumActorState.Dead:
                break;

			case EnumActorState.Run:
	            float time_line1 = BeatManager.GetSingleton().GetTimeLinePosition();

	            // Run switches to Attack once the timeline exceeds AttackTime by more than the
	            // 0.0001 tolerance.
	            if (Utility.CompareFloatGreater(time_line1, AttackTime, 0.0001f))
	            {
		            this.Attack();
	            }
                break;
            case EnumActorState.Appear:
                if (this.mAnimation.IsAnimationOver())
                {
                    this.SetState(EnumActorState.None);

                }
                break;
        }
    }

    public override bool CustomUpdate(ActorMsg message, params System.Object[] param)
    {
        switch (message)
        {
            case ActorMsg.ActorMsg_BossAttack:
                {
                    // This message only acts while the state is still Prepare.
                    if (EnumActorState.Prepare == this.mState.State)
                    {
                        SetState(EnumActorState.Idle);
                    }
                }
                break;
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
        this.SetState(EnumActorState.Attack);
    }

    public void Appear(float appearTime)
    {
        OneBeatTime = appearTime;
        gameObject.SetActive(true);
        SetCreatePostion(string.Empty, 0);
        // The slide-in target is 18 units left of the spawn point, at the same height and depth.
        DefaultPosition = new Vector3(mCachedTransform.position.x - 18, mCachedTransform.position.y, mCachedTransform.position.z);
        iTween.MoveTo(gameObject,
                      iTween.Hash("position", DefaultPosition, "time",
                                    OneBeatTime, "EaseType", "linear",
                                  "oncomplete", "MoveOver"));
    }

    public void MoveOver()
    {
        DefaultPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
    }

    public void MoveBack()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0.0f));
        // The return slide lasts MoveInterval rather than one beat.
        iTween.MoveTo(gameObject,
                      iTween.Hash("position", DefaultPosition, "time",
                                  MoveInterval, "EaseType", "linear",
                                  "oncomplete", "HeroLeaveEnd"));
    }

    public void MoveBackOver()
    {
        SetState(EnumActorState.Idle);
    }

    public bool IsIdleState()
    {
        return this.mState.State == EnumActorState.Idle;
    }

    public override void SetCreatePostion(string parent, int slotIndex = 0)
    {
        // Screen point (Screen.width, 0) is the bottom-right corner, so the boss spawns its width
        // minus 10 units inside the right edge, at the hero's start height and z -2.
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0.0f));
        this.mCachedTransform.position = new Vector3
            (
                pos.x - this.GetWidth() + 10.0f
                , ScenseManager.GetSingleton().mHeroStartPoint.position.y
                , -2.0f
                );
    }

    public override void ReStart()
    {
        // After the base reset, the throw guard is cleared and the boss goes back to its spawn
        // point.
        base.ReStart();
        ThrowDone = false;
        SetCreatePostion(string.Empty, 0);
    }
}
