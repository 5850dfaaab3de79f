/// <summary>
/// Battle state; the values match the level table's CottageTemplate.StageType
/// </summary>
public enum BattleState
{
    Normal = 0,
    TD = 1,
    Infinite = 2,
    Boss = 3,
    Jump = 4,
    Blind = 5,
    Festival = 6,
    BossAppear = 7,
    Guide = 8,
    Ready = 9,
    End = 10,
    Pause = 11,
}
