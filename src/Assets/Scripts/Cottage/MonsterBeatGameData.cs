/// <summary>
/// Meaning of the monster table's beatType
/// </summary>
public enum MonsterBeatGameData
{
    /// <summary>
    /// Values start at 1; a beatType of 0 matches neither.
    /// </summary>
    ATTACK_BEAT = 1,
    FLY_BEAT = 2,
}
