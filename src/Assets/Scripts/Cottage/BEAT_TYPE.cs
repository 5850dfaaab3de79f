/// <summary>
/// Type of a beat point (Type in the beat files)
/// </summary>
public enum BEAT_TYPE
{
    /// <summary>
    /// Names must match the Type attribute text exactly, because the reader parses them by name.
    /// </summary>
    B = 0,      // boss appears
    BA = 1,     // boss action
    BC = 2,     // boss charges
    BT = 3,     // boss hint sound
    C = 4,      // spawn a monster
    /// <summary>
    /// D beats are marked handled but trigger nothing.
    /// </summary>
    D = 5,
    EX = 6,     // extra event
    M = 7,      // commander
    Q = 8,      // hint sound
    T = 9,      // beat hint
}
