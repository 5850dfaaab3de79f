/*
 * Drives a rhythm-battle boss through SetState, which outside battle code and the boss itself
 * call, while LateUpdate polls the current state each frame for its exit condition against the
 * BeatManager timeline. BossState records which pieces the boss still has. KilledMonster and
 * MonsterEscape change it for the listed GameDefine monster ids, SetIdleState maps a piece state
 * to an idle clip, and GetHurtAnimation and GetAttackAnimationName read it. Appear slides the boss
 * on screen with iTween, then either leaves after a delay or shifts back through MoveBack,
 * depending on LevelScreen. Each Injure costs one point of mActorInfor.mHp and moves the boss to
 * Dying at zero.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Welretix.FSM;

public class BossKingOfSkull : Monster
{
    public string ActionAnger = "rage";
    
    public string AppearAction = "come_into";
    
    public string ACTION_SPIT_ICE = "spit_ice";
    
    public string ACTION_FLY = "fly";
    
    public string KEY_READY = "Ready";
    
    public string KEY_GO = "Go";
    
    public string ACTION_HURT = "hurt";
    
    public string ACTION_DEAD = "die";
    
    public string ACTION_FREEZE = "freeze";
    
    public string ACTION_SCREAM = "scream";
    
    public string ACTION_ANGRY = "angry";
    
    /// <summary>
    /// Home point used by ResetPosition. Appear sets it 28 units left of the spawn point, MoveOver
    /// overwrites it with the point actually reached, and MoveBack moves it 10 units right.
    /// </summary>
    public Vector3 DefaultPosition;
    
    private bool IsActionSplitChargeBall;
    
    public bool IsBossComeIn;
    
    private bool isActionLeafSpin;
    
    /// <summary>
    /// Piece state read by GetHurtAnimation, GetAttackAnimationName, ResetPositionComplete and the
    /// SpringBack case; only KilledMonster and MonsterEscape assign it in this class.
    /// </summary>
    public IDLE_STATE BossState;
    
    public bool HitImpact;
    
    public bool HitNormal;
    
    public bool HitFlag;
    
    public IceFreeze FreezeEffect;
    
    /// <summary>
    /// Set when an attack starts; lets the Injure branch of LateUpdate send the boss home once the
    /// hurt clip ends, and is cleared there.
    /// </summary>
    public bool HurtBackActive;
    
    private bool CheckAttackResult;
    
    /// <summary>
    /// Set on Attack; the next GetHurtAnimation call consumes it and returns hurt_back instead of
    /// the clip chosen from BossState.
    /// </summary>
    public bool PhysicalAttack;
    
    private DG.Tweening.Tweener mMoveTweener;
    
    public System.Collections.Generic.Dictionary<int, string> AttackReadyTable = new System.Collections.Generic.Dictionary<int, string>();
    
    /// <summary>
    /// Read by Appear: true leaves the screen after a delay, false runs MoveBack instead; the
    /// Interrupt state clears it.
    /// </summary>
    public bool LevelScreen = true;
    
    /// <summary>
    /// Set when the GameDefine.MONSTER_ID_SHIELD monster is killed; in Idle, LateUpdate plays the
    /// angry clip once the current clip ends and then clears it.
    /// </summary>
    private bool AngryActionFlag;
    
    /// <summary>
    /// Faces right, targets the hero from the start, and registers this boss's FreezeEffect on the
    /// EffectManager singleton.
    /// </summary>
    [HideInInspector()]
    void Awake()
    {
        base.Awake();
        mFaceRight = true;
        SetAtkTarget(OperateManager.GetSingleton().GetHero());
        EffectManager.GetSingleton().FreezeEffect = FreezeEffect;
    }
    
    /// <summary>
    /// Stores the previous state and sub-state before the new ones, then runs the case. A nested
    /// SetState from inside a case (Prepare to Idle, Injure to Dying, Dead to None) therefore
    /// overwrites mStatePrev with the state just set. Returns true in every case; forceSet is not
    /// read.
    /// </summary>
    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params System.Object[] param)
    {
        this.mStatePrev.State = this.mState.State;
        this.mStatePrev.SubState = this.mState.SubState;
        this.mState.State = _state;
        this.mState.SubState = _subState;
        switch (_state)
        {
            case EnumActorState.Idle:
                break;

            case EnumActorState.Interrupt:
                {
                    LevelScreen = false;
                }
                break;
            case EnumActorState.BossDefine1:
                {
                    this.NoHurt = true;
                }
                break;
                
            case EnumActorState.BossDefine2:
                {
                    // Costs one hp without the hurt clip or the zero-hp check that Injure
                    // performs, and asks BeatManager to add a section loop.
                    mActorInfor.mHp-=1;
                    BeatManager.GetSingleton().AddSectionLoop();
                    
                    Debug.Log("hp--:"+mActorInfor.mHp);
                }
                break;
            case EnumActorState.BossDefine:
                break;

            case EnumActorState.SpringBack:
                // When exactly one parameter is passed, it is the id of the monster that bounced
                // back. Otherwise the id stays -1, which in the DEFAULT state selects
                // weapon_back2.
                int monsterIndex = -1;
                if (param.Length == 1)
                {
                    monsterIndex = (int)param [0];
                }
                Debug.Log("springback_monsterIndex:"+monsterIndex);
                // Restores the idle clip for BossState first, so the one-shot weapon_back clip
                // falls back to it.
                SetIdleState(BossState);
                
                switch(BossState)
                {
                case IDLE_STATE.DEFAULT:
                if(monsterIndex==GameDefine.MONSTER_ID_SWORD_SPRINGBACK)
                {
                    Debug.Log("weapon_back");
                    mAnimation.SetAnimation("weapon_back",false,false);
                }else
                {
                     Debug.Log("weapon_back2");
                    mAnimation.SetAnimation("weapon_back2",false,false);
                }
                    break;
                case IDLE_STATE.NO_SWORD:
                    mAnimation.SetAnimation("weapon_back3",false,false);
                    break;
                }
                
                break;
            case EnumActorState.Prepare:
                {
                    // Matches horizontal speed to the hero and then goes straight to Idle; param
                    // must hold at least one int or the cast throws.
                    this.SetSpeedX(OperateManager.GetSingleton().GetHero().GetSpeed().x);
                    int startErrorType = (int)param [0];
                    SetState(EnumActorState.Idle);
                }
                break;
                
            case EnumActorState.Appear:
                // param[0] must be a BeatInfo; SetBeatInfo runs before Appear so that OneBeatTime
                // can serve as the slide duration.
                SetIdleState(IDLE_STATE.DEFAULT);
                mAnimation.SetAnimation(AppearAction, false, false);
                SetBeatInfo((BeatInfo)param [0]);
                this.Appear(OneBeatTime);
                IsBossComeIn = true;
                break;
                
            case EnumActorState.Run:
                {
                    SetBeatInfo((BeatInfo)param [0]);
                    
                    this.mAnimation.SetAnimation(ACTION_FLY, true, false);
                    this.MoveToHeroWithBoss();
                }
                break;
                
            case EnumActorState.Action:
                {
                    SetBeatInfo((BeatInfo)param [0]);
                    // The clip chosen by ActionId also picks the idle clip; for example fly_ready
                    // leaves the boss idling as idle2 (NO_SWORD). BossState itself is not changed
                    // here.
                    string boss_anim_name = GetAnimationName(ActionId);
                    switch(boss_anim_name)
                    {
                        case "fly_ready":
                            SetIdleState(IDLE_STATE.NO_SWORD);
                            break;
                        
                        case "walk_ready":
                            SetIdleState(IDLE_STATE.NO_SHIELD);
                            break;
                        
                        case "walk_ready2":
                            SetIdleState(IDLE_STATE.ONLY_CROWN);
                            break;
                        
                        case "angry":
                            SetIdleState(IDLE_STATE.NOTHING);
                            break;
                    }
                    mAnimation.SetAnimation(GetAnimationName(ActionId), false, false);
                }
                break;
                
            case EnumActorState.Attack:
                Debug.Log("time:"+ BeatManager.GetSingleton().MusicTimeLinePosition);
                string anim_name = GetAnimationName(AttackActionId);
                this.mAnimation.SetAnimation(anim_name, false, false);
                // Both flags make the next Injure play hurt_back and then send the boss home
                // through LateUpdate.
                PhysicalAttack = true;
                HurtBackActive = true;
                break;
                
            case EnumActorState.Defence:
                this.mAnimation.SetAnimation(this.mAnimation.DefaultAttackAnim, false, false);
                break;
                
            case EnumActorState.Injure:
            {
                // CheckAttackLevel runs unless a bool false is passed as param[0]; with no
                // parameters it defaults to true.
                CheckAttackResult=true;
                if(param.Length!=0)
                {
                CheckAttackResult = (bool)param[0]; 
                }
                HitFlag=true;
                // TalentActive applies to this one hit and is then cleared.
                PlayHurtEffect(TalentActive);
                TalentActive = false;
                if(CheckAttackResult)
                {
                   CheckAttackLevel();
                }
                mActorInfor.mHp-=1;
                Debug.Log("hp--:"+mActorInfor.mHp);
                // At zero or less, Drop runs and the die clip plays; the state then moves on to
                // Dying, whose case does no work.
                if ( mActorInfor.mHp <= 0)
                {
                    Drop();
                    this.mAnimation.SetAnimation(this.ACTION_DEAD, false, false);
                }
                else
                {
                    this.mAnimation.SetAnimation(this.GetHurtAnimation(), false, false);
                }
                if (mActorInfor.mHp <= 0)
                {
                    this.SetState(EnumActorState.Dying);
                }
                break;
            }
            case EnumActorState.RunAway:
            {
                // Loops the back clip while ResetPosition tweens the boss to DefaultPosition.
                mAnimation.SetAnimation("back",true,false);
                ResetPosition();

                break;
            }
            case EnumActorState.Dying:
                break;
            case EnumActorState.Dead:
                // Ends the battle, then parks the actor in None.
                BattleManager.GetSingleton().EndBattle();
                SetState(EnumActorState.None);
                break;
        }
        return true;
 
    }
    public void ResetPosition()
    {
        // A one-second linear iTween move; iTween then calls ResetPositionComplete by name on this
        // GameObject, which restores the idle clip for BossState.
        iTween.MoveTo(gameObject,
                 iTween.Hash("position", DefaultPosition, "time",
                              1.0f,"EaseType", "linear", 
                              "oncomplete", "ResetPositionComplete"));   
    }
    public void ResetPositionComplete()
    {
        SetIdleState(BossState);
    }
    
    public string GetHurtAnimation()
    {
        // A pending PhysicalAttack wins and is consumed, so only the first hurt after an Attack
        // gives hurt_back. NO_SHIELD has no case here and gets an empty name.
        if(PhysicalAttack)
        {//取得損血的動畫
            PhysicalAttack = false;
            return "hurt_back";
        }
        switch(BossState)
        {
            case IDLE_STATE.DEFAULT:
                return "hurt";
            case IDLE_STATE.NO_SWORD:
                return "hurt2";
            case IDLE_STATE.ONLY_CROWN:
                return "hurt3";
            case IDLE_STATE.NOTHING:
                return "hurt4";
            default :
                return string.Empty;
        }
        
    }
          
    /// <summary>
    /// Changes only the default idle clip and leaves BossState as it is, so a caller that wants a
    /// lasting change assigns BossState first. Only NOTHING passes true as the second argument.
    /// </summary>
    public void SetIdleState(IDLE_STATE state)
    {
        Debug.Log("BossState:"+BossState);
        switch(state)
            {
            case IDLE_STATE.DEFAULT:
                mAnimation.SetDefaultAnimation(mAnimation.DefaultIdle,false);
                break;
            
            case IDLE_STATE.NO_SWORD:
                mAnimation.SetDefaultAnimation("idle2",false);
                break;
            
            case IDLE_STATE.NO_SHIELD:
                mAnimation.SetDefaultAnimation("idle1",false);
                break;
            
            case IDLE_STATE.ONLY_CROWN:
                mAnimation.SetDefaultAnimation("idle3",false);
                break;
            case IDLE_STATE.NOTHING:
                mAnimation.SetDefaultAnimation("idle4",true);
                break;
        }
    }
    
    public IEnumerator MoveBack()
    {
       // Waits four seconds, then tweens 10 units right over half a second and records that target
       // as the new DefaultPosition; both use the position read after the wait.
       yield return new WaitForSeconds(4.0f);
        iTween.MoveTo(gameObject,
                 iTween.Hash("position", new Vector3(mCachedTransform.position.x + 10, mCachedTransform.position.y, mCachedTransform.position.z), "time",
                              0.5f,"EaseType", "linear"));
        DefaultPosition = new Vector3(mCachedTransform.position.x + 10, mCachedTransform.position.y, mCachedTransform.position.z);
    }
    
    public override string GetAttackAnimationName(int monsterid)
    {
        // Suffix is 1 only in DEFAULT. For example, monster 611 in DEFAULT gives attack_back_1_1
        // and 612 in any other state gives attack_back_2_0; other ids give an empty name.
        int boss_idle= 0;
        if(BossState==IDLE_STATE.DEFAULT)
        {
            boss_idle = 1;
        }
        switch(monsterid)
        {
            case 611:
                return "attack_back_1_"+boss_idle;
            
            case 612:
                return "attack_back_2_"+boss_idle;
        }
        return string.Empty;
    }

    void LateUpdate()
    {

        // Nothing runs while the battle scene is inactive; otherwise BossHurtEnd runs every frame
        // before the state is polled.
        if (!BattleManager.GetSingleton().isScenseActive())
        {
            return;
        }
        BossHurtEnd();
        switch (this.mState.State)
        {
            case EnumActorState.Idle:
                if(AngryActionFlag)
                {
                    if(mAnimation.IsAnimationOver())
                    {
                        mAnimation.SetAnimation(ACTION_ANGRY, false, false);
                        AngryActionFlag=false;
                    }
                }
                break;
            case EnumActorState.Runback:
                if (this.mAnimation.IsAnimationOver())
                {
                    this.mAnimation.SetAnimation("walk_back", true, false);
                    this.SetState(EnumActorState.None);
                }
                break;
            case EnumActorState.Attack:
                float time_line3 = BeatManager.GetSingleton().GetTimeLinePosition();
                // Still in Attack after the good window has closed counts as a miss: the boss
                // retreats, a Miss is reported, the combo is cleared and the hero is hurt.
                if (time_line3 > GetGoodEndTime2())
                {
                    this.SetState(EnumActorState.RunAway);
                    BattleManager.GetSingleton().CheckAttackResult(PopType.Miss);
                    BattleManager.GetSingleton().ClearCombo();
                    OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Injure);
                }
                break;
            case EnumActorState.Dying:
                break;
            case EnumActorState.Dead:
                if (this.mAnimation.IsAnimationOver())
                {
                    this.SetState(EnumActorState.None);
                }
                break;
            case EnumActorState.Run:
                float time_line = BeatManager.GetSingleton().GetTimeLinePosition();
                // Attack starts on the first frame that Utility.CompareFloatGreater, with a 0.0001
                // tolerance, judges the timeline past AttackTime.
                if (Utility.CompareFloatGreater(time_line, AttackTime, 0.0001f))
                {
                    this.Attack();
                }
                break;
            case EnumActorState.RunAway:
                if (this.HitImpact)
                {
                    if (mAnimation.IsAnimationOver())
                    {
                        this.HitImpact = false;
                    }
                }
                break;
            case EnumActorState.Action:
                if (mAnimation.IsAnimationOver())
                {
                    if (this.IsActionSplitChargeBall)
                    {
                        this.IsActionSplitChargeBall = false;
                    }
                    // When the action clip ends, a leaf-spin action also shows the leaf mask on
                    // the battle UI.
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
                    if(IsBossComeIn)
                    {
                        IsBossComeIn = false;
                    }
                    
                    
                         this.SetState(EnumActorState.None);

                }
                break;
            case EnumActorState.Injure :

                   // Only a hurt that follows an Attack sends the boss home and leaves Injure;
                   // other hurts stay in Injure.
                   if (HurtBackActive && mAnimation.IsAnimationOver())
                    {
                        mAnimation.SetAnimation("back", true, false);
                        ResetPosition();
                        HurtBackActive = false;
                        SetState(EnumActorState.None);
                    }
                break;
        }
    }

    public override bool CustomUpdate(ActorMsg message, params System.Object[] param)
    {
        switch (message)
        {
            // The boss-attack message only matters in Prepare, where it moves the boss to Idle.
            case ActorMsg.ActorMsg_BossAttack:
                {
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
        // Spawns at the right screen edge and slides 28 units left over appearTime with
        // easeOutExpo; MoveOver records the end point. With LevelScreen the boss leaves after
        // three times appearTime, so 0.5 s gives 1.5 s.
        OneBeatTime = appearTime;
        gameObject.SetActive(true);
        SetCreatePostion(0);
        DefaultPosition = new Vector3(mCachedTransform.position.x - 28, mCachedTransform.position.y, mCachedTransform.position.z);
        iTween.MoveTo(gameObject,
                      iTween.Hash("position", DefaultPosition, "time",
                                  appearTime, "EaseType", "easeOutExpo",
                                  "oncomplete", "MoveOver"));
        if(LevelScreen)
        {
            StartCoroutine(Leavel(appearTime*3.0f));   
        }else
        {
            StartCoroutine(MoveBack());
        }
                    
        
    }

       
    public IEnumerator Leavel(float dt)
    {
        yield return new WaitForSeconds(dt);
        MoveOutOfScreen();
    }
       
    public void MoveOutOfScreen()
    {
        // A three-second InElastic DOTween move to the fixed world point (77, 14, 0); finishing it
        // ends the battle. OnKill nulls mMoveTweener once the tween is gone.
        mMoveTweener = mCachedTransform.DOMove(new Vector3(77, 14, 0), 3)
          .SetEase(Ease.InElastic).OnComplete(OnTweenMoveEnd);
        
        mMoveTweener.OnKill(() => { mMoveTweener = null; });      
    }
            
    public void OnTweenMoveEnd()
    {
        BattleManager.GetSingleton().EndBattle();
    }
    
    public void MoveOver()
    {
        // iTween oncomplete target of Appear: makes the point the slide actually reached the home
        // point.
        DefaultPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
    }
    
    public void MoveBackComplete()
    {
        // Plays angry if the boss was hit since the last call and the idle loop otherwise; HitFlag
        // is cleared either way.
        if(HitFlag)
        {
            mAnimation.SetAnimation(ACTION_ANGRY, false, true);   
        }else
            {
        mAnimation.SetDefaultAnimation(mAnimation.DefaultIdle, true);
        mAnimation.SetAnimation(mAnimation.DefaultIdle, true, false);    
        }
        HitFlag=false;
    }

    public void MoveBackOver()
    {
        SetState(EnumActorState.Idle);
    }

    public bool IsIdleState()
    {
        return this.mState.State == EnumActorState.Idle;
    }

    public void SetZorder(int order)
    {
        Transform tr = this.mCachedTransform;
        // Keeps x and y and uses the z coordinate as the draw order.
        tr.position = new Vector3(this.mCachedTransform.position.x, this.mCachedTransform.position.y, order);
    }

    //設置出生地
    public void SetCreatePostion(int slotIndex = 0)
    {
        // Converts the bottom-right screen corner to world space and puts the boss at that edge
        // minus its width plus 10, at the hero start height and z -1; slotIndex is not read.
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0.0f));
        this.mCachedTransform.position = new Vector3
            (
                pos.x - this.GetWidth() + 10.0f
                , ScenseManager.GetSingleton().mHeroStartPoint.position.y
                , -1.0f
            );
    }

    public override void MonsterEscape(int monsterId)
    {
        // Either listed escape returns the boss to DEFAULT and its idle clip; other ids change
        // nothing.
        switch (monsterId)
        {
            //鐮刀逃走
            case GameDefine.MONSTER_ID_SWORD_SPRINGBACK:
                BossState = IDLE_STATE.DEFAULT;
                SetIdleState(BossState);
                break;
            
            //斗笠逃走    
            case GameDefine.MONSTER_ID_SHIELD_SPRINGBACK:
                BossState = IDLE_STATE.DEFAULT;
                SetIdleState(BossState);
                break;    
        }
    }
    
    public override void KilledMonster(int mMonsterType)
    {
        // MONSTER_ID_SWORD advances the boss section and switches to NO_SWORD. MONSTER_ID_SHIELD
        // advances too, switches to NOTHING and queues the angry clip for the next Idle frame. The
        // springback ids restore DEFAULT, and unlisted ids change nothing.
        switch (mMonsterType)
        {
            //鎧甲死掉
            case GameDefine.MONSTER_ID_SWORD:
                EnemyManager.GetSingleton().NextSectionWithBoss();
                BossState = IDLE_STATE.NO_SWORD;
                SetIdleState(BossState);
                break;

                //斗笠拍子對上
            case GameDefine.MONSTER_ID_SHIELD:
                EnemyManager.GetSingleton().NextSectionWithBoss();
                BossState = IDLE_STATE.NOTHING;
                SetIdleState(BossState);
                AngryActionFlag=true;
                SetState(EnumActorState.Idle);
                break;

                //鐮刀死掉
            case GameDefine.MONSTER_ID_SWORD_SPRINGBACK:
                BossState = IDLE_STATE.DEFAULT;
                SetIdleState(BossState);
                break;

                //斗笠死掉
            case GameDefine.MONSTER_ID_SHIELD_SPRINGBACK:
                BossState = IDLE_STATE.DEFAULT;
                SetIdleState(BossState);
                break;
        }
    }
    public override void ReStart()
    {
        // After the base reset, clears the per-battle flags and places the boss at its spawn point
        // again.
        base.ReStart();
        IsActionSplitChargeBall = false;
        IsBossComeIn = false;
        isActionLeafSpin = false;
        HitImpact = false;
        HitNormal = false;
        HitFlag=false;
        SetCreatePostion(string.Empty, 0);
    }
}
