/// <summary>
/// Battle modes numbered from 0: common, unlimited and activity.
/// </summary>
public enum BattleMode
{
    Common = 0,
    UnLimited = 1,
    Activity = 2,
}
