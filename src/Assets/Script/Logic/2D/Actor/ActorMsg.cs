/// <summary>
/// Messages sent to actors such as Hero.CustomUpdate: hit ratings, combos, points, gold, attacks,
/// defences and the start of movement, valued 0 to 14.
/// </summary>
public enum ActorMsg
{
    ActorMsg_BossAttack = 0,
    ActorMsg_PerfectGet = 1,
    ActorMsg_GoodGet = 2,
    ActorMsg_MissGet = 3,
    ActorMsg_Combo = 4,
    ActorMsg_ComboClear = 5,
    ActorMsg_PointGet = 6,
    ActorMsg_GoldGet = 7,
    ActorMsg_OperateSuccess = 8,
    ActorMsg_AtkAppear = 9,
    ActorMsg_DefenceAppear = 10,
    ActorMsg_HeroAttack = 11,
    ActorMsg_HeroDefence = 12,
    ActorMsg_AttackSuccess = 13,
    ActorMsg_StartMove = 14,
}
