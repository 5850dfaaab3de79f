/*
 * Drives one chapter node on the map screen: it zooms its scene in when opened and out when
 * closed, and shows a gift-bag button for the selected chapter. It also switches the node between
 * locked and unlocked looks for the chosen difficulty. A click passes IsAllowClick, centres the
 * map and, in PVE mode, calls Open, which registers this stage with the UIMap singleton and sets
 * MIsSelected; Close undoes each of these steps. SetDifficulty stores isLocked, which Open and
 * Close later read to decide whether the flag or the lock object is toggled. Gift-bag visuals are
 * refreshed both on selection and whenever the dispatcher posts a stage id.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Core.Enums;

public class UIStage : MonoBehaviour
{
    public UICottage[] mCottages;

    public int mStageID;

    public int mCurCottageId;

    private Transform mCachedTransform;

    public Transform mScenseNodeTrans;

    public Transform mScenseTrans;

    public GameObject mFlag;

    public PolygonCollider2D mCollider;

    public Transform nodeparent;

    public GameObject lockObj;

    public UITweener[] twAll;
    public GameObject map;
    private bool mIsSelected;

    public GameObject ChapterGiftBagBtn;
    private UISprite USChapterGiftBagBtn;
    private BoxCollider ChapterGiftBagBtnCol;
    private UIButton btn_chapterGiftBag;

    public GameObject ChapterGiftBagTip;

    private bool isLocked;

    /// <summary>
    /// The setter acts only when the value changes. When the button exists, it shows or hides the
    /// button, recolours it by whether the gift can be collected, and tells UIMap which stage's
    /// tips to show. Stage 0 uses the newcomer gift bag; every other id uses its own chapter gift
    /// bag.
    /// </summary>
    public bool MIsSelected
    {
        get
        {
            return mIsSelected;
        }
        set
        {
            if(mIsSelected != value)
            {
                mIsSelected = value;

                if(ChapterGiftBagBtn != null)
                {
                    ChapterGiftBagBtn.SetActive(mIsSelected);

                    bool isGiftBagCanGot;

                    if(mStageID == 0)
                    {
                        isGiftBagCanGot = GiftBagManager.Instance.IsNewCommerGiftBagCanGot();
                    }
                    else
                    {
                        isGiftBagCanGot = GiftBagManager.Instance.IsChapterGiftBagCanGet(mStageID);
                    }

                    ChapterGiftBagTip.SetActive(isGiftBagCanGot);
                    // White means the gift can be collected now, black means it cannot.
                    USChapterGiftBagBtn.color = isGiftBagCanGot ? Color.white : Color.black;

                    UIMap.GetSingleton().SetMapTips(mStageID, value);
                }
            }
        }
    }

    public List<string> diffcultFlag;

    /// <summary>
    /// The gift-bag wiring only happens when a button is assigned. The observer added here is
    /// removed in OnDestroy, so the dispatcher keeps no callback to a destroyed object.
    /// </summary>
    void Awake()
    {
        mCachedTransform = transform;

        if(ChapterGiftBagBtn != null)
        {
            btn_chapterGiftBag = ChapterGiftBagBtn.GetComponent<UIButton>();
            EventDelegate.Add(btn_chapterGiftBag.onClick, OnChapterGiftBagClick);
            USChapterGiftBagBtn = ChapterGiftBagBtn.GetComponent<UISprite>();
            ChapterGiftBagBtnCol = ChapterGiftBagBtn.GetComponent<BoxCollider>();
            MessageDispatcher.AddObserverWithParam(UpdateChapterGiftBag, RSMessageType.GotChapterOrNewCommerGiftBag);
        }
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserverWithParam(UpdateChapterGiftBag, RSMessageType.GotChapterOrNewCommerGiftBag);
    }

    /// <summary>
    /// The message parameter must be a boxed int stage id; messages for other stages are ignored.
    /// This repeats the selection check but leaves the button's active state and the map tips
    /// alone.
    /// </summary>
    void UpdateChapterGiftBag(object param)
    {
        int stageId = (int)param;

        if(stageId == mStageID)
        {
            bool isGiftBagCanGot;

            if (mStageID == 0)
            {
                isGiftBagCanGot = GiftBagManager.Instance.IsNewCommerGiftBagCanGot();
            }
            else
            {
                isGiftBagCanGot = GiftBagManager.Instance.IsChapterGiftBagCanGet(mStageID);
            }

            ChapterGiftBagTip.SetActive(isGiftBagCanGot);
            USChapterGiftBagBtn.color = isGiftBagCanGot ? Color.white : Color.black;
        }
    }

    // Use this for initialization
    void Start()
    {
        MIsSelected = false;
        // Clicks on the map object reach ClickMap through NGUI's UIEventListener.
        UIEventListener.Get(map).onClick += ClickMap;
    }

    /// <summary>
    /// Same path as ClickMap but without the IsAllowClick gate, so code can open a chapter whose
    /// event lock is still closed.
    /// </summary>
    public void ClickMapByManual()
    {
        UIMap.GetSingleton().SetCenter(transform);

        if (BattleManager.GetSingleton().GetBattleMode() == (BattleMode)BATTLE_MODE.BATTLE_MODE_PVE)
        {
            // Only an unselected stage opens, so a second click on an open stage does not replay
            // the zoom.
            if (!MIsSelected)
            {
                Open(true);
            }
        }
        else
        {
        }
        ResetScrollData();
    }
    public void ClickMap(GameObject o)
    {
        if (!IsAllowClick())
            return;


        UIMap.GetSingleton().SetCenter(transform);

        if (BattleManager.GetSingleton().GetBattleMode() == (BattleMode)BATTLE_MODE.BATTLE_MODE_PVE)
        {
            if (!MIsSelected)
            {
                Open(true);
            }
        }
        else
        {
        }
        ResetScrollData();
    }
	/// <summary>
	/// Clears the touch flags and the x of both press positions; y and z are left as they are.
	/// </summary>
	public void ResetScrollData()
	{
		TouchUp = false;
		TouchDown = false;
		PressDownPosition.x = 0;
		PressUpPosition.x = 0;
	}
    #region Undone Code

	bool TouchUp = false;
	bool TouchDown = false;
	Vector3 PressDownPosition = new Vector3(0, 0, 0);
	Vector3 PressUpPosition = new Vector3(0, 0, 0);
    void Update()
    {
    }
    #endregion

    /// <summary>
    /// Stage ids 0 to 4 map to the event locks MAP_CHAPTER_1 to MAP_CHAPTER_5, so stage 2 needs
    /// MAP_CHAPTER_3 to be open. Any other id is always allowed.
    /// </summary>
    public bool IsAllowClick()
    {
        switch (mStageID)
        {
            case 0:
                {
                    if (!EventLockerManager.GetSingleton().IsOpen(EVENT_ID.MAP_CHAPTER_1))
                        return false;
                    break;
                }
            case 1:
                {
                    if (!EventLockerManager.GetSingleton().IsOpen(EVENT_ID.MAP_CHAPTER_2))
                        return false;
                    break;
                }
            case 2:
                {
                    if (!EventLockerManager.GetSingleton().IsOpen(EVENT_ID.MAP_CHAPTER_3))
                        return false;
                    break;
                }
            case 3:
                {
                    if (!EventLockerManager.GetSingleton().IsOpen(EVENT_ID.MAP_CHAPTER_4))
                        return false;
                    break;
                }
            case 4:
                {
                    if (!EventLockerManager.GetSingleton().IsOpen(EVENT_ID.MAP_CHAPTER_5))
                        return false;
                    break;
                }
        }
        return true;
    }
/// <summary>
/// Non-null only while the zoom-in tween started by Open is running; TweenOver clears it when the
/// tween completes.
/// </summary>
private Tweener scaler;
    /// <summary>
    /// While the zoom tween runs, StageScaleChange is sent every frame to this object's components.
    /// DontRequireReceiver avoids an error if no component handles it.
    /// </summary>
    void LateUpdate()
    {
        if (scaler != null)
        {
            gameObject.SendMessage("StageScaleChange", SendMessageOptions.DontRequireReceiver);
        }
    }
    void TweenOver()
    {
        scaler = null;
    }
    /// <summary>
    /// With animation, the node moves to the origin with snapping and the scene scales to 3x over
    /// 0.5 s. Without it, both are set at once, and the node scale is also reset to one.
    /// </summary>
    public void Open(bool withAnim)
    {
        if (withAnim)
        {
            mScenseNodeTrans.DOLocalMove(Vector3.zero, 0.5f, true);
			scaler = mScenseTrans.DOScale(Vector3.one * 3.0f, 0.5f).OnComplete(TweenOver);
        }
        else
        {
            mScenseNodeTrans.localPosition = Vector3.zero;
            mScenseNodeTrans.localScale = Vector3.one;
            mScenseTrans.localScale = Vector3.one * 3;
        }

        UIMap.GetSingleton().SetStage(this);

        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
        UIMap.GetSingleton().mMspState = MapState.Stage;

        UIMap.GetSingleton().ActivateDark(true);

        MIsSelected = true;

        // Raises the scene's depth by 15; Close lowers it by 15, so Open and Close must stay
        // paired or the depth drifts.
        Utility.ChangeObjectDepth(mScenseNodeTrans.gameObject, 15);

        // isLocked comes from the last SetDifficulty call.
        if (!isLocked)
        {
            mFlag.SetActive(false);
        }
        else
        {
            lockObj.SetActive(false);
        }

        UIMap.GetSingleton().mBack.GetComponent<UISprite>().color = Color.gray;

        // Unity's bool conversion is false for an unassigned or destroyed object.
        if (mFlag)
        {
            // The audio tables are indexed by stage id minus one, clamped at zero, so stages 0 and
            // 1 both use entry 0 and stage 3 uses entry 2.
            int index = mStageID - 1;
            if (index < 0) index = 0;
            FMODAudioPlayer.SharedInstance().PlaySoundEffect(GameDefine.AUDIO_EVENT_MAP_BG_EFFECT_LOOP[index], true, false, false); ;
            FMODAudioPlayer.SharedInstance().PlaySoundEffect(GameDefine.AUDIO_EVENT_MAP_BG_EFFECT_ONE[index], true, false, false); ;
        }

        mCollider.enabled = false;
    }

    /// <summary>
    /// Returns before any change if the FMOD player is not initialized, so no map state is reset in
    /// that case.
    /// </summary>
    public void Close()
    {
        if (!FMODAudioPlayer.IsInitialized())
        {
            return;
        }

        FMODAudioPlayer.SharedInstance().StopAudioEffect(string.Empty);

        // Zooms the scene back to scale one over 0.5 s. No completion callback is set, so scaler
        // and the per-frame message stay off.
        mScenseNodeTrans.DOLocalMove(Vector3.zero, 0.5f, true);
        mScenseTrans.DOScale(Vector3.one, 0.5f);


        UIMap.GetSingleton().SetStage(null);
        UIMap.GetSingleton().mMspState = MapState.Map;
        UIMap.GetSingleton().ActivateDark(false);
        MIsSelected = false;

        Utility.ChangeObjectDepth(mScenseNodeTrans.gameObject, -15);
        if (!isLocked)
        {
            mFlag.SetActive(true);
            if (lockObj != null)
            {
                lockObj.SetActive(false);
            }

        }
        else
        {
            lockObj.SetActive(true);
        }

        UIMap.GetSingleton().mBack.GetComponent<UISprite>().color = Color.white;

        mCollider.enabled = true;
    }

    /// <summary>
    /// Stage 0 skips the lock check. For other stages, the first cottage id is mStageID * 1000 + 1,
    /// so stage 2 checks 2001. A locked stage returns early, leaving the flag sprite and its
    /// cottages' difficulty unchanged.
    /// </summary>
    public void SetDifficulty(DIFFICULTY_MODE difficulty)
    {
        if (mStageID != 0)
        {
            bool islock = !ProxyManager.cottageGameDataProxy.HasCottageUnlock(difficulty, mStageID * 1000 + 1);
            isLocked = islock;
            Lock(islock);
            if (islock)
                return;
        }
        // diffcultFlag entry 0 holds the easy sprite and entry 1 the hard sprite; any other mode
        // keeps the current sprite.
        switch (difficulty)
        {
            case DIFFICULTY_MODE.EASY:
                {
                    mFlag.GetComponent<UISprite>().spriteName = diffcultFlag[0];
                    break;
                }
            case DIFFICULTY_MODE.HARD:
                {
                    mFlag.GetComponent<UISprite>().spriteName = diffcultFlag[1];
                    break;
                }
        }
        for (int i = 0; i < mCottages.Length; ++i)
        {
            if (mCottages[i]==null)
                continue;
            mCottages[i].SetDifficulty(difficulty);
        }
    }



    /// <summary>
    /// Locking hides the flag, shows the lock object, sets the scene sprite's red channel to 0 and
    /// hides every cottage but the last. The last cottage's lock sprite also gets red 0. Unlocking
    /// reverses this, restoring red to 1 and showing all cottages.
    /// </summary>
    public void Lock(bool isLock)
    {
        if (isLock)
        {
            mFlag.SetActive(false);

            lockObj.SetActive(true);
            mScenseTrans.GetComponent<UISprite>().red = 0f;
            for (int i = 0; i < mCottages.Length; ++i)
            {
                mCottages[i].gameObject.SetActive(false);
            }
            if (mCottages != null && mCottages.Length > 0)
            {
                mCottages[mCottages.Length - 1].gameObject.SetActive(true);
                mCottages[mCottages.Length - 1].lockobj.GetComponent<UISprite>().red = 0f;

            }

        }
        else
        {
            mFlag.SetActive(true);
            lockObj.SetActive(false);
            mScenseTrans.GetComponent<UISprite>().red = 1f;
            for (int i = 0; i < mCottages.Length; ++i)
            {
                mCottages[i].gameObject.SetActive(true);
            }
            if (mCottages != null && mCottages.Length > 0)
            {
                mCottages[mCottages.Length - 1].gameObject.SetActive(true);
                mCottages[mCottages.Length - 1].lockobj.GetComponent<UISprite>().red = 1;
            }
        }
    }

    /// <summary>
    /// The sign of factor is dropped and x and y become 1.35 - 0.3 * |factor|, keeping z. Factor
    /// 0.5 gives 1.2 and factor 1 gives 1.05.
    /// </summary>
    void OnUIScrollViewScale(float factor)
    {
        if (factor < 0)
        {
            factor = -factor;
        }

        Vector3 scale = mScenseTrans.localScale;
        scale.x = scale.y = 1.35f - factor * 0.3f;
        mScenseTrans.localScale = scale;
    }
    /// <summary>
    /// Marks the stage animation as playing on UIMap and starts from the locked look, then restarts
    /// every tweener. Only the first tweener's finish calls OnLockAnimOver, which unlocks the
    /// stage. With no tweeners the stage unlocks at once.
    /// </summary>
    public void PlayUnlockAnim()
    {
        UIMap.GetSingleton().isStageAinmPlaying = true;
        Lock(true);

        if (twAll.Length > 0)
        {
            for (int i = 0; i < twAll.Length; ++i)
            {
                twAll[i].ResetToBeginning();
                twAll[i].PlayForward();
                twAll[i].eventReceiver = gameObject;
                if (i == 0)
                {
                    twAll[i].callWhenFinished = "OnLockAnimOver";
                }
            }
        }
        else
        {
            OnLockAnimOver();
        }
    }
    /// <summary>
    /// Clears UIMap's animation flag and shows the unlocked look.
    /// </summary>
    void OnLockAnimOver()
    {
        UIMap.GetSingleton().isStageAinmPlaying = false;
        Lock(false);
    }


    #region GiftBagButton
    /// <summary>
    /// Stage 0 opens the newcomer gift-bag panel; other stages show their own chapter gift bag.
    /// </summary>
    private void OnChapterGiftBagClick()
    {
        if (mStageID != 0)
        {
            GiftBagManager.Instance.ShowChapterGiftBag(mStageID);
        }
        else
        {
            GiftBagManager.Instance.ShowGiftBagPanel(GiftBagType.Newcommer, null);
        }
    }
    #endregion
}
