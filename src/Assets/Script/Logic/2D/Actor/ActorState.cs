/// 描述角色当前逻辑状态
public class ActorState {

    public ActorState() {}

    // 判断是都为有效输入行为 正在移动、出拳、防御...
    public bool IsActionState() {

        // Only these four states count as action states; every other state value returns false.
        return (mStateVal == EnumActorState.AntiAttack) || 
               (mStateVal == EnumActorState.Attack) || 
               (mStateVal == EnumActorState.Defence) || 
               (mStateVal == EnumActorState.DefenceSuccess);
    }

    /// <summary>
    /// Does the same check for any given state without an instance, so the two lists must be kept
    /// identical or they will disagree.
    /// </summary>
    public static bool IsStateAction(EnumActorState _state) {

        return (_state == EnumActorState.AntiAttack) || 
            (_state == EnumActorState.Attack) || 
            (_state == EnumActorState.Defence) || 
            (_state == EnumActorState.DefenceSuccess);
    }

    public EnumActorState State {
        get {
            return mStateVal;
        }
        set {
            mStateVal = value;
        }
    }

    public EnumActorSubState SubState {
        get {
            return mSubStateVal;
        }
        set {
            mSubStateVal = value;
        }
    }

    /// <summary>
    /// Until the setters run, both fields hold their enum's default value; the setters store any
    /// value unchecked.
    /// </summary>
    private EnumActorState mStateVal;
    private EnumActorSubState mSubStateVal;
}
