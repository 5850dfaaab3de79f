/// <summary>
/// What a monster does back when hit; values match the monster table's AttackBack
/// </summary>
public enum ATTACK_BACK_TYPE
{
    NONE = 0,
    MASK_SCREEN = 1,
    ACTOR_HURT = 2,
}
