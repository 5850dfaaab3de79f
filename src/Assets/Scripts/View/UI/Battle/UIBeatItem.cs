/*
 * Shows one beat icon for a battle monster. SetBeatType picks the sprite from the monster's beat
 * type and remembers the monster, and HOTMove slides the icon along local X toward a target. One
 * tween is reused across HOTMove calls and forgotten once killed, and finishing during the warning
 * state leads to pre-miss.
 */
using UnityEngine;
using DG.Tweening;

public class UIBeatItem : MonoBehaviour {

    BeatType    mBeatType;
    public UISprite mIcon;
    //共用参数
    private Tweener mMoveTweener;
    private Transform    mCachedTransform;
    private BeatState mState = BeatState.Appear;
    private Actor mOwner;
    private float mMissTime;
    void Awake()
    {
        mCachedTransform = transform;
    }
    public void SetBeatType(Monster monster)
    {
        mBeatType = monster.BeatType;

        switch(mBeatType)
        { 
            case BeatType.Attack:
                mIcon.spriteName = "attack";
                break;
            case BeatType.Defence:
                mIcon.spriteName = "defense";
                break;
            // Combo and anti-attack beats keep whatever sprite the icon already has.
            case BeatType.ComboAttack:
                break;
            case BeatType.AntiAttack: break;
        }

        mOwner = monster;
        SetState(BeatState.Appear);
    }

    public BeatType GetBeatType()
    {
        return mBeatType;
    }

    //共用方法
    public void HOTMove(Transform target,float duration)
    {
        if(mMoveTweener == null)
        {
            // The true argument snaps positions to whole values, e.g. target x 200 over 1.5
            // seconds at linear speed.
            mMoveTweener = mCachedTransform.DOLocalMoveX(target.localPosition.x, duration, true).OnComplete(OnMoveComplete);
            mMoveTweener.SetEase(Ease.Linear);
            mMoveTweener.OnKill(OnKillMove);
		}
        else
        {
            // Retargets the running tween instead of stacking a second one on the same transform.
            mMoveTweener.ChangeEndValue(target.localPosition.x, duration,false);
        }        
    }

    void OnKillMove()
    {
        // Cleared so the next HOTMove builds a fresh tween.
        mMoveTweener = null;
    }

    void OnMoveComplete()
    {
        if (mState == BeatState.Warnning)
        {
            SetState(BeatState.PreMiss);
        }
    }

    void LateUpdate()
    {
    }

    void OnDestroy()
    {
    }

    void OnDisable() {
        mOwner = null;
        if (mMoveTweener != null)
        {
            // Completing jumps the icon to its end position and fires OnMoveComplete.
            mMoveTweener.Complete();
            mMoveTweener = null;
        }
    }

    public void SetState(BeatState state)
    {
    }

    public bool CheckState(BeatState _state)
    {
        return mState == _state;
    }
}
