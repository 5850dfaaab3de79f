/*
 * Drives a boss enemy in a beat-timed battle through state changes in SetState and per-frame
 * checks in LateUpdate. SetState records the state being left, then switches animation and
 * movement for the new one, and some cases chain straight into another state, such as Injure into
 * Runback or Dying. LateUpdate reads the beat timeline and animation completion to move states on:
 * Run turns into Attack once the timeline passes AttackTime, and an Attack left unresolved past
 * the good-end time becomes a miss that injures the hero. Appear, MoveBack and their iTween
 * callbacks share DefaultPosition and OneBeatTime.
 */
using com.game.vo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossHunter : Monster
{
    public string ActionAnger = "rage";

    /// <summary>
    /// Set when an Action state plays the scream animation, and cleared in LateUpdate after the
    /// mute popup is shown, so the popup appears once per scream.
    /// </summary>
    private bool IsScream;

    /// <summary>
    /// Seconds read from the beat's ExtraData and later passed to SoundMuteCountDown.
    /// </summary>
    private float MuteDuration;

    /// <summary>
    /// Target of MoveBack. Appear sets it 18 units left of the spawn point, and MoveOver replaces
    /// it with the position actually reached when the entrance tween ends.
    /// </summary>
    public Vector3 DefaultPosition;

    public string KEY_READY = "Ready";

    public string KEY_GO = "Go";

    public string ACTION_HURT = "hurt";

    public string ACTION_DEAD = "die";

    public string ACTION_FREEZE = "freeze";

    public string ACTION_SCREAM = "scream";

    public int State;

    /// <summary>
    /// True when the Run animation is "impact_walk". It makes RunAway play "impact" instead of
    /// "walk", and it is cleared once that animation finishes.
    /// </summary>
    public bool HitImpact;

    public bool HitNormal;

    /// <summary>
    /// Set on Injure so that MoveBackComplete plays "angry" instead of "walk". It is reset after
    /// every move back.
    /// </summary>
    public bool HitFlag;

    [HideInInspector]
    public int Step;

    public Dictionary<int, string> AttackReadyTable = new Dictionary<int, string>();

    /// <summary>
    /// Faces right and takes the hero as the attack target, so OperateManager must already have a
    /// hero when this object awakes.
    /// </summary>
    private void Awake()
    {
        base.Awake();
        this.mFaceRight = true;
        this.SetAtkTarget(OperateManager.GetSingleton().GetHero());
        this.Step = 0;
    }

    /// <summary>
    /// The previous state is copied before it is overwritten, so mStatePrev holds the state just
    /// left even when a case calls SetState again right away. Always returns true.
    /// </summary>
    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param)
    {
        this.mStatePrev.State = this.mState.State;
        this.mStatePrev.SubState = this.mState.SubState;
        this.mState.State = _state;
        this.mState.SubState = _subState;
        switch (_state)
        {
            case EnumActorState.Idle:
                break;

            case EnumActorState.Prepare:
                {
                    // Matches the hero's horizontal speed and then drops straight to Idle.
                    // param[0] must be an int or the cast throws.
                    this.SetSpeedX(OperateManager.GetSingleton().GetHero().GetSpeed().x);
                    int index = (int)param[0];
                    this.SetState(EnumActorState.Idle, EnumActorSubState.None, false);
                }
                break;

            case EnumActorState.Appear:

                // param[0] must be a BeatInfo. The entrance tween lasts one beat time.
                this.mAnimation.SetAnimation(this.mAnimation.DefaultLayerAnim[0], true, false);
                this.SetBeatInfo((BeatInfo)param[0]);
                this.Appear(OneBeatTime);

                break;

            case EnumActorState.Run:
                {
                    this.SetBeatInfo((BeatInfo)param[0]);
                    string animationName = this.GetAnimationName(this.ActionId);
                    this.mAnimation.SetAnimation(animationName, false, false);
                    this.HitImpact = false;
                    // The walk variant is remembered so that RunAway can play the matching
                    // "impact" animation.
                    if (animationName == "impact_walk")
                    {
                        this.HitImpact = true;
                    }
                    this.MoveToHeroWithBoss();
                }
                break;

            case EnumActorState.Action:
                {
                    BeatInfo beatInfo = (BeatInfo)param[0];
                    this.SetBeatInfo(beatInfo);
                    if (this.GetAnimationName(this.ActionId) == ACTION_SCREAM)
                    {
                        IsScream = true;
                        // Invariant culture makes "1.5" parse to 1.5 seconds on any locale. Text
                        // that is not a number throws here.
                        MuteDuration = float.Parse(beatInfo.Data.ExtraData, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    this.mAnimation.SetAnimation(this.GetAnimationName(this.ActionId), false, false);
                }
                break;


            case EnumActorState.Attack:
                {
                    string animationName2 = this.GetAnimationName(this.AttackActionId);
                    this.mAnimation.SetAnimation(animationName2, false, false);
                }
                break;

            case EnumActorState.Defence:
                this.mAnimation.SetAnimation(this.mAnimation.DefaultAttackAnim, false, false);
                break;
            
            case EnumActorState.Injure:
                // HP drops by exactly one per Injure. With 3 HP it becomes 2: the boss plays
                // "hurt", moves back and enters Runback. With 1 HP it becomes 0: the boss plays
                // "die", drops and enters Dying.
                this.PlayHurtEffect(this.TalentActive);
                this.TalentActive = false;
                this.CheckAttackLevel();
                this.HitFlag = true;
                this.HitNormal = true;
                this.mActorInfor.mHp--;

                if (this.mActorInfor.mHp <= 0)
                {
                    this.mAnimation.SetAnimation(this.ACTION_DEAD, false, false);
                }
                else
                {
                    this.mAnimation.SetAnimation(this.ACTION_HURT, false, false);
                }
                this.StopMove();
                if (this.mActorInfor.mHp > 0)
                {
                    this.MoveBack();
                    this.SetState(EnumActorState.Runback, EnumActorSubState.None, false, new object[0]);
                }
                else
                {
                    this.Drop();
                    this.SetState(EnumActorState.Dying, EnumActorSubState.None, false, new object[0]);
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
                if (this.HitImpact)
                {
                    this.mAnimation.SetAnimation("impact", false, false);
                }
                else
                {
                    this.mAnimation.SetAnimation("walk", true, false);
                }
                this.MoveBack();
                break;

            case EnumActorState.Dying:
                break;

            case EnumActorState.Dead:
                // Ends the battle, then clears the state to None so that nothing else reacts to
                // Dead.
                BattleManager.GetSingleton().EndBattle();
                this.SetState(EnumActorState.None, EnumActorSubState.None, false, new object[0]);
                break;
        }

        return true;
    }

    /// <summary>
    /// Waits the given number of seconds, then posts PopHide once.
    /// </summary>
    public IEnumerator SoundMuteCountDown(float time)
    {
        yield return new WaitForSeconds(time);
        MessageDispatcher.PostMessage(RSMessageType.PopHide);
        yield break;
    }


    private void LateUpdate()
    {
        // Nothing runs while the scene is inactive, BossHurtEnd included.
        if (!BattleManager.GetSingleton().isScenseActive())
        {
            return;
        }
        this.BossHurtEnd();
        switch (this.mState.State)
        {

            case EnumActorState.Runback:
                // When the hurt animation ends, the boss loops "walk_back" and leaves every
                // tracked state by going to None.
                if (this.mAnimation.IsAnimationOver())
                {
                    this.mAnimation.SetAnimation("walk_back", true, false);
                    this.SetState(EnumActorState.None, EnumActorSubState.None, false, new object[0]);
                }
                break;
            case EnumActorState.Attack:
                {
                    float timeLinePosition = BeatManager.GetSingleton().GetTimeLinePosition();
                    float goodEndTime = this.GetGoodEndTime2();
                    // The hit window has passed while the boss is still attacking. The boss runs
                    // away, a Miss is counted, the combo is cleared and the hero is injured. An
                    // Injure before this point takes the boss out of Attack, so this branch does
                    // not run.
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

            case EnumActorState.Action:
                // Both checks are needed. The popup waits for the scream animation to end, and
                // clearing IsScream stops it from firing again on later frames.
                if (this.mAnimation.IsAnimationOver() && IsScream)
                {

                    //这里弹出波纹
                    PopCenter.GetSingleton().PopText(PopType.Mute, null, null, -60f, 256, 0);
                    StartCoroutine(SoundMuteCountDown(MuteDuration));
                    IsScream = false;
                }
                break;
            case EnumActorState.Run:
                {
                    float timeLinePosition2 = BeatManager.GetSingleton().GetTimeLinePosition();
                    // Run turns into Attack once the timeline position compares greater than
                    // AttackTime within a 0.0001 tolerance. Because Attack leaves Run, this fires
                    // once per run.
                    if (Utility.CompareFloatGreater(timeLinePosition2, this.AttackTime, 0.0001f))
                    {
                        this.Attack();
                    }
                }
                break;

            case EnumActorState.RunAway:
                if (this.HitImpact && this.mAnimation.IsAnimationOver())
                {
                    this.HitImpact = false;
                }
                break;

            case EnumActorState.Appear:
                if (this.mAnimation.IsAnimationOver())
                {
                    // Once the entrance animation finishes, the boss waits in None for the next
                    // beat-driven state.
                    SetState(EnumActorState.None, EnumActorSubState.None, false);
                }
                break;
        }
    }

    /// <summary>
    /// Only ActorMsg_BossAttack has any effect, and only while in Prepare, where it moves the boss
    /// to Idle. Always returns true.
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
    /// Activates the boss at the right screen edge, then tweens it 18 units left at linear speed
    /// over appearTime. iTween calls MoveOver by name when the tween ends.
    /// </summary>
    public void Appear(float appearTime)
    {
        OneBeatTime = appearTime;
        base.gameObject.SetActive(true);
        this.SetCreatePostion(string.Empty, 0);
        this.DefaultPosition = new Vector3(mCachedTransform.position.x - 18, mCachedTransform.position.y, mCachedTransform.position.z);
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]{
            "position",
            DefaultPosition,
            "time",
            OneBeatTime,
            "EaseType",
            "linear",
            "oncomplete",
            "MoveOver"
        }));
    }

    public void MoveOver()
    {
        DefaultPosition = new Vector3(base.gameObject.transform.position.x, base.gameObject.transform.position.y, base.gameObject.transform.position.z);
    }

    /// <summary>
    /// Tweens back to DefaultPosition over two beat times, with MoveBackComplete as the callback
    /// named by string. The method names must match for iTween to find them.
    /// </summary>
    public void MoveBack()
    {
        Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3((float)Screen.width, 0f, 0f));

        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]{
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
    public void MoveBackComplete()
    {
        if (HitFlag)
        {
            mAnimation.SetAnimation("angry", false, false);
        }
        else {
            mAnimation.SetAnimation("walk", false, false);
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

   

    public override void SetCreatePostion(string parent, int slotIndex = 0)
    {
        //出生点设计

        Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3((float)Screen.width, 0f, 0f));
        Vector3 localPosition = base.transform.localPosition;
        // Puts the boss one width in from the screen's right world edge, plus 10, at the hero's
        // start height, with z at -2. For example, an edge at x 20 and a width of 6 give x 24.
        localPosition.Set(vector.x - this.GetWidth() + 10f, ScenseManager.GetSingleton().mHeroStartPoint.position.y, (float)(-2));
        this.mCachedTransform.position = localPosition;
    }

    public override void ReStart()
    {
        // Clears the hit flags and Step, then respawns at the right edge. DefaultPosition is left
        // as it is until the next Appear recomputes it.
        base.ReStart();
        this.HitImpact = false;
        this.HitNormal = false;
        this.HitFlag = false;
        this.Step = 0;
        this.SetCreatePostion(string.Empty, 0);
    }
}
