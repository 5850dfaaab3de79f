/*
 * Drives a boss character through a state machine built on Monster. SetState saves the previous
 * state, switches, plays the entry animation and sometimes moves on to a further state at once.
 * LateUpdate runs each frame while the scene is active and advances states by polling for finished
 * animations and the beat timeline position. CustomUpdate reacts to the boss-attack broadcast.
 * Appear places the boss at the right screen edge and tweens it 18 units left, and ReStart puts it
 * back there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossCorpseFlower : Monster {
	
    // 动作动画
    public string ActionAnger = "rage";                                 // 对应攻击0

    public string AppearAction = "come_into";                           // 出生动画

    public Dictionary<int, string> AttackReadyTable = new Dictionary<int, string>();

    public string ACTION_SPIT_CHARGE_BALL = "spit_charge_ball";         // 吐蜜蜂

    public string ACTION_LEAF_SPIN = "leaf_spin";                       // 旋转叶子

    public string KEY_READY = "Ready";

    public string KEY_GO = "Go";

    public string ACTION_HURT = "hurt";

    public string ACTION_DEAD = "die";

    public string ACTION_FREEZE = "freeze";

    public string ACTION_SCREAM = "scream";

    public string ACTION_ANGRY = "angry";
	
    /// <summary>
    /// Set by Appear to the tween target and by MoveOver to where the tween actually ended.
    /// </summary>
    public Vector3 DefaultPosition;                                 // 默认位置

    /// <summary>
    /// Set when the Action state starts with the charge-ball clip and cleared in LateUpdate once
    /// that clip has finished.
    /// </summary>
    private bool IsActionSplitChargeBall;

    /// <summary>
    /// Set when the Action state starts with the leaf-spin clip; LateUpdate clears it and shows the
    /// leaf mask once the clip has finished.
    /// </summary>
    private bool isActionLeafSpin;
    public bool HitImpact;
    /// <summary>
    /// Picks the clip in MoveBackComplete and is reset there afterwards.
    /// </summary>
    public bool HitFlag;

    private bool CheckAttackResult;
	// initialize
	void Awake() {

        // Runs first so mState, mAnimation tables and mActorInfor exist before targeting.
        base.Awake();
        mFaceRight = true;
        SetAtkTarget(OperateManager.GetSingleton().GetHero());
	}

    // 设置状态...
    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param) {

        // Copied on every call, including nested ones: entering Prepare chains to Idle, leaving
        // mStatePrev as Prepare.
        mStatePrev.State = mState.State;
        mStatePrev.SubState = mState.SubState;

        mState.State = _state;
        mState.SubState = _subState;

        switch (_state) {

            case EnumActorState.Idle:
                break;
            
            case EnumActorState.Prepare:

                // 初始值没有
                SetSpeedX(OperateManager.GetSingleton().GetHero().GetSpeed().x);

                // 新入口准备
                int count = (int)param[0];
                // Prepare moves straight on to Idle, so Idle is the state once this call returns.
                SetState(EnumActorState.Idle);
                break;

            case EnumActorState.Appear:
                mAnimation.SetAnimation(AppearAction, false);
                // Appear and Action both expect a BeatInfo at param[0].
                SetBeatInfo((BeatInfo)param[0]);
                Appear(OneBeatTime);
                break;

            case EnumActorState.Run:
                break;

            case EnumActorState.Action:

               SetBeatInfo((BeatInfo)param[0]);

                // 检查当前action动作是否是蜜蜂球
                if (GetAnimationName(ActionId) == ACTION_SPIT_CHARGE_BALL) {
                    IsActionSplitChargeBall = true;
                }

                if (GetAnimationName(ActionId) == ACTION_LEAF_SPIN) {
                    isActionLeafSpin = true;
                }
                mAnimation.SetAnimation(GetAnimationName(ActionId), false);
                break;

            case EnumActorState.Attack:
                
                string _readyAction = GetAnimationName(AttackActionId);
                mAnimation.SetAnimation(_readyAction, false);
                break;

            case EnumActorState.Defence:
                mAnimation.SetAnimation(mAnimation.DefaultAttackAnim, false);
                break;

            case EnumActorState.Injure:
                CheckAttackResult = true;
                // Defaults to true; a first parameter, when present, must be a bool.
                if (param.Length != 0)
                    CheckAttackResult = (bool)param[0];
                PlayHurtEffect(TalentActive);
                // TalentActive affects only this one hurt effect.
                TalentActive = false;
                if (CheckAttackResult)
                    CheckAttackLevel();
                // Each Injure costs exactly 1 HP: at 1 HP it drops to 0, Drop runs, the die clip
                // plays and the nested call moves the boss to Dying.
                mActorInfor.mHp--;
                if (mActorInfor.mHp <= 0) {
                    Drop();
                    mAnimation.SetAnimation(ACTION_DEAD, false);
                }
                else
                    mAnimation.SetAnimation(ACTION_HURT, false);

                if (mActorInfor.mHp > 0) {
                }
                else {
                    // Leaves mStatePrev as Injure; Dying does nothing in LateUpdate, so the die
                    // clip simply plays out.
                    SetState(EnumActorState.Dying, EnumActorSubState.None);
                }

                break;

            case EnumActorState.Weak:

                break;

            case EnumActorState.WeakAtk:
                break;

            case EnumActorState.Runback:
                break;

            case EnumActorState.Reveal:
                break;

            case EnumActorState.RunAway:
                break;

            case EnumActorState.Dying:
                break;

            case EnumActorState.Dead:
                // Ends the battle, then clears the state to None.
                BattleManager.GetSingleton().EndBattle();
                SetState(EnumActorState.None);
                break;
        }
        return true;
    }

    // 刷新
    void LateUpdate() 
	{
        // Skips all per-frame state handling while the scene is inactive.
        if (!BattleManager.GetSingleton().isScenseActive())
        {
            return;
        }

        BossHurtEnd();
        
        switch (mState.State) {

            case EnumActorState.Runback:

                if (mAnimation.IsAnimationOver()) {
                    mAnimation.SetAnimation("walk_back", true);
                    SetState(EnumActorState.None);
                }
                break;

            case EnumActorState.Attack:

                float currentTime = BeatManager.GetSingleton().GetTimeLinePosition();

                float goodStartTime = GetGoodEndTime2();
                // Once the timeline passes the good window's end while still attacking, the attack
                // counts as a miss: the boss runs away, the combo is cleared and the hero is put
                // into Injure.
                if (currentTime > GetGoodEndTime2()) {
                    // 直接转为退后状态
                    SetState(EnumActorState.RunAway, EnumActorSubState.None);
                    // 判断攻击结果
                    BattleManager.GetSingleton().CheckAttackResult(PopType.Miss);
                     
                    // 清除combo
                    BattleManager.GetSingleton().ClearCombo();
                    OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Injure, EnumActorSubState.None);
                }
                break;

            case EnumActorState.Dying:

                if (mAnimation.IsAnimationOver()) {
                }
                break;

            case EnumActorState.Dead:

                if (mAnimation.IsAnimationOver()) {

                    SetState(EnumActorState.None);
                }

                break;

            case EnumActorState.Injure:
                if (mAnimation.IsAnimationOver()){
                    // After the hurt clip finishes, the angry clip plays and the boss returns to
                    // Idle.
                    mAnimation.SetAnimation(ACTION_ANGRY, false);
                    SetState(EnumActorState.Idle, EnumActorSubState.None);
                }

                break;

            case EnumActorState.Run:
                float time = BeatManager.GetSingleton().GetTimeLinePosition();
                // Run turns into Attack once the timeline passes AttackTime, compared with a
                // 0.0001 tolerance.
                if (Utility.CompareFloatGreater(time, AttackTime, 0.0001f)) {

                    Attack();
                }
                break;

            case EnumActorState.RunAway:

                if (HitImpact && mAnimation.IsAnimationOver()) {
                    HitImpact = false;
                }
                break;

            case EnumActorState.Action:
                if (mAnimation.IsAnimationOver()) {
                    // 判断是否是蜜蜂球
                    if (IsActionSplitChargeBall) {
                        // 切换状态
                        IsActionSplitChargeBall = false;
                    }

                    // 判断是否是旋转叶子
                    if (isActionLeafSpin) {
                        // 初始化... 播放遮罩
                        isActionLeafSpin = false;
                        UIBattleMain.GetSingleton().ShowMaskType(MASK_TYPE.LEAF);
                    }
                }
                break;

            case EnumActorState.Appear:
                if (mAnimation.IsAnimationOver()){
                    SetState(EnumActorState.None);
                }

                break;
        }
    }
	
    // receive and deal with massage
    public override bool CustomUpdate(ActorMsg message, params object[] param) {

        switch (message) {
            // This message only acts in Prepare, moving the boss to Idle.
            case ActorMsg.ActorMsg_BossAttack:

                // transform to attack state
                if (mState.State == EnumActorState.Prepare) {
                    SetState(EnumActorState.Idle);
                }
                break;
        }
        return true;
    }
  
    public override ActorType mActorType {
        get {
            return ActorType.Boss;
        }
    }

    // 攻击
    public override void Attack() {

        // The Attack state plays the clip at AttackActionId, and LateUpdate then watches the
        // timeline.
        SetState(EnumActorState.Attack);
    }

    // appear move to position
    public void Appear(float appearTime) {

        OneBeatTime = appearTime;

        gameObject.SetActive(true);
        // The spawn point comes first, then the target is 18 units to its left at the same y and
        // z.
        SetCreatePostion("", 0);
        DefaultPosition = new Vector3(mCachedTransform.position.x - 18.0f, mCachedTransform.position.y, mCachedTransform.position.z);

        // With time 0 the tween completes straight away, and its oncomplete callback MoveOver
        // records the final position.
        iTween.MoveTo(gameObject, iTween.Hash("position", DefaultPosition, "time", 0, "EaseType", "linear", "oncomplete", "MoveOver"));
    }

    // move over
    public void MoveOver() {

        DefaultPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
    }
    
    // 靠近玩家
    public void MoveToHero() {

        if (mAtkTarget == null) {

        }

        // Uses z -1, the same depth SetCreatePostion gives the boss.
        Vector3 heroPos = new Vector3(OperateManager.GetSingleton().GetHero().transform.position.x, OperateManager.GetSingleton().GetHero().transform.position.y, -1);
        // Travel time is MoveInterval plus one average beat.
        float moveTime = MoveInterval + GetAverageBeatTime();

        iTween.MoveTo(gameObject, iTween.Hash(new object[] { "position", heroPos, "time", moveTime, "EaseType", "linear"}));
    }

    /// <summary>
    /// 移动结束
    /// </summary>
    public void MoveBackComplete() {
        if (HitFlag) {
            mAnimation.SetAnimation("angry", false);
        } else {
            mAnimation.SetAnimation("walk", false);
        }
        HitFlag = false;
    }

    // back move
    public void MoveBackOver() {

        SetState(EnumActorState.Idle);
    }

    // 判断当前状态
    public bool IsIdleState() {
        
        return mState.State == EnumActorState.Idle;
    }

    // 设置出生点
    public override void SetCreatePostion(string parent, int slotIndex = 0) {

        // World position of the screen's bottom-right corner; only its x is used.
        Vector3 camerPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        
        // Both parameters are ignored. With the screen edge at x 20 and width 4 this gives 26, at
        // the hero start point's height and z -1.
        mCachedTransform.position = new Vector3(camerPos.x - GetWidth() + 10.0f, ScenseManager.GetSingleton().mHeroStartPoint.position.y, -1);
    }

    public override void ReStart() {

        // Base reset runs first, then the boss-specific flags and spawn position are restored.
        base.ReStart();
        HitImpact = false;
        mFaceRight = true;
        HitFlag = false;
        SetCreatePostion("", 0);
    }
}
