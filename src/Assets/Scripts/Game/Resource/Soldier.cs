/*
 * Drives one beat-synced enemy from spawn to removal. SetState sets up each state by choosing
 * animations, beat type, movement, scoring and task updates. Update polls the stored state every
 * frame and moves it on when an animation ends or the music time passes a mark. A Prepare call
 * runs through Idle into Appear inside SetState. Update then moves Appear to Run, Run to Attack at
 * AttackTime, and Attack to RunAway when the timing window closes without a hit. A hit sets
 * Injure, and that leads either to Dead or to a spring-back flight onto the boss. The spring-back
 * flight finishes in SpringBackComplete through an iTween callback.
 */
using System.Collections;
using UnityEngine;

public class Soldier : Monster
{
    /// <summary>
    /// Update runs the Dead case every frame, so this flag makes the QTE_JumpUp death coroutine
    /// start only once. Entering Dead clears it.
    /// </summary>
    private bool mDeadDelayStarted;
    
    /// <summary>
    /// Every new instance starts facing left in state None, and spawn setup comes later through
    /// Init and Prepare.
    /// </summary>
    void Awake()
    {
        base.Awake();
        mFaceRight = false;
        SetState(EnumActorState.None);
    }


    
    
    /// <summary>
    /// No state is refused here and forceSet is not read. Several cases call SetState again, so
    /// when a call returns, mState can hold a later state than _state.
    /// </summary>
    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param)
    {
        mStatePrev.State = mState.State;
        mStatePrev.SubState = mState.SubState;
        mState.State = _state;
        mState.SubState = _subState;

      
        switch (_state)
        {
            case EnumActorState.Prepare:
                    // Prepare casts param[0] to int, so it throws when no parameter is passed. It
                    // then chains to Idle, which chains to Appear.
                    int level = (int) param[0];
                    SetState(EnumActorState.Idle);
                    break;
            case EnumActorState.Idle:
			   // Idle reloads the move delay counter and stops horizontal motion. mBeatType, set
			   // per monster type below, decides which hero input counts against this enemy.
			   mMoveDelayCounter = mIdleDelay;
               SetSpeedX(0);
                switch (mMonsterType)
                {
                    case MonsterType.Air:
                    case MonsterType.Air2:
                        mBeatType = global::BeatType.Defence;
                        SetFlag(ActorFlag.GoToHeroWhenNear);
                        // Tweens an Air enemy left by its width times (7 - mMonsterIndex) over
                        // mIdleDelay. For example, index 5 with width 1 moves it 2 units, and
                        // index 7 does not move it.
                        HOTMoveX(mCachedTransform.position.x - GetWidth() * (7 - mMonsterIndex), mIdleDelay);
                        break;
                    case MonsterType.Land:
                        mBeatType = global::BeatType.Attack;
                       break;
                    case MonsterType.QTE_JumpUp:
                        mBeatType = global::BeatType.Any;
                        if (QteJumpup == null)
                        {
                            // The QTEJumpUp component is fetched once and kept in QteJumpup for
                            // the later Injure and Dead cases.
                            QteJumpup = GetComponent<QTEJumpUp>();
                        }

                        OperateManager.GetSingleton().GetHero().StopNoDamageAnimation();

                        QteJumpup.Init();
                        break;
                    case MonsterType.Downward:
                        mBeatType = global::BeatType.Defence;
                       break;
                    case MonsterType.Navy:
                        mBeatType = global::BeatType.AntiAttack;
                        SetFlag(ActorFlag.GoToHeroWhenNear);
                        break;
                }
                SetState(EnumActorState.Appear);
                break;
            case EnumActorState.ReadyDead:
                mAnimation.SetAnimation(mAnimation.DefaultLayerAnim[0], false);
                break;
            case EnumActorState.Appear:
				mMoveDelayCounter = mMoveDelay;
			   // Only the Attack beat type broadcasts HeroAttack. Defence, Any and AntiAttack all
			   // broadcast HeroDefence.
			   Actor.BrocastMessage(BeatType == BeatType.Attack?ActorMsg.ActorMsg_HeroAttack:ActorMsg.ActorMsg_HeroDefence);
			// With an appear animation, the move toward the hero starts here once and the
			// animation plays. Without one, Update switches to Run on the next frame.
			if(IsPlayAppearAction())
			{
				if(!MoveToHeroFlag)
				{
				   MoveToHero(mMonsterType); 
				   MoveToHeroFlag = true;
				}
				mAnimation.SetAnimation(AnimationsList[0],false); 
			}
				
                break; 
            case EnumActorState.Run:
                {
                    switch (mMonsterType)
                    {
                        case MonsterType.QTE_JumpUp:

                            break;
                        default:
                            // QTE_JumpUp keeps whatever animation it has in Run, and every other
                            // type loops the first default layer animation.
                            mAnimation.SetAnimation(mAnimation.DefaultLayerAnim[0], true,true);
                            break;
                    }
                }
                break;
            case EnumActorState.RunAway:
                switch (mMonsterType)
                {
                    case MonsterType.QTE_JumpUp:
                        break;
                    default:
                        ShowAnimation();
                        // The run-away animation is skipped in TD battles. Downward plays it once
                        // instead of looping, and the name "0" means no animation.
                        if(BattleManager.GetSingleton().CottageBattleState!=BattleState.TD)
                        {
                            bool inLoop = true;

                            if (mMonsterType == MonsterType.Downward)
                                inLoop = false;

                            if (RunAwayContinueActionName != "0")
                            {
                                mAnimation.SetAnimation(RunAwayContinueActionName, inLoop, true);
                            }
                        }


                        // Every non-QTE type moves off screen, whatever the battle state.
                        MoveOutOfScreen();
                        break;

                }
                break;
            case EnumActorState.Attack:
                switch (mMonsterType)
                {
                    case MonsterType.QTE_JumpUp:
                        break;
                    default:
                        // Entering Attack re-arms ShowGuideFlag, so the Attack case in Update
                        // shows the perfect-timing guide at most once per attack.
                        ResetAttackCounter();
                        ShowGuideFlag = true;
                        if (BattleManager.GetSingleton().CottageBattleState != BattleState.TD)
                        {
                            mAnimation.SetAnimation(mAnimation.DefaultAttackAnim, mMonsterType != MonsterType.Downward, true);
                        }
                        switch (mMonsterType)
                        {
                            case MonsterType.Air:
                            case MonsterType.Air2:
                                // Air types start a second move toward the hero, with 1 as the
                                // extra argument.
                                MoveToHero(mMonsterType, 1);
                                break;
                        }
                        break;

                }
                break;
            case EnumActorState.Defence:
                mAnimation.SetAnimation("defense", false, true);
				
                break;
            case EnumActorState.Runback:
                break;
            case EnumActorState.Injure:

                    // Injure means the hero landed a hit. It scores the hit, plays audio, tells
                    // the hero which beat type succeeded and updates the enemy count.
                    CheckAttackLevel();
                    
                    TDActorManager.GetSingleton().PlayTDCommanderAction(COMMANDER_ACTION.INJURE);
                    PlayAudioHit();

                    OperateManager.GetSingleton().GetHero().SendMessage(ActorMsg.ActorMsg_AttackSuccess,mBeatType);
                    EnemyManager.GetSingleton().RemovedMonster();
                    

                     float averageBeatTime = GetAverageBeatTime();


                    // Without spring back, movement stops after half an average beat on a Perfect
                    // hit, or after one and a half beats otherwise. With a 0.4 s average beat that
                    // is 0.2 s or 0.6 s.
                    if (SpringBack.Type == 0)
                    {
                        StartCoroutine(StopMove(CurrentPopType == PopType.Perfect ? (averageBeatTime / 2) : (averageBeatTime + averageBeatTime / 2)));
                    }


                    if (GuideReminder != null)
                    {
                        GuideReminder.HideAnimation();
                    }

                ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.KillSpecifyEnemy, 1, false, templateid);

                    if (ProxyManager.cottageGameDataProxy.IsGuideLevel())
                    {
                        UIGuideGamePlay.GetSingleton().AddKilledMonster();
                    }
                   
                    CheckTalent();

                    // CheckTalent just above sets TalentActive before the hurt effect uses it. The
                    // flag is then cleared unless EnemyManager reports a last-one hit, so it
                    // carries over into that final hit.
                    PlayHurtEffect(TalentActive);

                    if (!EnemyManager.GetSingleton().IsLastOneHit(0))
                    {
                        TalentActive = false;
                    }

                    // Only type 1 flies to the boss here. Other nonzero types stay in Injure,
                    // which Update does not move to Dead.
                    if (SpringBack.Type != 0)
                    {
                        if (SpringBack.Type == 1)
                        {
                            SpringBackToTarget();
                        }

                    }

                    // The name "-1" means the injure action plays here. Any other name is played
                    // by SpringBackToTarget instead.
                    if (SpringBack.AnimationName == "-1")
                    {
                        PlayInjureAction(false, true);
                    }
				
				
				if (mMonsterType == MonsterType.QTE_JumpUp)
				{
					QteJumpup.SetState(EnumActorState.Injure);
				}

                // HeroHurt acts only when AttackBackType differs from its argument. Passing NONE
                // therefore hurts the hero when the attack-back type is ACTOR_HURT.
                if(IsAllowAttackBack())
                {
                    switch(AttackBackType)
                    {
                        case ATTACK_BACK_TYPE.MASK_SCREEN:
                            UIBattleMain.GetSingleton().ShowMaskType(MASK_TYPE.INK);
                            break;
                        case ATTACK_BACK_TYPE.ACTOR_HURT:
                            HeroHurt(ATTACK_BACK_TYPE.NONE);
                            break;
                            

                    }
                }

                if (mMonsterType != MonsterType.QTE_JumpUp)
                {
                    // QTE_JumpUp hits do not count toward the EnemyDefeat task.
                    ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.EnemyDefeat, 1, false, 0);
                }

               
                

                break;
            case EnumActorState.Dead:
                // Re-arms the one-shot QTE death delay that Update starts while in Dead.
                mDeadDelayStarted = false;
				if (mMonsterType == MonsterType.QTE_JumpUp)
				{
					QteJumpup.SetState(EnumActorState.ReSet);
				}
                break;
        }
        return true;
    }
	
	/// <summary>
	/// True only when the list has a first entry and that entry is not "0".
	/// </summary>
	public bool IsPlayAppearAction()
	{
		if(AnimationsList.Count == 0)
		 return false;
		
		if (AnimationsList[0].Equals("0"))
			return false;
		
		return true;
	}

    public void SpringBackToTarget()
    {
        // Hides the hurt effect so that Update's kill-on-effect-end check cannot fire during the
        // flight.
        HurtEffect.gameObject.SetActive(false);
        
        Monster tar = EnemyManager.GetSingleton().GetBoss();

        if(SpringBack.AnimationName!="-1")
             mAnimation.SetAnimation(SpringBack.AnimationName, true, true);

        // Targets the boss's x and y at z -1. The linear tween lasts one beat and then sends the
        // SpringBackComplete message to this object.
        Vector3 pos = new Vector3(tar.transform.position.x, tar.transform.position.y,-1);

        iTween.MoveTo(gameObject,
            iTween.Hash("position",pos,"time",OneBeatTime,"oncomplete","SpringBackComplete", "easeType", "linear"));

    }

    public void SpringBackComplete()
    {
        // The monster is removed first. Then a pending NoHurt on the boss is used up with no
        // damage, or BossHurt injures the boss, or else the boss enters SpringBack with this
        // templateid.
        KillMonster();

        Monster tar = EnemyManager.GetSingleton().GetBoss();
        if (tar.NoHurt)
        {
            Debug.LogError("no hurt");
            tar.NoHurt = false;
        }
        else if(SpringBack.BossHurt)
        {
            Debug.Log("HURT");
            EnemyManager.GetSingleton().BossInjure(tar);
        }else
            tar.SetState(EnumActorState.SpringBack, EnumActorSubState.None, false, templateid);
    }

    
    public void SetMonsterDead()
	{
		SetState(EnumActorState.Dead);
	}

 
    /// <summary>
    /// Resets per-spawn state for reuse: MoveToHero may run again, and the drop is cleared to id -1
    /// with its flag off.
    /// </summary>
    public void Init()
    {
        tag = "Untagged";
        MoveToHeroFlag = false;
        mFaceRight = false;
        DropItemId = - 1 ;
        DropItemFlag = false;
        SetSpeedX(0);
				
    }

    public void Dead(bool force = false)
    {
        EnemyManager.GetSingleton().RemoveMonster(this, force);
        Death();
    }




    public void KillMonster()
    {
        // Drops the item before removal. The last-monster check then runs after this monster has
        // been removed from EnemyManager.
        Drop();
        HurtEffect.gameObject.SetActive(false);

        EnemyManager.GetSingleton().RemoveMonster(this);
        Death();

        if (EnemyManager.GetSingleton().IsLastOneMonster())
        {
            if (ProxyManager.cottageGameDataProxy.IsGuideLevel() && UIGuideGamePlay.GetSingleton().GuideEnd())
            {
                Hero tar = OperateManager.GetSingleton().GetHero();
                // In a guide level whose guide has ended, removing the last monster puts the hero
                // in LastOneHitEnd.
                tar.SetState(EnumActorState.LastOneHitEnd);
            }
        }


        if(BattleManager.GetSingleton().CottageBattleState == BattleState.Boss)
        {
            EnemyManager.GetSingleton().GetBoss().KilledMonster(templateid);
        }
    }




    #region UPDATE

    
    /// <summary>
    /// Returns 0 until BeatManager exists, so music-timed checks read position 0 before then.
    /// </summary>
    public float GetMusicTimePosition()
    {
        if (BeatManager.IsInitialized())
            return BeatManager.GetSingleton().GetTimeLinePosition();
        
        return 0;
    }

    void Update()
    { 
        // While paused, no state polling, killing or escape checks run.
        if (BattleManager.GetSingleton().Pause)
            return;

        // When the hurt effect ends and there is no spring back, the monster is killed. The only
        // exception is a non-guide last-one hit, where the effect is made transparent and left
        // active, so this check matches again every frame.
        if (HurtEffect != null && HurtEffect.gameObject.activeInHierarchy && HurtEffect.mAnimation.IsAnimationOver()
			&&SpringBack.Type == 0)
        {
            if (ProxyManager.cottageGameDataProxy.IsGuideLevel())
            {
                KillMonster();
            }
            else if (!EnemyManager.GetSingleton().IsLastOneHit(0))
            {
                KillMonster();
               
            }
            else
            {
                HurtEffect.mAnimation.SetAlpha(0f);
            }
        }

        switch (mState.State)
        {
            case EnumActorState.ReadyDead:
                if (mAnimation.IsAnimationOver())
                {
                    // ReadyDead ends with a forced removal once its animation finishes.
                    SetState(EnumActorState.Dead);
                    Dead(true);
                }
                break;
            case EnumActorState.Dead:
                switch (mMonsterType)
                {
                    case MonsterType.QTE_JumpUp:
                        if (!mDeadDelayStarted)
                        {
                            mDeadDelayStarted = true;
                            // QTE_JumpUp waits the QTE duration before removing itself, and other
                            // types do nothing in Dead.
                            StartCoroutine(DeadDelay(QteJumpup.Duration));
                        }
                        break;
                }
                break;
            case EnumActorState.Appear:
			if(IsPlayAppearAction() )
			{
                  if (mAnimation.IsAnimationOver())
                  {
                      SetState(EnumActorState.Run);
                  }				
			}else
			{
			    SetState(EnumActorState.Run);			
			}
                
                break;
            case EnumActorState.Run:

                    // Starts the move toward the hero here when Appear skipped it, and
                    // MoveToHeroFlag keeps it to one call.
                    if (!MoveToHeroFlag)
                    {
                        MoveToHero(mMonsterType);
                        MoveToHeroFlag = true;
                    }

                    float exactTime = GetMusicTimePosition();  // 精确时间 
                  
                    // Past AttackTime this calls Attack every frame, but Attack switches state
                    // only while still in Run.
                    if (Utility.CompareFloatGreater(exactTime, AttackTime, 0.0001f))
                    {
                        Attack();
                    }

                break;
            case EnumActorState.Injure:

                // Outside a last-one hit, QTE_JumpUp dies at once. Other types wait for the injure
                // animation to end, or for an empty dead animation, before marking the guide ended
                // and dying. Spring-back types stay in Injure here. During a last-one hit, the
                // injure action replays each time it ends.
                if (!EnemyManager.GetSingleton().IsLastOneHit(0))
                {

                    if (mMonsterType == MonsterType.QTE_JumpUp )
                    {
                        SetState(EnumActorState.Dead);
                    }
                    else if (mAnimation.IsAnimationOver() || string.IsNullOrEmpty(mAnimation.DefaultDeadAnim))
                    {
                        if (SpringBack.Type != 0)
                        {
                          Debug.Log("springBack"); 
                        }
						else
						{
							ProxyManager.guideDataProxy.SetGuide(GuideBattle.End);
							SetState(EnumActorState.Dead); 
						}
                       
                    }
                }
                else if (mAnimation != null && mAnimation.IsAnimationOver())
                {
                    PlayInjureAction(false, true);
                }
                break;
            case EnumActorState.RunAway:
                // In TD battles an escaping enemy attacks the main TD actor. Within
                // TDActorAttackOffset of a living, damageable actor, it plays its attack animation
                // once. Within TDActorPlayHurtAniOffset, it injures the actor and reports the
                // actor's remaining HP.
                if (BattleManager.GetSingleton().CottageBattleState == BattleState.TD)
                {
                    TDActor td = TDActorManager.GetSingleton().GetMainTDActor();

                    float distanceToTDActor = Mathf.Abs(mCachedTransform.position.x - td.transform.position.x);
                    if (distanceToTDActor <= TDActorAttackOffset && td.mActorInfor.mHp > 0 && !td.NoDamageStatus)
                    {
                        if (!PlayAttackAniFlag)
                        {
                            mAnimation.SetAnimation(mAnimation.DefaultAttackAnim,false,true);

                            PlayAttackAniFlag = true;
                        }
                        
                        if (distanceToTDActor <= TDActorPlayHurtAniOffset)
                        {
                            TDActorManager.GetSingleton().PlayTDPartnerAction(false);
                            
                            SetState(EnumActorState.TDAttackSuccess);
                            td.SetState(EnumActorState.Injure);

                            BattleManager.GetSingleton().CheckLastOneMonster(td.mActorInfor.mHp);


                        }
                    }
                }
                else if (mMonsterType == MonsterType.QTE_JumpUp)
                {
                    // A QTE enemy running away is removed. If the hero still has HP, the hero
                    // blinks invulnerable, the camera moves and the hero drops down.
                    SetState(EnumActorState.Dead);
                    Dead(true);

                    Hero hero = OperateManager.GetSingleton().GetHero();

                    if(hero.GetHP() != 0)
                    {
                      hero.SetNoDamageStatus(true, true, GameDefine.NO_DAMAGE_BLINK_COUNT);
					
                      CameraManager.GetSingleton().SetCameraMove();
					
                      hero.DropDown(GameDefine.DROP_DOWN_DURATION);
                    }

                }
                else
                {
                    // Reports -1 and sets state None, so this branch runs for a single frame.
                    // OnMoveComplete then sees None.
                    BattleManager.GetSingleton().CheckLastOneMonster(-1);
                    SetState(EnumActorState.None);
                }



                if (mMonsterType == MonsterType.Downward)
                {
                    // Downward enemies remove themselves when their non-looping run-away animation
                    // ends.
                    if (mAnimation.IsAnimationOver())
                    {
                        HideAnimation();
                        SetState(EnumActorState.Dead);
                        Dead(true);
                    }
                }


                break;
            case EnumActorState.TDAttackSuccess:
                if (mAnimation.IsAnimationOver())
                {
                    // After the one-shot TD attack animation, the enemy returns to the looping
                    // default layer animation.
                    mAnimation.SetAnimation(mAnimation.DefaultLayerAnim[0], true);
                }
                break;
            case EnumActorState.Attack:

                float exactTime2 = GetMusicTimePosition();  // 精确时间

                float goodEnd2 = GetGoodEndTime2();
                 // Inside the Perfect window, guide prompts and HandOfGod auto-inputs run. The
                 // ACTOR_HURT attack-back type skips the auto-input. GuideOfGod shows only the
                 // guide animation without performing the input.
                 if (GetCheckBeatPoint() == PopType.Perfect)
                {
                    if (BeatManager.GetSingleton().ShowGuideReminder())
                    {
                        if (UIGuideGamePlay.IsInitialized())
                        {
                            UIGuideGamePlay.GetSingleton().CurrentBeatType = mBeatType;
                        }
                        if (ShowGuideFlag)
                        {
                            ShowGuideFlag = false;

                            if (mBeatType == BeatType.Attack)
                            {
                              ShowGuideAttackPerfect();
                            }
                            else if (mBeatType == BeatType.Defence)
                            {
                                ShowGuideDefencePerfect();
                            }
                            
                        }
                    }

                    

                    if (BattleController.GetSingleton().HandOfGod)
                    {
                        if (mBeatType == BeatType.Attack && AttackBackType!= ATTACK_BACK_TYPE.ACTOR_HURT)
                        {
                            if(!BattleController.GetSingleton().GuideOfGod)
                            BattleController.GetSingleton().DoAttack();
                            if (UIGuideGamePlay.IsInitialized())
                            {
                               UIGuideGamePlay.GetSingleton().ShowGuideAnimation(DIRECTION.RIGHT);
                            }
                        }
                        else if ((mBeatType == BeatType.Defence )&& (AttackBackType != ATTACK_BACK_TYPE.ACTOR_HURT))
                        {
                            if (!BattleController.GetSingleton().GuideOfGod)

                            BattleController.GetSingleton().DoDefence();
                            
                            if (UIGuideGamePlay.IsInitialized())
                            {
                                UIGuideGamePlay.GetSingleton().ShowGuideAnimation(DIRECTION.LEFT);
                            }
                            
                        }
                        

                    }
                }

                // Once the good window has passed unanswered, the monster runs away, hurts the
                // hero unless the battle has ended, and is force-removed.
                if (exactTime2 > goodEnd2)
                {
                    EnemyManager.GetSingleton().RemovedMonster();
                    SetState(EnumActorState.RunAway);

                    if (BattleManager.GetSingleton().GetBattleState() != BattleState.End)
                    {
                        HeroHurt(ATTACK_BACK_TYPE.ACTOR_HURT);
                    }
                   
                    EnemyManager.GetSingleton().RemoveMonster(this,true);
                }
                break;
        }

        if (mAtkTarget != null)
        {
            {
                // An enemy with a target that passes x = -5 enters ReadyDead. The state check
                // keeps this to once, and in boss battles the boss is told about the escape.
                if (mCachedTransform.position.x < -5 && mState.State != EnumActorState.ReadyDead)
                {
                    SetState(EnumActorState.ReadyDead);

                    if(BattleManager.GetSingleton().CottageBattleState == BattleState.Boss)
                    {
                        EnemyManager.GetSingleton().GetBoss().MonsterEscape(templateid);
                    }

                }
            }

        }
        
    }

    /// <summary>
    /// Acts only when type differs from AttackBackType. With ACTOR_HURT, a missed attack does
    /// nothing, while the Injure case, which passes NONE, hurts the hero. Otherwise a Miss is
    /// recorded, and outside TD the combo clears and the hero is injured with 15 invulnerability
    /// blinks.
    /// </summary>
    public void HeroHurt(ATTACK_BACK_TYPE type)
    {
        if(AttackBackType!= type)
        {
           BattleManager.GetSingleton().CheckAttackResult(PopType.Miss);

            if (BattleManager.GetSingleton().CottageBattleState != BattleState.TD)
            {
                BattleManager.GetSingleton().ClearCombo();
                Hero hero = OperateManager.GetSingleton().GetHero();
                hero.Injure();
                hero.SetNoDamageStatus(true, true, 15);
            }
        }
    }
    
    public IEnumerator DeadDelay(float dt)
    {
        yield return new WaitForSeconds(dt);
        // this converts through UnityEngine.Object's implicit bool, so force is true while the
        // object still exists.
        Dead(this);
    }


    #endregion

    #region override

    public override ActorType mActorType
    {
        get { return ActorType.Soldier; }
    }

    public override bool CustomUpdate(ActorMsg message, params object[] param)
    {
        switch (message)
        {
            case ActorMsg.ActorMsg_StartMove:
                SetState(EnumActorState.Run);
                break;
                
        }
        return true;
    }

    /// <summary>
    /// After running away (state None), an Air enemy keeps moving at the hero's speed reversed. In
    /// any other state motion stops, and Navy starts falling at -10 on y.
    /// </summary>
    public override void OnMoveComplete()
    {
        if (mState.State == EnumActorState.None)
        {
            if(mMonsterType == MonsterType.Air)
            {
                SetSpeedX(-1f * OperateManager.GetSingleton().GetHero().GetSpeed().x);
            }
        }
        else
        {
            mMonsterMover.StopMove();
            SetSpeedX(0f);
            if (mMonsterType == MonsterType.Navy)
            {
                SetSpeedY(-10f);
            }
        }

    }
    #endregion
	/// <summary>
	/// Waits half a second and then enters Appear.
	/// </summary>
	public  IEnumerator  WaitAppear()
	{
		  yield return new WaitForSeconds(0.5f);
		SetState(EnumActorState.Appear);
	}

    public override void Attack()
    {
        // Allows Attack only from Run, so the repeated calls from Update switch state once.
        if (CheckState(EnumActorState.Run))
        {
            SetState(EnumActorState.Attack);
        }
    }
}
