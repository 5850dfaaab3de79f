/*
 * Drives one gold pickup. Awake and Reset start a drop through the ItemMover, and the coin falls
 * until mover.UpdateMove returns false. It then switches to Disappear, where it tweens toward the
 * hero's pickup point and, once inside the hero collider's box, pays out val and deactivates.
 * Update does nothing while no hero exists.
 */
using UnityEngine;
using DG.Tweening;
using Welretix.FSM;

public class Gold : MonoBehaviour
{

    public AnimationController mAnimation;

    public int val = 0;
    /// <summary>
    /// When false, reaching the hero pays nothing but still plays the sound; it is set back to true
    /// after each pickup.
    /// </summary>
    public bool goldFlag= true;



    public ItemMover mover;

    public DropMoveStatus mDropMoveStatus;

    public Transform mCachedTransform;

    /// <summary>
    /// Non-null while a fly tween exists, so FlyToHero starts at most one at a time; OnKill clears
    /// it.
    /// </summary>
    public Tweener mMoveTweener;

    private BoxCollider mCollider;

    /// <summary>
    /// Fly duration in seconds: horizontal distance to the pickup point divided by 20, so 10 units
    /// gives 0.5 s.
    /// </summary>
    private float myFlytime = 0;

    private Vector3 mOffset = new Vector3(0, 0, 0);

    void Awake()
    {
        mCachedTransform = transform;
        mDropMoveStatus = DropMoveStatus.DropMoveStatus_Create;
        mCollider = GetComponent<BoxCollider>();

        SetDropStart(0);
    }


    public void Reset()
    {
        mDropMoveStatus = DropMoveStatus.DropMoveStatus_Create;
        SetDropStart(0);
        myFlytime =0;
    }

    public void SetDropStart(int groupIndex)
    {
        mover.DropStart(groupIndex, ScenseManager.GetSingleton().mHeroStartPoint.position.y);
        mDropMoveStatus = DropMoveStatus.DropMoveStatus_Drop;
    }

    public void StratDropDisappear(bool stop)
    {
        // true also stops every coroutine on this component before switching to Disappear.
        if (stop)
        {
            StopAllCoroutines();
        }

        mDropMoveStatus = DropMoveStatus.DropMoveStatus_Disappear;
    }


    public void FlyToHero()
    {
        Hero hero = OperateManager.GetSingleton().GetHero();
        
        if (hero == null)
        {
            return;
        }

        if (mMoveTweener == null )
        {
            // The duration is fixed when the tween starts; a hero that moves later does not
            // retarget the tween.
            myFlytime = Mathf.Abs( hero.trans_GetDrop.position.x  - mCachedTransform.position.x )/20;
            
            mMoveTweener = mCachedTransform.DOMove(hero.trans_GetDrop.position+mOffset, myFlytime).SetEase(Ease.OutBounce);


          mMoveTweener.OnKill(() => { mMoveTweener = null; }); 
        }
    }


    private bool Move()
    {
        if (OperateManager.GetSingleton().GetHero() == null)
        {
            return false;
        }

        return mover.UpdateMove();
    }

    void Update()
    {
        if (OperateManager.GetSingleton().GetHero() == null)
        {
            return;
        }
        switch (mDropMoveStatus)
        {
            case DropMoveStatus.DropMoveStatus_Drop:
                if (!Move())
                {
                    StratDropDisappear(false);
                }
                break;
            case DropMoveStatus.DropMoveStatus_Disappear:
                // Counts down at 20 times real time and clamps at zero; FlyToHero only reads the
                // value when it starts a tween.
                myFlytime -= Time.deltaTime * 20;
			
                if (myFlytime < 0)
                {
                    myFlytime = 0;
                }
                FlyToHero();
                // The pickup happens by overlap rather than by tween completion, so the coin can
                // be collected mid-flight.
                if (ObjInRect(OperateManager.GetSingleton().GetHero()))
                {
                    OnReachTarget();
                }
                break;
        }
    }
    
    private void OnReachTarget()
    {
	    if (goldFlag)
	    {
		    // val is sent to the hero as the amount of the gold-get message.
		    OperateManager.GetSingleton().GetHero().SendMessage(ActorMsg.ActorMsg_GoldGet, val);
	    }
		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/GoldGet", true, false, false, 120.0f);
        gameObject.SetActive(false);
        goldFlag = true;
    }


    private bool ObjInRect(Actor act)
    {
        // Checks this position against the actor's collider box in x and y: actor position plus
        // collider center, plus or minus half the size. z is ignored, and scale and rotation are
        // not applied.
        if (mCachedTransform.position.x >= act.mCachedTransform.position.x + act.mCollider.center.x - act.mCollider.size.x * 0.5f &&
            mCachedTransform.position.x <= act.mCachedTransform.position.x + act.mCollider.center.x + act.mCollider.size.x * 0.5f &&
            mCachedTransform.position.y >= act.mCachedTransform.position.y + act.mCollider.center.y - act.mCollider.size.y * 0.5f &&
            mCachedTransform.position.y <= act.mCachedTransform.position.y + act.mCollider.center.y + act.mCollider.size.y * 0.5f)
        {
            return true;
        }
       
        return false;
    }
}
