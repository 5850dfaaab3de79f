/*
 * NPC dialog panel for the tutorial. ShowScreen or SetText puts text in the label, and ArrowHint
 * appears one second later. Clicks on DialogPanel and calls to OnCallBackTalk reach CallbackTalk
 * only while the panel is active and ArrowHint is visible, so input during that first second is
 * ignored. Close hides ArrowHint again, so each new text restarts the wait. The singleton is set
 * in Awake and cleared in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UINpcTalking : UIPanelBase {
	
	public const string UIName = "UINpcTalking";

	public delegate void NPCTalkDelegate();

	public GameObject blue;
	public GameObject red;

	public GameObject finger;
	public GameObject fingerLeft;
	
	public UILabel content;
	
	private static UINpcTalking _instance; 
	
	public GameObject over;
	
	public GameObject leftScreen;
	public GameObject rightScreen;

	//Teach panel
	public GameObject TeachPanel;
	public GameObject DialogPanel;
	
	public UITweener TweenerLeft;
	public UITweener TweenerRight;

	public GameObject ArrowHint;

	public bool Disable = true;

	public NPCTalkDelegate CallbackTalk = null;

	public override string GetUIName()
	{
		return UIName;
	}

	public static UINpcTalking GetSingleton()
	{
		return _instance;
	}

	public static bool IsInitialized()
	{
		return _instance != null;
	}
	
	public void SetCallBack(NPCTalkDelegate del)
	{
		CallbackTalk = del;
	}
	
	void Awake()
	{
		_instance = this;
		
		UIEventListener.Get(over).onClick += OnClickOver;
		UIEventListener.Get(DialogPanel).onClick += OnClickDialog;
		
		finger.SetActive(false);
		fingerLeft.SetActive(false);
	}

	void OnDestroy()
	{
		_instance = null;
	}
	
	void Start(){
		
	}
	
	/// <summary>
	/// Hides the blue, red and teach panels before setting the text; MarkAsChanged forces the label
	/// to refresh.
	/// </summary>
	public void ShowScreen(string text, bool show, bool left){
		
		blue.SetActive(false);
		red.SetActive(false);
		TeachPanel.SetActive(false);
		
		content.text = text;
		content.MarkAsChanged();
		
		StartCoroutine(ShowArrowHint());
		
	}
	public void SetText(string text){

		content.text = text;
		StartCoroutine(ShowArrowHint());
		
	}
	
	public IEnumerator ShowArrowHint() 
	{
		yield return new WaitForSeconds(1f);
		ArrowHint.SetActive(true);
	}
	
	public void CloseArrowHint() 
	{
		ArrowHint.SetActive(false);
	}
	
	/// <summary>
	/// After duration seconds, LEFT_ARROW and RIGHT_ARROW each show one finger and hide the other.
	/// NONE hides every hint, ArrowHint included, which also blocks clicks until text is set again.
	/// </summary>
	public IEnumerator ShowTeachPanel(float duration, DIALOG_TYPE type)
	{
		yield return new WaitForSeconds(duration);
		
		switch (type)
		{
		case DIALOG_TYPE.LEFT_ARROW:
			finger.SetActive(false);
			fingerLeft.SetActive(true);
			break;
		case DIALOG_TYPE.RIGHT_ARROW:
			finger.SetActive(true);
			fingerLeft.SetActive(false);
			break;
		case DIALOG_TYPE.CLICK_ARROW:
			TeachPanel.SetActive(false);
			break;
		case DIALOG_TYPE.NONE:
			blue.SetActive(false);
			red.SetActive(false);
			TeachPanel.SetActive(false);
			
			finger.SetActive(false);
			fingerLeft.SetActive(false);	
			
			ArrowHint.SetActive(false);	
			
			break;
		}	
	}
	
	private void OnClickOver(GameObject o)
	{
	}
	
	public override void Close()
    {
 		base.Close();
		ArrowHint.SetActive(false);
    }
	
	/// <summary>
	/// Uses the same gate and callback as a click on DialogPanel, for callers outside the click
	/// listener.
	/// </summary>
	public void OnCallBackTalk()
	{
		if (!this.isActiveAndEnabled || !ArrowHint.activeInHierarchy)
			return;

		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
		
		
		if (CallbackTalk != null)
		{
			CallbackTalk();
		}
	}
	
	private void OnClickDialog(GameObject o)
	{
		if (!this.isActiveAndEnabled || !ArrowHint.activeInHierarchy)
			return;

		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
		
		if (CallbackTalk != null)
		{
			CallbackTalk();
		}
		
	}
}
