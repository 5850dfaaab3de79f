/*
 * Base lifecycle for NGUI panels, driven by a state field that moves from Wait to PlayingOpenAnim,
 * Opened, PlayingCloseAnim and Closed. Open activates the GameObject and starts the open tweeners,
 * a legacy Animation or nothing. Update then polls each frame until no tweener is running and
 * plays the queued sounds as their delays expire. Close first closes the child panels, then runs
 * the close tweeners, and the object is deactivated when they finish. Child panels sit on a stack,
 * and each one's NGUI depth is offset above this panel by its stack position.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public abstract class UIPanelBase : MonoBehaviour
{
    public UIType mUIType;
    public UIShowMode mShowMode;
    public bool mKeepTop;
    public bool mUpdateLayer;
    public bool mRemoveWhenClose = false;
    public bool DisableMoveable = false;
    public bool DisableFlag = false;
    public bool UseReverseOpenAnimAsCloseAnims = false;
    // Anims & Sounds Test
    public List<UITweener> OpenAnims = null;
    public List<UITweener> CloseAnims = null;
    public List<SoundPlay> Sounds = null;
    protected Stack<UIPanelBase> mSubPanels;
    protected UIPanelBase mParentPanel;
    protected UIPanel mRootPanel;
    /// <summary>
    /// Wait counts as closed in IsUIClosed, so the first Open call goes through before any close
    /// has happened.
    /// </summary>
    UIPanelState mState = UIPanelState.Wait;//停靠
    private GameObject mGO;
    /// <summary>
    /// This is a bit mask built in Awake from mShowMode, and TestUIShowMode checks it for any
    /// shared bit. For example, a mode value of 5 (bits 1 and 4) makes TestUIShowMode return true
    /// for a mode of 4.
    /// </summary>
    private int mShowModeFlag = 0;
    private int mOriginalDepth;
    /// <summary>
    /// This is the depth gap per stacked child. With a root depth of 100, the second child pushed
    /// gets 100 + 2 × 10 = 120.
    /// </summary>
    public int mPanelDepthStep = 10;
    // 换成控件自身
    public Animation openAnimation = null;
    private List<SoundPlay> soundArray = null;

    protected bool mIsFocus;

    public abstract string GetUIName();

    public UIPanel RootPanel
    {
        get { return mRootPanel; }
    }

    public UIPanelState State
    {
        get { return mState; }
    }

    protected void Awake()
    {
        if (!mGO)
        {
            mGO = gameObject;
        }
        mState = UIPanelState.Wait;//打开后停靠
        // The tweeners are disabled up front so they stay idle until PlayOpenAnim starts them.
        // Update also treats an enabled tweener as still running.
        for (int i = 0; i < OpenAnims.Count; i++)
        {
            if (OpenAnims[i]!=null)
            {
                OpenAnims[i].enabled = false;
            }
        }
        if (UseReverseOpenAnimAsCloseAnims)
        {
            // In reverse mode the open tweeners are appended to the close list. They were already
            // disabled by the loop above, so no second disable pass is needed.
            CloseAnims.AddRange(OpenAnims.ToArray());
        }
        else
        {
            for (int j = 0; j < CloseAnims.Count; j++)
            {
                if (CloseAnims[j]!=null)
                {
                    CloseAnims[j].enabled = false;
                }
            }
        }
        mRootPanel = gameObject.GetComponent<UIPanel>();
        if (mRootPanel != null)
        {
            // The depth from the scene is kept so that UpdatePanelDepthToOriginal can restore it
            // later.
            mOriginalDepth = mRootPanel.depth;
        }
        mShowModeFlag |= (int)mShowMode;
    }

    protected void OnDestroy()
    {
    }

    public bool IsOpen(EVENT_ID id)
    {
        return EventLockerManager.GetSingleton().IsOpen(id);
    }


    public void PushSubUI(UIPanelBase subUI)
    {
        if (null == mSubPanels)
        {
            mSubPanels = new Stack<UIPanelBase>();
        }
        mSubPanels.Push(subUI);
        // The depth offset is computed after the push, so the count already includes the new
        // child. The first child sits one step above this panel.
        int panel_depth_level = mSubPanels.Count * mPanelDepthStep;
        subUI.mParentPanel = this;
        if (mRootPanel != null)
        {
            subUI.UpdatePanelDepth(mRootPanel.depth + panel_depth_level);
        }
    }

    protected void PopSubUI(UIPanelBase subUI, bool bRemove)
    {
        // PopSubUI pops from the top of the stack down to and including subUI, and closes or
        // destroys every panel it pops. If subUI is not on the stack, the whole stack is emptied.
        if (mSubPanels != null)
        {
            UIPanelBase lastSubUI;
            bool bFindSubUI = false;
            while (mSubPanels.Count > 0 && !bFindSubUI)
            {
                lastSubUI = mSubPanels.Pop();
                bFindSubUI = (lastSubUI == subUI);
                if (bRemove)
                {
                    lastSubUI.DestroyUI(false);
                }
                else
                {
                    lastSubUI.Close();
                }
            }
        }
    }

    public UIPanelBase GetTopUI()
    {
        // Only the top of the stack is checked. If that child is inactive, this panel is returned,
        // even if a deeper child is active.
        if (mSubPanels != null && mSubPanels.Count > 0)
        {
            if (mSubPanels.Peek().isActiveAndEnabled)
            {
                return mSubPanels.Peek();
            }
            return this;
        }
        return this;
    }

    // override me
    virtual protected void OpenSubUI()
    {
        // Enumerating a Stack goes from the top down, so the most recently pushed child is handled
        // first.
        if (mSubPanels != null)
        {
            foreach (UIPanelBase subUI in mSubPanels)
            {
                subUI.Open();
            }
        }
    }

    // override me
    virtual protected void CloseSubUI()
    {
        if (mSubPanels != null)
        {
            foreach (UIPanelBase subUI in mSubPanels)
            {
                subUI.Close();
            }
        }
    }

    // override me
    virtual protected void RemoveSubUI()
    {
        // Children are destroyed with bNotifyParent false, so they do not call PopSubUI on this
        // stack while it is being emptied.
        if (mSubPanels != null)
        {
            while (mSubPanels.Count > 0)
            {
                UIPanelBase subUI = mSubPanels.Pop();
                if (subUI != null)
                {
                    subUI.DestroyUI(false);
                }
            }
        }
    }

    public virtual void Open()
    {
        // Calling Open while the panel is opening, open or closing does nothing. Only the Wait and
        // Closed states pass this check.
        if (IsUIClosed())
        {
            SetActive(true);
            // open and play anim
            PlayOpenAnim();
        }
    }

    public virtual void Close()
    {
        // close sub-ui first
        CloseSubUI();
        // close self
        if (!IsUIClosed())
        {
            PlayCloseAnim();
        }
    }

    public virtual void Destroy()
    {
        DestroyUI(true);
    }

    // override me
    virtual protected void DestroyUI(bool bNotifyParent)
    {
        RemoveSubUI();
        if (!IsUIClosed())
        {
        }
        // Asking the parent to pop with bRemove true also destroys any panels that were pushed
        // onto the parent's stack above this one.
        if (bNotifyParent && mParentPanel != null)
        {
            mParentPanel.PopSubUI(this, true);
        }
        Destroy(mGO);
    }
    //回调函数
    private void Opened()
    {
        // This can be reached in three ways: directly when there are no open animations, from
        // Update once the tweeners stop, or by name through the ActiveAnimation callback set in
        // PlayOpenAnim.
        mState = UIPanelState.Opened;
        soundArray.Clear();
        OnPlayOpenAnimEnd();
    }

    private void Closed()
    {
        mState = UIPanelState.Closed;
        soundArray.Clear();
        OnPlayCloseAnimEnd();
        // The object is deactivated only after OnPlayCloseAnimEnd, so overrides still run on an
        // active object.
        SetActive(false);
    }

    void SetActive(bool b)
    {
        if (mGO == null)
        {
            mGO = gameObject;
        }

        mGO.SetActive(b);
    }

    // play animation
    void PlayOpenAnim()
    {
        OnPlayOpenAnimBegine();

        if (Sounds != null)
        {
            if (soundArray == null)
                soundArray = new List<SoundPlay>();
            else
                soundArray.Clear();

            for (int i = 0; i < Sounds.Count; i++)
            {
                // Each entry is copied, so the countdown in Update changes the copies. The
                // configured delays stay the same for the next open.
                SoundPlay sp = new SoundPlay(Sounds[i].delay, Sounds[i].sound);
                soundArray.Add(sp);
            }
        }

        if (openAnimation != null)
        {
            // In this branch mState is not set to PlayingOpenAnim, so Update does not poll it.
            // Completion comes instead from NGUI calling the method named in callWhenFinished on
            // eventReceiver.
            ActiveAnimation aa = ActiveAnimation.Play(openAnimation, AnimationOrTween.Direction.Forward);
            aa.eventReceiver = gameObject;
            aa.callWhenFinished = "Opened";
        }
        else if (OpenAnims.Count > 0)
        {
            for (int i = 0; i < OpenAnims.Count; i++)
            {
                if (OpenAnims[i]!=null)
                {
                    // Resetting before PlayForward makes every open start the tween from its
                    // beginning, even if a previous run stopped midway.
                    OpenAnims[i].ResetToBeginning();
                    OpenAnims[i]. PlayForward();
                }
            }
            mState = UIPanelState.PlayingOpenAnim;
        }
        else
        {
            Opened();
        }
    }

    void PlayCloseAnim()
    {
        OnPlayCloseAnimBegine();

        if (CloseAnims.Count>0)
        {
            for (int i = 0; i < CloseAnims.Count; i++)
            {
                
                if (UseReverseOpenAnimAsCloseAnims)
                {
                    CloseAnims[i].PlayReverse();
                    CloseAnims[i].ResetToBeginning();
                }
                else{
                    CloseAnims[i].PlayForward();
                    CloseAnims[i].ResetToBeginning();
                }
            }
            // From here Update watches every tweener in CloseAnims and calls Closed once none is
            // both enabled and active in the hierarchy.
            mState = UIPanelState.PlayingCloseAnim;

        }
        else
        {
            Closed();
        }
    }

    public bool IsUIClosed()
    {
        // A panel that is playing its open or close animation does not count as closed.
        return UIPanelState.Wait == mState || (mState == UIPanelState.Closed);
    }

    public bool IsUIPlayingAnim()
    {
        return (mState == UIPanelState.PlayingOpenAnim) || (mState == UIPanelState.PlayingCloseAnim);
    }

    public bool TestUIShowMode(UIShowMode mode)
    {
        return ((mShowModeFlag & (int)mode) != 0);
    }

    public virtual void RefreshUI()
    {
    }

    public int GetPanelDepth()
    {
        return mRootPanel != null ? mRootPanel.depth : 0;
    }

    public void UpdatePanelDepthToOriginal()
    {
        // Nothing is done if the depth already matches the value saved in Awake.
        if (mRootPanel != null && mRootPanel.depth != mOriginalDepth)
        {
            UpdatePanelDepth(mOriginalDepth);
        }
    }

    public void UpdatePanelDepth(int new_depth)
    {
    }


    public virtual void OnFocusStateChange(bool gotFocus, UIPanelBase eventUI)
    {

    }

    public bool IsFocus
    {
        get { return mIsFocus; }
    }

    public void FocusStateChange(bool gotFocus, UIPanelBase eventUI)
    {
        // The flag is stored before the hook runs, so an override that reads IsFocus already sees
        // the new value.
        mIsFocus = gotFocus;
        OnFocusStateChange(gotFocus, eventUI);
    }
    #region Anims & Sounds Test
    void Update()
    {
        // A tweener counts as running only if it is enabled, its object is active, and its style
        // is Once. Loop and PingPong tweeners never hold back Opened.
        if (State == UIPanelState.PlayingOpenAnim)
        {
            bool animIsPlaying = false;

            for (int i = 0; i < OpenAnims.Count; i++)
            {
                if (OpenAnims[i] != null)
                {
                    if (OpenAnims[i].cachedGameObject != null)
		            {
                        if (OpenAnims[i].cachedGameObject.activeInHierarchy && OpenAnims[i].enabled)
			            {
                            if (OpenAnims[i].style == UITweener.Style.Once)
                            {
                                animIsPlaying = true;
                                break;
                            }
			            }
		            }       
                }
            }

            // The loop runs backward so that RemoveAt does not shift entries that have not been
            // visited yet. For example, a delay of 0.5 seconds at 60 frames per second fires after
            // about 30 frames.
            for (int i = soundArray.Count - 1; i >= 0; i--)
            {
                float nDelay = soundArray[i].delay;
                nDelay -= Time.deltaTime;
                soundArray[i].delay = nDelay;

                if (nDelay <= 0.0f)
                {
                    FMODAudioPlayer.SharedInstance().PlaySoundEffect(soundArray[i].sound);
                    soundArray.RemoveAt(i);
                }
            }

            if (animIsPlaying == false)
            {
                Opened();
            }
        }
        else if (State == UIPanelState.PlayingCloseAnim)
        {
            bool animIsPlaying = false;
            // Unlike the open branch, every close tweener counts here whatever its style.
            for (int i = 0; i < CloseAnims.Count; i++)
            {
                if (CloseAnims[i].cachedGameObject.activeInHierarchy && CloseAnims[i].enabled)
                {
                    animIsPlaying = true;
                    break;
                }
            }
            if (animIsPlaying == false)
            {
                Closed();
            }
        }
    }


    virtual protected void OnPlayOpenAnimBegine()
    {

    }
    virtual protected void OnPlayOpenAnimEnd()
    {

    }
    virtual protected void OnPlayCloseAnimBegine()
    {

    }
    virtual protected void OnPlayCloseAnimEnd()
    {
        
    }

    #endregion




}
