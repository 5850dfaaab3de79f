/*
 * Wraps a one-shot effect that plays hurt_effect when shown. It hides itself either when
 * UpdateEffect sees the clip end or when ReduceEffectTime runs its timer to zero, and callers
 * drive both checks.
 */
using UnityEngine;

public class Effect : MonoBehaviour {

	public string mName = null;
	/// <summary>
	/// 特效維持時間
	/// </summary>
	public float mTime;
	public float mTimeCounter;
	Transform mCacheTransform = null;
	public AnimationController mAnimation = null;
	
	void Awake ()
	{
		mCacheTransform = this.transform;
		mAnimation.ContinuousAction = false;
	}

	// Use this for initialization
	void Start () {
		
	}

	public void SetEffectTime(float time)
	{
		if (time < 0.0f)
		{
			// A negative time selects the configured mTime, so -1 gives mTime and 0.3 gives 0.3.
			mTimeCounter = mTime;
		}
		else
		{
			mTimeCounter = time;
		}
	}
	
	public bool ReduceEffectTime(float timeDelta)
	{
		mTimeCounter -= timeDelta;
		// Hides the effect and returns true once the counter reaches zero or less; the counter is
		// not reset.
		if (mTimeCounter <= 0.0f)
		{
			gameObject.SetActive(false);
			return true;
		}
		return false;
	}

	public void PlayEffect()
	{
		gameObject.SetActive(true);
		mAnimation.SetAnimation("hurt_effect", false, false);
	}
	
	public void UpdateEffect()
	{
		if(isActiveAndEnabled)
		{
			if(mAnimation.IsAnimationOver())
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	public void SetEffectPosition(Transform tran)
	{
		// Parents the effect to tran, resets local position and scale, and then snaps the world
		// position to tran's.
		mCacheTransform.parent = tran;
		mCacheTransform.localPosition = Vector3.zero;
		mCacheTransform.localScale = Vector3.one;
		mCacheTransform.position = tran.position;
	}
}
