/// <summary>
/// Two connection states: Connecting (0) and Finish (1).
/// </summary>
public enum EnumConnectingState
{
    Connecting,
    Finish,
}
