/*
 * Runs a player tutorial in a Unity scene. One component instance, reached through a static
 * accessor, holds the in-memory state of the current guide and guide flow, while the flow's
 * progress step is read from and written to saved player data. It blocks groups of UI events by
 * passing OR-combined flags to the event locker. It drives the NPC dialog by opening that panel
 * through the panel manager, then filling its text, and later closing it and resetting its teach
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerGuideManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so GetSingleton returns null until a component has awoken, and the most
    /// recently awoken instance replaces any earlier one.
    /// </summary>
    private static PlayerGuideManager _instance = null;

    /// <summary>
    /// Both states live only in memory and are reset to None in Awake, unlike the flow step kept in
    /// player data.
    /// </summary>
    public GUIDE_STATE GuideState = GUIDE_STATE.None;
    public GUIDE_STATE GuideFlowState = GUIDE_STATE.None;
	public GUIDE_STEP  GuideStep = GUIDE_STEP.None;

    public static bool LockScrollView = false;

    public static PlayerGuideManager GetSingleton()
    {
        return _instance;
    }
    /// <summary>
    /// Lets callers check before dereferencing the result of GetSingleton.
    /// </summary>
    public static bool IsInitialized()
    {
        return _instance != null;
    }
    void Awake()
    {
        _instance = this;
        GuideState = GUIDE_STATE.None;
        GuideFlowState = GUIDE_STATE.None;
    }

    public void SetGuideStep( GUIDE_STEP step )
    {
        this.GuideStep = step;
    }

    public void LockEventMap()
    {
        // The flags are ORed into one value so a single Close call covers the map, plot and
        // item-choice events; MAP_CHAPTER_2 is left out of this set, unlike in LockEventAll.
        EventLockerManager.GetSingleton().Close(EVENT_ID.MAP_CLOSE |
                                                EVENT_ID.MAP_DARK |
                                                EVENT_ID.MAP_DIFFICULTY |
                                                EVENT_ID.MAP_ARROW_LEFT |
                                                EVENT_ID.MAP_ARROW_RIGHT |
                                                EVENT_ID.MAP_CHAPTER_1 |
                                                EVENT_ID.MAP_CHAPTER_3 |
                                                EVENT_ID.MAP_CHAPTER_4 |
                                                EVENT_ID.MAP_CHAPTER_5 |
                                                EVENT_ID.PLOT_START |
                                                EVENT_ID.PLOT_CLOSE |
                                                EVENT_ID.PLOT_SLOT_2 |
                                                EVENT_ID.PLOT_SLOT_3 |
                                                EVENT_ID.ITEM_CHOOSE_CLOSE |
                                                EVENT_ID.ITEM_CHOOSE_COMFIRM |
                                                EVENT_ID.ITEM_CHOOSE_DISABLE);
    }

	public void LockEventAll()
	{
		// Covers the main menu entries, the social entry and every map event listed, including
		// MAP_CHAPTER_2.
		EventLockerManager.GetSingleton().Close(EVENT_ID.ADD_POWER |
                                                EVENT_ID.HERO_SELECT |
		                                        EVENT_ID.SHOP |	
                                                EVENT_ID.MUSIC_BANK |		
                                                EVENT_ID.INFINITE_LEVEL|
                                                EVENT_ID.ACHIEVEMENT |
                                                EVENT_ID.SETTINGS |
                                                EVENT_ID.DAILY_REWARD |
		                                        EVENT_ID.MAP_CLOSE |
                                                EVENT_ID.MAP_DARK |
                                                EVENT_ID.MAP_DIFFICULTY |
                                                EVENT_ID.MAP_ARROW_LEFT |
                                                EVENT_ID.MAP_ARROW_RIGHT |
                                                EVENT_ID.MAP_CHAPTER_1 |
                                                EVENT_ID.MAP_CHAPTER_2 |
                                                EVENT_ID.MAP_CHAPTER_3 |
                                                EVENT_ID.MAP_CHAPTER_4 |
                                                EVENT_ID.MAP_CHAPTER_5 |
                                                EVENT_ID.SOCIAL_APP );
	    
        // Diagnostic logging after closing, reporting whether chapter 1 is still open and the
        // locker's current Event value.
        if (EventLockerManager.GetSingleton().IsOpen(EVENT_ID.MAP_CHAPTER_1))
        {
            Debug.Log("11111111111111111");
        }
        Debug.Log("Event:" + EventLockerManager.GetSingleton().Event);


	}

    public void SetGuideFlowStep(GUIDE_STEP step)
    {
        // Goes to saved player data, so the flow step outlasts the component, unlike GuideState.
        PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep = step;
    }

    public GUIDE_STEP GetGuideFlowStep()
    {
        return PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep;
    }

    public bool IsGuideRunning()
    {
        return (this.GuideState == GUIDE_STATE.Running);
    }

    public bool IsGuideFlowRunning()
    {
        return (this.GuideFlowState == GUIDE_STATE.Running);
    }

    public bool IsGuideFlowEnd()
    {
        // Relies on enum ordering: STEP_5 or any later value counts as finished, while STEP_4
        // returns false.
        return (PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep >= GUIDE_STEP.STEP_5 );
    }



    public void SetGuideState( GUIDE_STATE state )
    {
        GuideState = state;
    }

    public void SetGuideFlowState(GUIDE_STATE state)
    {
        GuideFlowState = state;
    }

    public void ResetDialog()
    {
        UINpcTalking.GetSingleton().CloseArrowHint();
    }

    public void ShowGuideDialog(string str , bool showButon= false)
    {
        // OpenUI's result only gates the log line; ShowScreen runs either way, so the dialog
        // singleton must already exist.
        if(UIPanelManager.Instance.OpenUI("UINpcTalking") )
        {
            Debug.Log("-------------------SHOW_GUIDE:" + str);
        }



        UINpcTalking.GetSingleton().ShowScreen(str, showButon, false);       
    }

    /// <summary>
    /// Must be run through StartCoroutine; even with the default duration of 0, the dialog appears
    /// after the coroutine resumes rather than within the call.
    /// </summary>
    public IEnumerator ShowDialog(string str, float duration = 0,bool showButton = false)
    {
        yield return new WaitForSeconds(duration);
        ShowGuideDialog(str, showButton);

    }

    public void SetDialogText(string str)
    {
        // Clears the arrow hint before the new text so a hint from an earlier step is not left
        // showing.
        ResetDialog();
        UINpcTalking.GetSingleton().SetText(str);

    }

    /// <summary>
    /// Sets the text field directly, skipping SetText and the arrow reset.
    /// </summary>
    public void SetDialogTextDirectly( string str )
    {
        Debug.Log("Directly text:" + str);
        UINpcTalking.GetSingleton().content.text = str;
    }

    public void CloseGuideDialog()
    {
        UIPanelManager.Instance.CloseUI("UINpcTalking");
        // The teach-panel coroutine belongs to the dialog but is started on this component, so its
        // lifetime is tied to this manager.
        StartCoroutine(UINpcTalking.GetSingleton().ShowTeachPanel(0,DIALOG_TYPE.NONE));
    }


    void Start()
    {
    }

    void Update()
    {

    }

}
