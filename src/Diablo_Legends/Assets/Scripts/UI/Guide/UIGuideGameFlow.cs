/*
 * Runs the map tutorial as a step machine keyed by the player's saved GuideFlowStep. ShowDialog
 * registers OnClickNPCTalk as the NPC dialog callback; at STEP_1 that callback locks the camera
 * and shows Arrow1. NextStep then moves the guide forward one step per call. STEP_1 goes to
 * STEP_2: hide Arrow1, then after a second show Arrow2 and open chapter 1. STEP_2 goes to STEP_3
 * only while Arrow2 is visible. STEP_3 goes to STEP_4: restore map scrolling, open all lockers,
 * unlock tabs and end the guide.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIGuideGameFlow : UIPanelBase
{
    public const string UIName = "UIGuideGameFlow";
    private static UIGuideGameFlow _instance;

    public GameObject Arrow1;
    public GameObject Arrow2;
    public GameObject Arrow3;
	public GameObject ArrowMapCottage;
	public static bool NewCottageGuideFlag = false;
    public bool GuidePauseFlag;
    public bool MapMoveComplete = false;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIGuideGameFlow GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        _instance = this;
        // Clears GuidePauseFlag each time a new panel instance wakes.
        Reset();
    }

    // Use this for initialization
    void Start()
    {
        // All arrows begin hidden; the guide steps and delayed coroutines turn them on.
        Arrow1.SetActive(false);
        Arrow2.SetActive(false);
        Arrow3.SetActive(false);
		ArrowMapCottage.SetActive(false);
    }

    /// <summary>
    /// Waits duration seconds, then passes the given pause value to the battle manager.
    /// </summary>
    public IEnumerator StopGamePauseByDelay(float duration, bool pause)
    {
        yield return new WaitForSeconds(duration);
        BattleManager.GetSingleton().SetGamePause(pause);
    }
	public IEnumerator ShowMapCottageArrowByDelay(float duration)
	{
		yield return new WaitForSeconds(duration);
		ArrowMapCottage.SetActive (true);
	}
	public void ShowMapCottageArrow(float duration)
	{
		StartCoroutine(ShowMapCottageArrowByDelay (duration));
	}

    public void Reset()
    {
        GuidePauseFlag = false;
    }

	public IEnumerator ShowDialog(string str,float duration=0,bool showButton = false)
	{
		yield return new WaitForSeconds(duration);
        // The callback is registered before the dialog is shown, so the dialog's click reaches
        // OnClickNPCTalk.
        UINpcTalking.GetSingleton().SetCallBack(OnClickNPCTalk);
        PlayerGuideManager.GetSingleton().ShowGuideDialog(str,showButton);
	
	}
	public IEnumerator ShowMask(DIRECTION dir,float duration)
	{
		yield return new WaitForSeconds(duration);
    }
    
	public void CameraMove()
	{
		CameraManager.GetSingleton().SetCameraMoveable (false);
		Arrow1.SetActive (true);
		MapMoveComplete = true;
	}

    public void OnClickNPCTalk()
    {
        PlayerGuideManager inst = PlayerGuideManager.GetSingleton();
        GUIDE_STEP curStep = PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep;

        // Only STEP_1 reacts to the NPC click. STEP_2 and every other step leave the state
        // unchanged.
        switch (curStep)
        {
            case GUIDE_STEP.STEP_1:
                CameraMove();
                break;
            case GUIDE_STEP.STEP_2:
                break;
        }
    }

	public IEnumerator ShowArrowByDuration(float duration)
	{
		yield return new WaitForSeconds(duration);
		Arrow2.SetActive(true);
		// After the delay, Arrow2 appears, chapter 1's event locker opens and the map unlock runs
		// with false.
		EventLockerManager.GetSingleton().Open(EVENT_ID.MAP_CHAPTER_1);
		UIMap.GetSingleton().UnLockMaps(false);
    }
    

    public IEnumerator NextStep()
    {
		
        GUIDE_STEP GuideStep = PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep;
        PlayerGuideManager instance = PlayerGuideManager.GetSingleton();
        switch (GuideStep)
        {
			case GUIDE_STEP.STEP_1:
				Arrow1.SetActive (false);
				StartCoroutine(ShowArrowByDuration(1.0f));
				// The step is saved as STEP_2 immediately, although Arrow2 only appears a second
				// later from ShowArrowByDuration.
				instance.SetGuideFlowStep(GUIDE_STEP.STEP_2);
                UIMap.GetSingleton().DisableScrollView();
				break;
            case GUIDE_STEP.STEP_2:
                // A call while Arrow2 is still hidden, for example within that first second,
                // leaves the step at STEP_2.
                if (Arrow2.activeInHierarchy)
                {
                    instance.SetGuideFlowStep(GUIDE_STEP.STEP_3);
                    Arrow2.SetActive(false);
                    // Gives a half-second gap between hiding Arrow2 and showing Arrow3; the step
                    // has already advanced.
                    yield return new WaitForSeconds(0.5f);
                    Arrow3.SetActive(true);
                }
                break;
            case GUIDE_STEP.STEP_3:
                instance.SetGuideFlowStep(GUIDE_STEP.STEP_4);
                Arrow3.SetActive(false);
                UIMap.GetSingleton().EnableScrollView();
                EventLockerManager.GetSingleton().OpenAll();
                UIMap.GetSingleton().UnlockTab();
                // Guide completion here is the point where EnableScrollView undoes the
                // DisableScrollView from STEP_1.
                PlayerGuideManager.GetSingleton().SetGuideFlowState(GUIDE_STATE.End);
               
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
