/// <summary>
/// 怪物表 beatType 的含义
/// </summary>
public enum MonsterBeatGameData
{
    ATTACK_BEAT = 1,
    FLY_BEAT = 2,
}
