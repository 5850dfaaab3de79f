using UnityEngine;

/// <summary>
/// Ice freeze effect: freezes the hero until the screen is tapped enough
/// </summary>
public class IceFreeze : Actor
{
    public const string ACTION_BROKEN = "freeze_broken";

    private string mAction;

    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param)
    {
        mStatePrev.State = mState.State;
        mState.State = _state;
        mState.SubState = _subState;
        if (_state == EnumActorState.Action)
        {
            mAction = (string)param[0];
            mAnimation.SetAnimation(mAction, false);
        }
        return true;
    }

    void Update()
    {
        // hide once the broken-ice action is over
        if (mState.State == EnumActorState.Action && mAction == ACTION_BROKEN && mAnimation.IsAnimationOver())
        {
            SetState(EnumActorState.None);
            gameObject.SetActive(false);
        }
    }
}
