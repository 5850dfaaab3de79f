/// <summary>
/// Beat stages Appear, Warnning and PreMiss, valued zero to two.
/// </summary>
public enum BeatState
{
    Appear = 0,
    Warnning = 1,
    PreMiss = 2,
}
