/*
 * A tower-defence actor whose hp comes from its template and whose camera offset is parsed from an
 * "x,y" string. SetState records the previous state and plays a one-shot animation for each TD
 * state. On Injure, it takes the battle's hurt amount off the hp, refreshes the battle hp display,
 * and then either calls OnRevive at zero hp or turns on a no-damage period.
 */
using UnityEngine;

/// <summary>
/// An actor of a tower defence level: the gramophone (to guard) and the story actors
/// </summary>
public class TDActor : Actor
{
    public Vector3 Offset;                  // fixed camera position

    public void Init(UNetPkg.TowerDefenceTemplate template)
    {
        mActorInfor.OriginalHp = template.hp;
        mActorInfor.mHp = template.hp;
        ParseEventAfx(template.EventAfx);
        // The offset needs at least two comma-separated numbers. The invariant culture keeps "1.5"
        // meaning 1.5 whatever the device locale. z is always 0.
        string[] vals = template.offset.Split(',');
        Offset = new Vector3(float.Parse(vals[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(vals[1], System.Globalization.CultureInfo.InvariantCulture), 0);
    }

    public void UpdateTimeLine()
    {
        SetTimeScale(BattleManager.GetSingleton().GetTimeScaleRatio());
    }

    public override bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param)
    {
        // An Injure while in no-damage status, or with hp already at 0 or below, is refused before
        // any state field changes, so mState keeps its value.
        if (_state == EnumActorState.Injure && (NoDamageStatus || mActorInfor.mHp <= 0))
        {
            return false;
        }
        // The previous state is saved before it is overwritten, so mStatePrev holds the state just
        // left.
        mStatePrev.State = mState.State;
        mStatePrev.SubState = mState.SubState;
        mState.State = _state;
        mState.SubState = _subState;

        switch (_state)
        {
            case EnumActorState.Idle:
                mAnimation.SetDefaultAnimation(mAnimation.DefaultIdle);
                break;
            case EnumActorState.TD_TYPE_FLY:
                mAnimation.SetAnimation("fly", false);
                break;
            case EnumActorState.TD_TYPE_LAND:
                mAnimation.SetAnimation("land", false);
                break;
            case EnumActorState.TD_TYPE_ANGRY:
                mAnimation.SetAnimation("angry", false);
                break;
            case EnumActorState.TD_TYPE_HAPPY:
                mAnimation.SetAnimation("happy", false);
                break;
            case EnumActorState.TD_TYPE_SAD:
                mAnimation.SetAnimation("sad", false);
                break;
            case EnumActorState.Injure:
                mActorInfor.mHp -= BattleManager.GetSingleton().HurtHpNeed();
                UIBattleMain.GetSingleton().RefreshHp(mActorInfor.mHp);
                mAnimation.SetAnimation("hurt", false);
                // Example: hp 3 with HurtHpNeed 3 drops to 0, and OnRevive is called. Hp 5 drops
                // to 2, and the no-damage period starts instead.
                if (mActorInfor.mHp <= 0)
                {
                    BattleManager.GetSingleton().OnRevive();
                }
                else
                {
                    SetNoDamageStatus(true, true, 15);
                }
                break;
        }
        return true;
    }
}
