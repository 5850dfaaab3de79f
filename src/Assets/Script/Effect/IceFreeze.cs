using UnityEngine;

/// <summary>
/// 冰冻特效: 冻住英雄, 点击屏幕破冰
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
        // 破冰动作结束后隐藏
        if (mState.State == EnumActorState.Action && mAction == ACTION_BROKEN && mAnimation.IsAnimationOver())
        {
            SetState(EnumActorState.None);
            gameObject.SetActive(false);
        }
    }
}
