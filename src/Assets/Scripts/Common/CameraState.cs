/// <summary>
/// Camera states numbered 0 to 3: idle, moving, paused and resumed.
/// </summary>
public enum CameraState
{
    CameraState_Idle = 0,
    CameraState_Move = 1,
    CameraState_Pause = 2,
    CameraState_Resume = 3,
}
