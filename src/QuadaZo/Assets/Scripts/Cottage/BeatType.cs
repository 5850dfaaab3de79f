/// <summary>
/// 操作类型, 数值与怪物表 beatType 一致
/// </summary>
public enum BeatType
{
    None = 0,
    Attack = 1,
    Defence = 2,
    AntiAttack = 3,
    ComboAttack = 4,
    Any = 5,
}
