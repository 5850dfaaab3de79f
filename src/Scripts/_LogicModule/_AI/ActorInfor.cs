/*
 * Plain data holder for an actor's hp, attack and defence values, with no behaviour.
 */
using UnityEngine;

public class ActorInfor
{
    public int mHp;
    public int OriginalHp;
    public float mAttack;
    public float mDefence;

}
