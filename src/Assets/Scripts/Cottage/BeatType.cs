/// <summary>
/// Operation type; values match the monster table's beatType
/// </summary>
public enum BeatType
{
    /// <summary>
    /// None is 0, the value an unset BeatType field holds.
    /// </summary>
    None = 0,
    Attack = 1,
    Defence = 2,
    AntiAttack = 3,
    ComboAttack = 4,
    Any = 5,
}
