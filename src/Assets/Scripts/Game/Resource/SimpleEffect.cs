/*
 * A lightweight actor that plays a visual effect animation chosen by SetState and hides its own
 * GameObject when certain one-shot animations end. Awake scales the animation speed by the level
 * tempo and turns off run-away continuation. SetState saves the previous state, stores the new one
 * and starts the matching animation. LateUpdate polls the stored state every frame: Action always
 * hides the object when its animation ends, and DefaultAction hides it only when
 * AnimationOverHideSelf was set by the last DefaultAction call.
 */
using System;
using System.Collections;
using UnityEngine;

public class SimpleEffect : Actor
{
  public Transform transHurt;

	public Vector3  Offset;

    public bool AnimationOverHideSelf;

    public override void Awake()
    {
        base.Awake();

        // The animation speed is the level BPM divided by the base BPM, so a level at twice the
        // base tempo plays effects at double speed.
        if(mAnimation != null)
          mAnimation.SetTimeScale(BattleManager.GetSingleton().LevelBPM / GameDefine.BASE_BPM);
      
        IsRunWayContinue = false;
    }
    
    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None,
        bool forceSet = false, params object[] param)
    {
        // Injure is refused while NoDamageStatus holds, and both the current and previous state
        // stay as they were. Every other state is accepted, and forceSet is not read.
        if (_state == EnumActorState.Injure && NoDamageStatus)
        {
            return false;
        }
        mStatePrev.State = mState.State;
        mStatePrev.SubState = mState.SubState;
        mState.State = _state;
        mState.SubState = _subState;
        
        switch (_state)
        {
            case EnumActorState.Prepare:
                break;
            case EnumActorState.DefaultAction:
               // DefaultAction needs param[0] as the animation name and param[1] as the loop flag,
               // so fewer than two parameters makes the cast throw. AnimationOverHideSelf resets
               // to false unless a third parameter sets it, so an earlier call's choice does not
               // carry over.
               var cmd= (string)param[0];
               var isLoop = (bool)param[1];
			    AnimationOverHideSelf = false;
			   if (param.Length == 3)
				AnimationOverHideSelf = (bool)param[2];
                mAnimation.SetAnimation(cmd, isLoop);
                break;
            case EnumActorState.Action:
                // Plays the first default layer animation once, and LateUpdate deactivates the
                // object when it finishes.
                mAnimation.SetAnimation(mAnimation.DefaultLayerAnim[0],false);
                break;
            case EnumActorState.Idle:

                    mAnimation.SetAnimation(mAnimation.DefaultLayerAnim[0], true);
               
                break;
            case EnumActorState.Appear:
                break;
            case EnumActorState.Attack:
                mAnimation.SetAnimation(mAnimation.DefaultAttackAnim, false);
                break;
            case EnumActorState.Defence:
                break;
            case EnumActorState.Runback:
                break;
			case EnumActorState.Injure:
				mAnimation.SetAnimation("hurt", false);
				break;
            case EnumActorState.Dead:
                break;
        }
        return true;
    }

    public void UpdateTimeLine()
    {
       SetTimeScale(BattleManager.GetSingleton().GetTimeScaleRatio());
    }
    
    
    private void LateUpdate()
    {
       switch (mState.State)
       {
           case EnumActorState.Idle:

               break;

           case EnumActorState.Appear:
               // Appear moves straight on to Run. SetState has no Run case, so only the stored
               // state changes.
               SetState(EnumActorState.Run);
               break;

           case EnumActorState.Run:
               break;
           case EnumActorState.Action:
               if (mAnimation.IsAnimationOver())
               {
                  
                   gameObject.SetActive(false);
               }
               break;
           case EnumActorState.Injure:
			   
				
               break;
           case EnumActorState.DefaultAction:
               if (AnimationOverHideSelf && mAnimation.IsAnimationOver())
                   gameObject.SetActive(false);
               
               break;
			   
			 case EnumActorState.Attack:
               	 break; 
       }
    }

    #region override

    public override ActorType mActorType { get { return ActorType.Soldier; } }

    public override bool CustomUpdate(ActorMsg message, params object[] param)
    {
        switch (message)
        {
            // StartMove only switches the stored state to Run, and every message returns true.
            case ActorMsg.ActorMsg_StartMove:
                SetState(EnumActorState.Run);
                break;
                
        }
        return true;
    }
    #endregion
 
	/// <summary>
	/// Only waits half a second and changes no state afterwards.
	/// </summary>
	public  IEnumerator  WaitAppear()
	{
		  yield return new WaitForSeconds(0.5f);
	}


    public override void Attack()
    {
     
    }
}
