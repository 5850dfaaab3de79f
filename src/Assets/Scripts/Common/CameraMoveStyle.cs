/// <summary>
/// Camera movement styles, numbered from None (0) to OneFrameByOne (5).
/// </summary>
public enum CameraMoveStyle
{
    None = 0,
    Horiznal = 1,
    Vertical = 2,
    Pingpong = 3,
    StepByStep = 4,
    OneFrameByOne = 5,
}
