/// <summary>
/// Cottage kinds: Infinite is 0 and Festival is 1.
/// </summary>
public enum COTTAGE_TYPE
{
    Infinite = 0,
    Festival = 1,
}
