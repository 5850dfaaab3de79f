/// <summary>
/// Enum of three capture cases, numbered 0 to 2 in declaration order.
/// </summary>
public enum CAPTURE_TYPE
{
    Pause,
    Settlement,
    InGame,
}
