/*
 * Reminder is an actor whose state changes decide which animation plays. EnterState decides
 * whether a change is allowed. SetState records the previous state, switches state and starts the
 * animation for action states. Update sends finished attack and defence animations back to None.
 */
using UnityEngine;
using System.Collections;

public class Reminder : Actor {

    void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Refuses an action while the current action has a sub-state, or while the actor is in Injure.
    /// Switching from one action to a different action first clears the continuous animation, so
    /// the old loop does not carry over.
    /// </summary>
    public override bool EnterState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None)
    {
        if (mState.IsActionState() && ActorState.IsStateAction(_state))
        {
            if (mState.SubState != EnumActorSubState.None)
            {
                return false;
            }
            if (mState.State != _state)
            {
                mAnimation.CleanContinousAnim();
            }
        }

        if (mState.State == EnumActorState.Injure && ActorState.IsStateAction(_state))
        {
            return false;
        }
        return true;
    }

    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param)
    {
        // forceSet skips the EnterState check. The check always runs with no sub-state, whatever
        // _subState holds.
        if (!EnterState(_state, EnumActorSubState.None) && !forceSet)
        {
            return false;
        }
        mStatePrev.State = mState.State;
        mStatePrev.SubState = mState.SubState;
        mState.State = _state;
        mState.SubState = _subState;
        // The first extra parameter is the animation name, cast to string. It is null when no
        // parameters are passed.
        string animation = (param != null && param.Length > 0) ? (string)param[0] : null;
        switch (_state)
        {
            case EnumActorState.Attack:
            case EnumActorState.Defence:
            case EnumActorState.AttackPerfect:
            case EnumActorState.DefencePerfect:
            case EnumActorState.DefaultAction:
                ShowAnimation();
                mAnimation.SetAnimation(animation,true,true);
                break;
        }
        return true;
    }
    
    public IEnumerator CloseAnimationByDelay(float dt)
    {
        yield return new WaitForSeconds(dt);
    }

    void Update()
    {
        // DefaultAction is not listed here, so it stays set after its animation ends until
        // something else changes the state.
        switch (mState.State)
        {
            case EnumActorState.Attack:
            case EnumActorState.Defence:
            case EnumActorState.AttackPerfect:
            case EnumActorState.DefencePerfect:
                if (mAnimation.IsAnimationOver())
                {
                    SetState(EnumActorState.None);
                }
                break;
        }

    }
}
