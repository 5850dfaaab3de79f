/*
 * Plays named UI animations inside an overlay prefab parented to the anchor under a UI camera.
 * Each name maps to a GameObject in mAnims, a count of running non-looping tweens and animations
 * in mAnimPlayerCounter, and an optional callback. The PlayAnimtion overloads show the object,
 * start its tweens and animations, and register ReduceAnimCounter as their NGUI finish handler.
 * When the count reaches zero, StopAnimation (one frame later) or StopAnimationNow runs the
 * callback, hides and destroys the object, and releases the overlay lock. While a name is in the
 * counter it counts as playing, and a second play request for it is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimManager : MonoBehaviour {
	public delegate void ANIM_CALLBACK();
	
	private static AnimManager m_instance;
	
	/// <summary>
	/// The presence of a key means the animation is playing; its value is how many non-looping
	/// parts have still to finish.
	/// </summary>
	private Dictionary<string,int> mAnimPlayerCounter;
	private Dictionary<string,GameObject> mAnims;
	private Dictionary<string,ANIM_CALLBACK> mAnimCallBack;
	
	public UIAnimAssist ui_anim;
	
	public Transform ui_animAnchorTrans;
	
	private string mCurrentAnim;
	
	/// <summary>
	/// Set by ResetScences; the next CheckAnimExist rebuilds the overlay and clears it.
	/// </summary>
	private bool mResetScence;

    /// <summary>
    /// One-shot flag consumed by the next counter that reaches zero, whichever animation it belongs
    /// to.
    /// </summary>
    private bool skipStopWait;

    void Start()
    {
        m_instance = this;
        // mAnims must exist before GenerateAnimInstance, because Init writes the overlay's
        // children into it.
        mAnims = new Dictionary<string, GameObject>();

        GenerateAnimInstance();

        Init();
        mAnimPlayerCounter = new Dictionary<string, int>();
        mAnimCallBack = new Dictionary<string, ANIM_CALLBACK>();
        mResetScence = false;
        skipStopWait = false;
        
    }

	/// <summary>
	/// Only the dictionaries are cleared. The flag makes the overlay rebuild lazily and makes any
	/// pending StopAnimation coroutine exit without touching the cleared maps.
	/// </summary>
	public void ResetScences()
	{
        mAnims.Clear();
		mAnimPlayerCounter.Clear();
		mAnimCallBack.Clear();

		mResetScence = true;
	}

    public void GenerateAnimInstance()
    {
        // The overlay prefab is parented under the camera that renders this object's layer, and
        // its local transform is reset.
        GameObject br = (GameObject)Instantiate(Resources.Load("UIPrefabs/UIAnimLock"));
        br.transform.parent = NGUITools.FindCameraForLayer(gameObject.layer).transform;
        br.transform.localPosition = Vector3.zero;
        br.transform.localScale = Vector3.one;

        ui_anim = br.GetComponent<UIAnimAssist>();

        Init();
    }

    private void Init()
    {
        ui_animAnchorTrans = ui_anim.GetComponentInChildren<UIAnchor>().transform;

        // Every anchor child is hidden and registered under its name; for duplicate names the
        // indexer keeps the last child.
        for (int i = 0; i < ui_animAnchorTrans.childCount; i++)
        {
            ui_animAnchorTrans.GetChild(i).gameObject.SetActive(false);
            mAnims[ui_animAnchorTrans.GetChild(i).name] = ui_animAnchorTrans.GetChild(i).gameObject;
        }
    }

    void CheckAnimExist(string animName)
    {
        if (mResetScence)
        {
            GenerateAnimInstance();
            mResetScence = false;
        }

        // A name such as "Win/Star" loads UIPrefab/Anim/Win and stores its child named Star. If no
        // child matches, the whole prefab instance is stored.
        if (!mAnims.ContainsKey(animName))
        {
            GameObject anime;
            if (animName.Contains("/"))
            {
                anime = Instantiate(Resources.Load("UIPrefab/Anim/" + animName.Substring(0, animName.IndexOf("/")))) as GameObject;
            }
            else
            {
                anime = Instantiate(Resources.Load("UIPrefab/Anim/" + animName)) as GameObject;
            }
            // The prefab's own z is kept so its depth survives while x and y are centred on the
            // anchor.
            float z = anime.transform.localPosition.z;
            anime.transform.parent = ui_animAnchorTrans;
            anime.transform.localPosition = new Vector3(0.0f, 0.0f, z);
            anime.transform.localScale = Vector3.one;

            if(animName.Contains("/"))
            {
                for(int i = 0; i < anime.transform.childCount; i++)
                {
                    if(anime.transform.GetChild(i).name == animName.Substring(animName.IndexOf('/') + 1 ))
                    {
                        anime = anime.transform.GetChild(i).gameObject;
                        break;
                    }
                }
            }

            mAnims.Add(animName, anime);
        }

    }
	
	public void PlayAnimtion(string animName, ANIM_CALLBACK _animCallBack)
	{
        CheckAnimExist(animName);

        // Already playing: the call is ignored and its callback is dropped.
        if (mAnimPlayerCounter.ContainsKey(animName))
        {
            return;
        }

        ui_anim.LockAnimation(true);
        mAnimPlayerCounter.Add(animName, 0);

        GameObject anime = mAnims[animName];

        anime.SetActive(true);

        UITweener[] uitweeners = anime.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < uitweeners.Length; i++)
        {
            uitweeners[i].Play(true);
            uitweeners[i].eventReceiver = gameObject;
            uitweeners[i].callWhenFinished = "ReduceAnimCounter";
            uitweeners[i].eventParam = animName;
            // Looping tweens never fire a finish event, so they are not counted. If nothing is
            // counted, the entry stays at 0, IsAnimOver returns true, but no finish event will
            // arrive to remove it.
            if (uitweeners[i].style != UITweener.Style.Loop)
            {
                mAnimPlayerCounter[animName]++;
            }
        }

        Animation[] animations = anime.GetComponentsInChildren<Animation>();
        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i].wrapMode != WrapMode.Loop)
            {
                ActiveAnimation aa = ActiveAnimation.Play(animations[i], AnimationOrTween.Direction.Forward);
                aa.callWhenFinished = "ReduceAnimCounter";
                aa.eventReceiver = gameObject;
                aa.eventParam = animName;


                mAnimPlayerCounter[animName]++;
            }
        }

        // This overload stores the callback even when it is null.
        if (mAnimCallBack.ContainsKey(animName))
        {
            mAnimCallBack[animName] = _animCallBack;
        }
        else
        {
            mAnimCallBack.Add(animName, _animCallBack);
        }

        mCurrentAnim = animName;
	}

	public void PlayAnimtion(string animName,string clipName,ANIM_CALLBACK _animCallBack)
	{
        CheckAnimExist(animName);

        if (mAnimPlayerCounter.ContainsKey(animName))
        {
            return;
        }

        ui_anim.LockAnimation(true);
        mAnimPlayerCounter.Add(animName, 0);

        GameObject anime = mAnims[animName];
        
        anime.SetActive(true);

        UITweener[] uitweeners = anime.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < uitweeners.Length; i++)
        {
            uitweeners[i].Play(true);
            uitweeners[i].eventReceiver = gameObject;
            uitweeners[i].callWhenFinished = "ReduceAnimCounter";
            uitweeners[i].eventParam = animName;
            if (uitweeners[i].style != UITweener.Style.Loop)
            {
                mAnimPlayerCounter[animName]++;
            }
        }

        // Only the first Animation under the object is used, and the named clip decides the path.
        // A looping clip just plays and is not counted; any other clip is toggled and counted.
        Animation animation = anime.GetComponentInChildren<Animation>();
        if (animation.GetClip(clipName).wrapMode == WrapMode.Loop)
        {
            animation.Play();
        }
        else
        {
            ActiveAnimation aa = ActiveAnimation.Play(animation, clipName, AnimationOrTween.Direction.Toggle);
            aa.callWhenFinished = "ReduceAnimCounter";
            aa.eventReceiver = gameObject;
            aa.eventParam = animName;


            mAnimPlayerCounter[animName]++;
        }

        // A null callback leaves any earlier stored callback for this name in place.
        if (_animCallBack != null)
        {
            if (mAnimCallBack.ContainsKey(animName))
            {
                mAnimCallBack[animName] = _animCallBack;
            }
            else
            {
                mAnimCallBack.Add(animName, _animCallBack);
            }
        }
        mCurrentAnim = animName;
	}
	
	/// <summary>
	/// Acts on the most recently played name. It runs and removes that callback and hides the
	/// object, but leaves its counter entry.
	/// </summary>
	public void AnimManagerCallBack()
	{
		if(mAnimCallBack[mCurrentAnim] != null)
		{
			mAnimCallBack[mCurrentAnim]();
			mAnimCallBack.Remove(mCurrentAnim);
		}
		
		mAnims[mCurrentAnim].gameObject.SetActive(false);
	}

    /// <summary>
    /// NGUI calls this by name with the finished tweener; eventParam carries the animation name set
    /// at play time.
    /// </summary>
    void ReduceAnimCounter(UITweener o)
    {
        mAnimPlayerCounter[o.eventParam]--;
        if (mAnimPlayerCounter[o.eventParam] <= 0)
        {
            if (skipStopWait)
            {
                skipStopWait = false;
                StopAnimationNow(o.eventParam);
            }
            else
            {
                StartCoroutine(StopAnimation(o.eventParam));
            }
        }
    }

    void ReduceAnimCounter(ActiveAnimation o)
    {
        mAnimPlayerCounter[o.eventParam]--;
        if (mAnimPlayerCounter[o.eventParam] <= 0)
        {
            if (skipStopWait)
            {
                skipStopWait = false;
                StopAnimationNow(o.eventParam);
            }
            else
            {
                StartCoroutine(StopAnimation(o.eventParam));
            }
        }
    }

    /// <summary>
    /// skipWait is set after play starts, so it applies to the next counter that reaches zero.
    /// </summary>
    public void PlayAnimtion(string animName, ANIM_CALLBACK _animCallBack, bool skipWait)
    {
        PlayAnimtion(animName, _animCallBack);
        skipStopWait = skipWait;
    }

    public void PlayAnimtion(string animName, string clipname, ANIM_CALLBACK _animCallBack, bool skipWait)
    {
        PlayAnimtion(animName, clipname, _animCallBack);
        skipStopWait = skipWait;
    }

    public bool IsAnimOver(string animName)
    {
        return !mAnimPlayerCounter.ContainsKey(animName) || mAnimPlayerCounter[animName] == 0; 
    }

	/// <summary>
	/// The callback runs at once; teardown waits one frame. The mResetScence check stops the
	/// coroutine if the maps were cleared during that frame.
	/// </summary>
	public IEnumerator StopAnimation(string name)
	{
        if (mAnimPlayerCounter.ContainsKey(name))
        {
            if (mAnimCallBack.ContainsKey(name))
            {
                if (mAnimCallBack[name] != null)
                {
                    mAnimCallBack[name]();
                }

                mAnimCallBack.Remove(name);
            }

            yield return 1;

            if (mResetScence)
            {
                yield break;
            }

            mAnimPlayerCounter.Remove(name);
            mAnims[name].SetActive(false);
            Destroy(AnimRoot(name));
            mAnims.Remove(name);
            ui_anim.LockAnimation(false);
        }

	}

    /// <summary>
    /// Teardown happens before the callback, and the callback entry is not removed from
    /// mAnimCallBack.
    /// </summary>
    public void StopAnimationNow(string name)
    {
        if (mAnimPlayerCounter.ContainsKey(name))
        {
            mAnimPlayerCounter.Remove(name);
            mAnims[name].SetActive(false);
            Destroy(AnimRoot(name));
            mAnims.Remove(name);
            ui_anim.LockAnimation(false);

            if (mAnimCallBack.ContainsKey(name) && mAnimCallBack[name] != null)
            {
                mAnimCallBack[name]();
            }
        }
    }	
	
	/// <summary>
	/// Stops the animation whatever its remaining count, running and removing the callback before
	/// teardown.
	/// </summary>
	public void StopFrameAnim(string animName)
	{	
        if (!mAnimPlayerCounter.ContainsKey(animName))
        {
            return;
        }

        if (mAnimCallBack.ContainsKey(animName))
        {
            if (mAnimCallBack[animName] != null)
            {
                mAnimCallBack[animName]();
            }
            mAnimCallBack.Remove(animName);
        }

        mAnimPlayerCounter.Remove(animName);
        mAnims[animName].SetActive(false);
        Destroy(AnimRoot(animName));
        mAnims.Remove(animName);
        ui_anim.LockAnimation(false);
	}

    /// <summary>
    /// For a "Prefab/Child" name the stored object is the child, so its prefab instance parent is
    /// returned for destruction, unless that parent is the anchor itself, which means the whole
    /// prefab was stored.
    /// </summary>
    private GameObject AnimRoot(string name)
    {
        Transform t = mAnims[name].transform;
        if (name.Contains("/") && t.parent != null && t.parent != ui_animAnchorTrans)
        {
            return t.parent.gameObject;
        }
        return mAnims[name];
    }

    public static AnimManager GetSingleton()
    {
        return m_instance;
    }
}
