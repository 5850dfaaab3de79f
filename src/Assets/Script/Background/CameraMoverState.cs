/// <summary>
/// Camera mover states, Idle to ReachMove, valued 0 to 3.
/// </summary>
public enum CameraMoverState
{
    Idle = 0,
    PreMove = 1,
    Move = 2,
    ReachMove = 3,
}
