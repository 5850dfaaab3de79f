/// <summary>
/// 被击中后的反击类型, 数值与怪物表 AttackBack 一致
/// </summary>
public enum ATTACK_BACK_TYPE
{
    NONE = 0,
    MASK_SCREEN = 1,
    ACTOR_HURT = 2,
}
