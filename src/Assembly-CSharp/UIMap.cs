/*
 * Drives the chapter map screen as a singleton panel: Awake registers the instance, OnDestroy
 * clears it, and Start wires the back button and the dark cover. Chapters report opening through
 * SetStage, and mCurrentStage decides what the two clicks do: back leaves the map only while no
 * chapter is open, and the dark cover closes the open one. During a guide flow, LockMaps,
 * UnLockMaps, the tab, scroll and arrow methods steer the player, and SetStage and PopupCottage
 * each advance the guide by one step. RefreshUI starts a coroutine that, one frame later, opens
 * the chapter of a newly unlocked cottage and plays the unlock tween on it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The map of chapters (UIStage) and their cottages (UICottage)
/// </summary>
public class UIMap : UIPanelBase
{
    public const string UIName = "UIMap";

    //opened from the town building, not by going back from a battle
    public static bool EnterByClick = false;

    /// <summary>
    /// Array order is the chapter index used by SetCenter, CutMapWithoutLimit, PopupChapter and
    /// UnLockMaps(count).
    /// </summary>
    public UIStage[] mStages;

    public UIScrollView mScrollView;

    public UICenterOnChild mCenterOnChild;

    public GameObject mBack;

    //dark cover behind an opened chapter
    public GameObject mBackDark;

    public GameObject NewGiftArrow;

    public GameObject GuideArrow;

    //one per chapter, hidden while the chapter is opened
    public GameObject[] mMapTips;

    //difficulty tabs
    public BoxCollider[] mTabs;

    public UIUnlockCottage mUnlockCottage;

    [HideInInspector]
    public UIStage mCurrentStage;

    [HideInInspector]
    public MapState mMspState = MapState.Map;

    [HideInInspector]
    public bool isStageAinmPlaying;

    [HideInInspector]
    public bool UnlockCottageFlag;

    //true while the guide leads the player: the chapter and the map can't be left
    [HideInInspector]
    public bool LockBackDark;

    /// <summary>
    /// Index in mStages of the chapter last centred through SetCenter; starts at 0, so the first
    /// left or right step is counted from chapter 0.
    /// </summary>
    private int mCenterIndex;

    private static UIMap _instance;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIMap GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        base.Awake();
        // GetSingleton returns null before this runs and again after OnDestroy, so callers check
        // IsInitialized first.
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        UIEventListener.Get(mBack).onClick = OnClickBack;
        UIEventListener.Get(mBackDark).onClick = OnClickBackDark;
    }

    public override void RefreshUI()
    {
        // The map sound plays only when the map was opened from the town; the flag is cleared so a
        // later refresh, such as a return from battle, stays silent.
        if (EnterByClick)
        {
            EnterByClick = false;
            FMODAudioPlayer.SharedInstance().PlaySoundEffect(GameDefine.AUDIO_EVENT_MAP);
        }
        // Started on every refresh, but the coroutine does nothing unless UnlockCottageFlag was
        // set.
        StartCoroutine(ShowUnlockCottage());
    }

    void OnClickBack(GameObject go)
    {
        // Back is ignored while the guide holds the map or while a chapter is open; the dark cover
        // is the only way out of an open chapter.
        if (LockBackDark || mCurrentStage != null)
        {
            return;
        }
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Back");
        UIPanelManager.Instance.CloseUI(UIName);
    }

    void OnClickBackDark(GameObject go)
    {
        // Also ignored while a chapter animation plays, so a chapter can't be closed halfway
        // through opening.
        if (LockBackDark || isStageAinmPlaying || mCurrentStage == null)
        {
            return;
        }
        mCurrentStage.Close();
    }

    public void SetStage(UIStage stage)
    {
        // A null stage clears the open chapter without touching the guide; only opening a chapter
        // advances a running guide flow.
        mCurrentStage = stage;
        //the guide's chapter arrow leads here
        if (stage != null && PlayerGuideManager.GetSingleton().IsGuideFlowRunning())
        {
            StartCoroutine(UIGuideGameFlow.GetSingleton().NextStep());
        }
    }

    public bool IsAnyStageOpen()
    {
        return mCurrentStage != null;
    }

    public void SetCenter(Transform target)
    {
        // The loop doesn't stop at the match; a target that isn't in mStages leaves mCenterIndex
        // as it was but is still centred.
        for (int i = 0; i < mStages.Length; i++)
        {
            if (mStages[i].transform == target)
            {
                mCenterIndex = i;
            }
        }
        mCenterOnChild.CenterOn(target);
    }

    public void CutMapWithoutLimit(DIRECTION direction)
    {
        int index = mCenterIndex;
        if (direction == DIRECTION.RIGHT)
        {
            index++;
        }
        else if (direction == DIRECTION.LEFT)
        {
            index--;
        }
        // Steps past either end are ignored: at index 0, LEFT gives -1 and nothing moves. Any
        // other direction keeps the index and centres the same chapter again.
        if (index >= 0 && index < mStages.Length)
        {
            SetCenter(mStages[index].transform);
        }
    }

    public void ActivateDark(bool active)
    {
        mBackDark.SetActive(active);
    }

    public void SetMapTips(int stageId, bool isSelected)
    {
        // A stageId past the end of mMapTips is ignored; a selected chapter hides its tip.
        if (stageId < mMapTips.Length)
        {
            mMapTips[stageId].SetActive(!isSelected);
        }
    }

    public void LockMaps()
    {
        LockBackDark = true;
        for (int i = 0; i < mStages.Length; i++)
        {
            mStages[i].Lock(true);
        }
    }

    /// <summary>
    /// Unlocks the first chapters only, the guide goes on
    /// </summary>
    public void UnLockMaps(int count)
    {
        // The count is clamped to the array: UnLockMaps(3) with 5 chapters unlocks chapters 0 to 2
        // and sets each to the current difficulty.
        for (int i = 0; i < count && i < mStages.Length; i++)
        {
            mStages[i].Lock(false);
            mStages[i].SetDifficulty(BattleManager.DifficultyMode);
        }
    }

    public void UnLockMaps(bool unlockBackDark)
    {
        UnLockMaps(mStages.Length);
        // UnLockMaps(false) unlocks every chapter but keeps LockBackDark set, so the player still
        // can't leave.
        LockBackDark = !unlockBackDark;
    }

    public void DisableScrollView()
    {
        mScrollView.enabled = false;
    }

    public void EnableScrollView()
    {
        mScrollView.enabled = true;
    }

    public void LockTab()
    {
        SetTabsEnabled(false);
    }

    public void UnlockTab()
    {
        SetTabsEnabled(true);
    }

    void SetTabsEnabled(bool enabled)
    {
        for (int i = 0; i < mTabs.Length; i++)
        {
            mTabs[i].enabled = enabled;
        }
    }

    public void ShowGuideArrow(float delay)
    {
        // When the map is inactive, the arrow is shown at once instead of after the delay.
        if (gameObject.activeInHierarchy)
        {
            UIUtility.DelayActive(delay, GuideArrow, true, this);
        }
        else
        {
            GuideArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the battle entry of an unlocked cottage
    /// </summary>
    public void PopupCottage(int cottageId)
    {
        // Without cottage data for the current difficulty nothing happens, and the guide arrow
        // stays as it is.
        if (ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode, cottageId) == null)
        {
            return;
        }
        GuideArrow.SetActive(false);
        //the guide's cottage arrow leads here: the guide flow ends
        if (PlayerGuideManager.GetSingleton().IsGuideFlowRunning())
        {
            StartCoroutine(UIGuideGameFlow.GetSingleton().NextStep());
        }
        // The id is stored on the proxy before the battle entry popup opens.
        ProxyManager.cottageGameDataProxy.CottageID = cottageId;
        UIPanelManager.Instance.OpenUI(UIBattleEnterPop.UIName);
    }

    public void PopupCottage(float delay, int cottageId)
    {
        StartCoroutine(PopupCottageByDelay(delay, cottageId));
    }

    public void StartPopupCottageWithDelay(float delay, int cottageId)
    {
        PopupCottage(delay, cottageId);
    }

    IEnumerator PopupCottageByDelay(float delay, int cottageId)
    {
        // The chapter opens right away and the popup follows after the delay; a cottage found in
        // no chapter still gets its popup call.
        UIStage stage = GetStage(cottageId);
        if (stage != null)
        {
            stage.ClickMapByManual();
        }
        yield return new WaitForSeconds(delay);
        PopupCottage(cottageId);
    }

    public void PopupChapter(float delay, int index)
    {
        StartCoroutine(PopupChapterByDelay(delay, index));
    }

    IEnumerator PopupChapterByDelay(float delay, int index)
    {
        yield return new WaitForSeconds(delay);
        mStages[index].ClickMapByManual();
        // The gift bag arrow is shown only when the guide is at gift bag step 1.
        if (PlayerDataPrefs.GetSingleton().GetPlayerData().GuideNewGiftBagStep == 1)
        {
            NewGiftArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Back from a won battle: opens the chapter of the cottage just unlocked and plays its unlock
    /// </summary>
    IEnumerator ShowUnlockCottage()
    {
        // Waiting one frame before reading the flag means a flag set after RefreshUI in the same
        // frame is still seen.
        yield return null;
        if (!UnlockCottageFlag)
        {
            yield break;
        }
        // Cleared before the lookup, so the unlock runs at most once, even when the cottage is in
        // no chapter.
        UnlockCottageFlag = false;
        int cottageId = ProxyManager.cottageGameDataProxy.unlockcottage;
        UIStage stage = GetStage(cottageId);
        if (stage == null)
        {
            yield break;
        }
        stage.ClickMapByManual();
        UICottage cottage = GetCottage(stage, cottageId);
        // GetCottage can't be null here, because GetStage picked this chapter for holding this
        // very cottage.
        mUnlockCottage.transform.position = cottage.transform.position;
        mUnlockCottage.SetNumberSprName(cottage);
        mUnlockCottage.StartTween();
    }

    /// <summary>
    /// Returns the first chapter whose cottages include the id, or null.
    /// </summary>
    UIStage GetStage(int cottageId)
    {
        for (int i = 0; i < mStages.Length; i++)
        {
            if (GetCottage(mStages[i], cottageId) != null)
            {
                return mStages[i];
            }
        }
        return null;
    }

    UICottage GetCottage(UIStage stage, int cottageId)
    {
        for (int i = 0; i < stage.mCottages.Length; i++)
        {
            // Empty slots in mCottages are skipped.
            if (stage.mCottages[i] != null && stage.mCottages[i].mCottageID == cottageId)
            {
                return stage.mCottages[i];
            }
        }
        return null;
    }
}
