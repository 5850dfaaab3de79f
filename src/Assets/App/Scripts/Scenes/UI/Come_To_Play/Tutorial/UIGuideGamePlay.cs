/*
 * Runs a scripted tutorial level that teaches attack and then defence by moving GuideStep from
 * STEP_1 to STEP_8. Two methods advance it in turn. NextStep checks kill counts, pauses music and
 * opens the next NPC dialog. OnClickNPCTalk, hooked as the dialog's click callback in Start,
 * closes the dialog, resumes music and sets BattleController's HandOfGod, GuideOfGod and
 * DisableOperate for the next drill. AddKilledMonster feeds the kill counters that both methods
 * test and that the remaining-count label shows, while delayed coroutines show and then hide
 * masks, finger tips, guide effects and countdown reminders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGuideGamePlay : UIPanelBase {

	public const string UIName = "UIGuideGamePlay";
	/// <summary>
	/// Kills required by GuideKilledMonsterSuccess, which NextStep tests for the player drills in
	/// STEP_4 and STEP_7.
	/// </summary>
	public const int ATTACK_MONSTER_COUNT_NEED = 3;
	/// <summary>
	/// Kills required by GuideKilledMonsterSuccessByNPC, which NextStep tests in STEP_3 and STEP_6;
	/// also the LeftMonster value that the count label starts from.
	/// </summary>
	public const int ATTACK_MONSTER_COUNT_BY_NPC_NEED = 3;

	/// <summary>
	/// Set in Awake, so GetSingleton returns null until then; IsInitialized lets callers check
	/// first.
	/// </summary>
	private static UIGuideGamePlay _instance; 

	public GameObject MaskLeftPanel;
	public GameObject MaskRightPanel;
	
	public UITweener FingerTipLeft;
	public UITweener FighterTipRight;

	public GameObject MaskLeftPanel1;
	public GameObject MaskRightPanel1;
	
	public bool ShowMaskByAutoCheck = true;
	public bool ShowMaskByManual = false;

	public bool TriggerActionInGuideLevel = false;

	/// <summary>
	/// Current tutorial stage. GuideEnd compares it with STEP_8 by enum order, so the steps must
	/// stay declared in sequence.
	/// </summary>
	public GUIDE_STEP GuideStep = GUIDE_STEP.STEP_1;

	/// <summary>
	/// AddKilledMonster raises both counters together. The ByNPC counter is also cleared on its own
	/// when the STEP_3 demonstration succeeds.
	/// </summary>
	public int KilledMonsterCount = 0;
	public int KilledMonsterCountByNPC = 0;
	public BeatType CurrentBeatType = BeatType.None;

	public SimpleEffect TutorialGuideAtk;
	public SimpleEffect TutorialGuideDefence;

	public UITweener TweenerLeft;
	public UITweener TweenerRight;

	/// <summary>
	/// Target for the count label, which displays LeftMonster minus KilledMonsterCount.
	/// </summary>
	public int LeftMonster = 3;
	public GameObject PanelLeftMonster;
	public UILabel LabelCount;
	public UITweener TweenerLabel;
	/// <summary>
	/// Set once the count reaches zero, in section 1 for attack or sections 2–3 for defence; while
	/// true, UpdateLeftMonsterCount stops refreshing the label for that section.
	/// </summary>
	public bool CompleteAttackGuide = false;
	public bool CompleteDefenceGuide = false;

	public SimpleEffectController SimpleEffectContr;


	public Reminder GuideReminder = null;

	/// <summary>
	/// Only the value 0 lets ShowGuideReminder play its countdown.
	/// </summary>
	public int ReminderStep = 0;

	public bool GuidePauseFlag = false;

	/// <summary>
	/// When true, ShowFingerTip hides both tips instead of showing one.
	/// </summary>
	public bool HideFingerTip = false;

	//for dialog related management
	public int DialogIndex = 0;
	public int SubStep = 0;

	public bool AttackGuideCompleteFlag = false;
	public bool DefenceGuideCompleteFlag = false;
	
	/// <summary>
	/// IsAttackGuide and IsDefenceGuide report these two flags. ShowMask leaves exactly one of them
	/// true, while the STEP_7 click sets both.
	/// </summary>
	public bool AttackGuideFlag = false;
	
	public bool DefenceGuideFlag = false;

	public override string GetUIName()
	{
		return UIName;
	}

	public static UIGuideGamePlay GetSingleton()
	{
		return _instance;
	}

	public static bool IsInitialized()
	{
		return _instance != null;
	}

	// Use this for initialization
	void Awake()
	{
		_instance = this;
		// The count panel stays hidden until a drill's click branch turns it on.
		PanelLeftMonster.SetActive(false);
		// Clears only the guide flags; the counters, GuideStep and DialogIndex keep their
		// inspector values.
		Reset ();
	}

	public void UpdateLabelCount()
	{
		// Example: LeftMonster 3 and KilledMonsterCount 1 show "2".
		LabelCount.text = string.Format( "{0}", LeftMonster - KilledMonsterCount);
		// Rewinding before playing makes the label tween replay on every update, not only the
		// first.
		TweenerLabel.ResetToBeginning();
		TweenerLabel.PlayForward();
	}

	/// <summary>
	/// Refreshes the count only while the drill for the current beat section is unfinished: section
	/// 1 is the attack drill, sections 2 and 3 the defence drill. Completion needs
	/// KilledMonsterCount to equal LeftMonster exactly, and then the panel is hidden.
	/// </summary>
	public void UpdateLeftMonsterCount()
	{
		if (BeatManager.GetSingleton().SectionIndex == 1 && CompleteAttackGuide == false)
		{
			UpdateLabelCount();
			
			if (LeftMonster == KilledMonsterCount)
			{
				CompleteAttackGuide = true;
				PanelLeftMonster.SetActive(false);
			}
		}
		
		if (BeatManager.GetSingleton().SectionIndex == 2 || BeatManager.GetSingleton().SectionIndex == 3)
		{
			if (CompleteDefenceGuide == false)
			{
				UpdateLabelCount();
				
				if (LeftMonster == KilledMonsterCount)
				{
					CompleteDefenceGuide = true;
					PanelLeftMonster.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Only STEP_1 is set up here, and the step is read from PlayerGuideManager rather than from
	/// this object's GuideStep; other steps do nothing.
	/// </summary>
	void Start () {
		GUIDE_STEP step = PlayerGuideManager.GetSingleton().GuideStep;
		switch (step)
		{
		case GUIDE_STEP.STEP_1:
			{
				BattleManager.GetSingleton().PlayBeatPointFlag = true;
				// From here on, every dialog click lands in OnClickNPCTalk, which branches on
				// GuideStep.
				UINpcTalking.GetSingleton().SetCallBack(OnClickNPCTalk);
				
				// Two instances of the same effect, one playing the attack action and one the
				// defence action, are placed side by side and kept hidden until
				// ShowGuideAnimation.
				TutorialGuideAtk = SimpleEffectContr.Add(GameDefine.EFFECT_NAME_TUTORIAL_GUIDE);
				TutorialGuideDefence = SimpleEffectContr.Add(GameDefine.EFFECT_NAME_TUTORIAL_GUIDE);
				
				TutorialGuideAtk.SetScale(2.0f);
				TutorialGuideDefence.SetScale(2.0f);
				
				
				TutorialGuideAtk.SetState(EnumActorState.DefaultAction, EnumActorSubState.None, false, GameDefine.ACTION_ATTACK_NAME, true);
				TutorialGuideDefence.SetState(EnumActorState.DefaultAction, EnumActorSubState.None, false, GameDefine.ACTION_DEFENCE_NAME, true);
				
				
				TutorialGuideAtk.transform.localPosition = new Vector3(51, 20, 0);
				TutorialGuideDefence.transform.localPosition = new Vector3(16, 20, 0);
				
				TutorialGuideAtk.gameObject.SetActive(false);
				TutorialGuideDefence.gameObject.SetActive(false);
				
				LeftMonster = ATTACK_MONSTER_COUNT_BY_NPC_NEED;
				
				
				//load the prefab reminder
				GameObject reminderObject = Instantiate(Resources.Load("Actor/Other/Reminder")) as GameObject;
				GuideReminder = reminderObject.GetComponent<Reminder>();
				reminderObject.SetActive(false);
				// The reminder is detached from any parent and placed in world space; it stays
				// hidden until SetGuideReminder activates it.
				reminderObject.transform.parent = null;
				reminderObject.transform.position = new Vector3(51, 17.5f, 1f);
				reminderObject.transform.localScale = new Vector3(3,3,1);
				
				
				Hero hero = OperateManager.GetSingleton().GetHero();
				// Starts the hero off to the left at x = -20; the STEP_1 click runs it to x = 15.
				hero.SetPosition(-20, ScenseManager.GetSingleton().mHeroStartPoint.position.y, ScenseManager.GetSingleton().mHeroStartPoint.position.z);
				
				PlayerGuideManager.GetSingleton().ShowGuideDialog(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_01), false);
				// The camera stays paused until the STEP_7 click calls ResumeCameraMove.
				CameraManager.GetSingleton().SetCameraState(CameraState.CameraState_Pause);
			}
			break;
		}

	}


	/// <summary>
	/// Plays a two-second countdown, but only when ReminderStep is 0. Every 0.5 s it shows the next
	/// frame from atk_3 down to atk_0, and HideGuide hides each one 0.3 s later, so each frame
	/// flashes for 0.3 s. On atk_0 it plays two sound events and puts the hero into the Attack
	/// state.
	/// </summary>
	public IEnumerator ShowGuideReminder()
	{
		if (ReminderStep == 0)
		{
			yield return new WaitForSeconds(0.5f);
			SetGuideReminder("atk_3");
			StartCoroutine(HideGuide());
			
			yield return new WaitForSeconds(0.5f);
			SetGuideReminder("atk_2");
			StartCoroutine(HideGuide());
			yield return new WaitForSeconds(0.5f);
			SetGuideReminder("atk_1");
			StartCoroutine(HideGuide());
			yield return new WaitForSeconds(0.5f);
			SetGuideReminder("atk_0");
			
			FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Perfect", true);
			FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/VO/vo_right", true);
			Hero hero = OperateManager.GetSingleton().GetHero();
			hero.SetState(EnumActorState.Attack, EnumActorSubState.None, false);
			
			StartCoroutine(HideGuide());
		}
	}
	
	public void SetGuideReminder(string name)
	{
		GuideReminder.gameObject.SetActive(true);
		GuideReminder.SetState(EnumActorState.DefaultAction, EnumActorSubState.None, true, name);
	}
	
	/// <summary>
	/// Hides whatever reminder is showing after 0.3 s, including one set by a later
	/// SetGuideReminder call within that window.
	/// </summary>
	public IEnumerator HideGuide()
	{
		yield return new WaitForSeconds(0.3f);
		GuideReminder.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Always activates the reminder; only non-Attack types also change its state, to Attack with
	/// an empty animation name.
	/// </summary>
	public void ShowReminder(BeatType type)
	{
		GuideReminder.gameObject.SetActive(true);
		
		if(type == BeatType.Attack)
		{
			
		}
		else
		{
			GuideReminder.SetState(EnumActorState.Attack , EnumActorSubState.None, false, string.Empty);
		}
	}
	
	/// <summary>
	/// Every kill counts toward both the player and NPC totals and then refreshes the
	/// remaining-count label.
	/// </summary>
	public void AddKilledMonster() {
		KilledMonsterCount++;
		KilledMonsterCountByNPC++;
		
		UpdateLeftMonsterCount();
	}
	
	public int GetKilledMonster()
	{
		return KilledMonsterCount;
	}
	
	/// <summary>
	/// Clears both counters; the label keeps its old text until the next UpdateLeftMonsterCount.
	/// </summary>
	public void ResetKilledMonster()
	{
		KilledMonsterCountByNPC = 0;
		KilledMonsterCount = 0;
	}
	
	public bool GuideKilledMonsterSuccess()
	{
		return KilledMonsterCount >= ATTACK_MONSTER_COUNT_NEED;
	}
	
	public bool GuideKilledMonsterSuccessByNPC()
	{
		return KilledMonsterCountByNPC >= ATTACK_MONSTER_COUNT_BY_NPC_NEED;
	}
	
	/// <summary>
	/// Sets the battle's pause state to pause after duration seconds, so the same coroutine can
	/// either pause or unpause.
	/// </summary>
	public IEnumerator StopGamePauseByDelay(float duration,  bool pause)
	{
		yield return new WaitForSeconds(duration);
		BattleManager.GetSingleton().SetGamePause(pause);
	}
	
	/// <summary>
	/// Called from Awake.
	/// </summary>
	public void Reset()
	{
		GuidePauseFlag = false;
		
		TriggerActionInGuideLevel = false;
		
		AttackGuideFlag = false;
		
		DefenceGuideFlag = false;
		
		AttackGuideCompleteFlag = false;
		
		DefenceGuideCompleteFlag = false;
	}
	
	public IEnumerator ShowMask(DIRECTION dir, float duration)
	{
		yield return new WaitForSeconds(duration);
		ShowMask (dir);
	}
	
	/// <summary>
	/// LEFT starts the defence mask and RIGHT the attack mask, and each sets the two guide flags so
	/// that exactly one is true; any other direction changes nothing.
	/// </summary>
	public void ShowMask(DIRECTION dir)
	{
		if (dir == DIRECTION.LEFT )
		{
			DefenceGuideFlag = true;
			AttackGuideFlag = false;
			TweenerLeft.gameObject.SetActive(true);
			MaskLeftPanel.SetActive(true);
			// Rewinding lets a repeated call replay the tween from its start.
			TweenerLeft.ResetToBeginning();
			TweenerLeft.PlayForward();
			
		}
		else if(dir == DIRECTION.RIGHT)
		{
			AttackGuideFlag = true;
			DefenceGuideFlag = false;
			TweenerRight.gameObject.SetActive(true);
			MaskRightPanel.SetActive(true);
			TweenerRight.ResetToBeginning();
			TweenerRight.PlayForward();
		}
		
	}
	
	/// <summary>
	/// With HideFingerTip set, both tips are hidden and dir is ignored. Otherwise the tip for dir
	/// plays its tween, and CloseFingerTip hides it 0.2 s later.
	/// </summary>
	public void ShowFingerTip(DIRECTION dir)
	{
		if (HideFingerTip)
		{
			FingerTipLeft.gameObject.SetActive(false);
			FighterTipRight.gameObject.SetActive(false);	
			return;
		}
			
		if (dir == DIRECTION.LEFT)
		{
			FingerTipLeft.gameObject.SetActive(true);
			FingerTipLeft.ResetToBeginning();
			FingerTipLeft.PlayForward();
			StartCoroutine(CloseFingerTip(dir));
			
		}
		else if(dir == DIRECTION.RIGHT)
		{
			FighterTipRight.gameObject.SetActive(true);
			FighterTipRight.ResetToBeginning();
			FighterTipRight.PlayForward();
			StartCoroutine(CloseFingerTip(dir));
		}
	}
	
	public IEnumerator CloseFingerTip(DIRECTION dir)
	{
		yield return new WaitForSeconds(0.2f);
		if (dir == DIRECTION.LEFT)
		{
			FingerTipLeft.gameObject.SetActive(false);
		}
		else if(dir == DIRECTION.RIGHT)
		{
			FighterTipRight.gameObject.SetActive(false);
		}
	}
	
			
	public IEnumerator ShowGuideAnimation(DIRECTION dir, float duration)
	{
		yield return new WaitForSeconds(duration);
		ShowGuideAnimation(dir);
	}
	
	/// <summary>
	/// The isActiveAndEnabled check skips the call while that side's effect is still visible, so
	/// repeated triggers within CloseGuideAnimation's 0.5 s window do not restart it. Each showing
	/// also runs ShowMask and ShowFingerTip for the same side.
	/// </summary>
	public void ShowGuideAnimation(DIRECTION dir) {
		if (dir == DIRECTION.LEFT )
		{
			if (TutorialGuideDefence.isActiveAndEnabled == false)
			{
				TutorialGuideDefence.gameObject.SetActive(true);
				TutorialGuideAtk.gameObject.SetActive(false);
				
				TutorialGuideAtk.SetState(EnumActorState.DefaultAction, EnumActorSubState.None, false, GameDefine.ACTION_DEFENCE_NAME, true);
				
				ShowMask(dir);
				
				ShowFingerTip(dir);
								
				StartCoroutine(CloseGuideAnimation(dir));
			}
		}
		else if(dir == DIRECTION.RIGHT)
		{
			if (TutorialGuideAtk.isActiveAndEnabled == false)
			{
				TutorialGuideDefence.gameObject.SetActive(false);
				TutorialGuideAtk.gameObject.SetActive(true);
				
				ShowMask(dir);
				
				ShowFingerTip(dir);
				
				TutorialGuideAtk.SetState(EnumActorState.DefaultAction, EnumActorSubState.None, false, GameDefine.ACTION_ATTACK_NAME, true);
				StartCoroutine(CloseGuideAnimation(dir));
			}
		}
	}

	
	/// <summary>
	/// Hides the effect and the tweener object after 0.5 s; the mask panels turned on by ShowMask
	/// stay on.
	/// </summary>
	public IEnumerator CloseGuideAnimation(DIRECTION dir) 
	{
		yield return new WaitForSeconds(0.5f);
		if (dir == DIRECTION.LEFT)
		{
			TutorialGuideDefence.gameObject.SetActive(false);
			TweenerLeft.gameObject.SetActive(false);
		}
		else if(dir == DIRECTION.RIGHT)
		{
			TutorialGuideAtk.gameObject.SetActive(false);
			TweenerRight.gameObject.SetActive(false);
		}
	}
	

	
	/// <summary>
	/// Dialog click handler. STEP_3 and STEP_6 take two clicks: with DialogIndex 0 a click shows
	/// the next text, and with 1 it closes the dialog and starts the drill. STEP_8 and any other
	/// step do nothing.
	/// </summary>
	public void OnClickNPCTalk()
	{	
		switch (GuideStep)
		{
		case GUIDE_STEP.STEP_1:
			Hero hero = OperateManager.GetSingleton().GetHero();
			Vector3 pos = new Vector3(15, ScenseManager.GetSingleton().mHeroStartPoint.position.y, ScenseManager.GetSingleton().mHeroStartPoint.position.z);
			hero.SetDefaultAnimation(hero.mAnimation.DefaultLayerAnim[0]);
			hero.SetState(EnumActorState.Run, EnumActorSubState.None, false);
			// iTween sends MoveComplete to this GameObject by name when the 1.5 s linear run ends,
			// so renaming MoveComplete breaks that callback.
			iTween.MoveTo(hero.gameObject, iTween.Hash("position", pos, "time", 1.5f, "EaseType", "linear", "oncomplete", "MoveComplete", "oncompletetarget", gameObject));
			PlayerGuideManager.GetSingleton().CloseGuideDialog();
			PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_02));
			break;
		// GuideStep is STEP_2 only after NextStep's STEP_1 branch has run.
		case GUIDE_STEP.STEP_2:
			FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
			UINpcTalking.GetSingleton().Close();
			BattleController.GetSingleton().HandOfGod = true;
			SubStep = 0;
			GuideStep = GUIDE_STEP.STEP_3;
			break;
		case GUIDE_STEP.STEP_3:
			if (DialogIndex == 0)
			{
				DialogIndex = 1;
				PlayerGuideManager.GetSingleton().SetDialogText(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_04));
			}
			else
			{
				MaskRightPanel1.SetActive(false);
				DialogIndex = 0;
				FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
				
				UINpcTalking.GetSingleton().Close();
				BattleController.GetSingleton().HandOfGod = true;
				BattleController.GetSingleton().GuideOfGod = true;
				
				// Clearing before the panel is shown makes the label start at LeftMonster, e.g. 3
				// - 0 gives "3".
				ResetKilledMonster();
				
				AttackGuideFlag = true;	
				
				CompleteAttackGuide = false;
				
				PanelLeftMonster.SetActive(true);
				UpdateLeftMonsterCount();
				
				// Turns off the automatic mask for the drill; GetSingleton() here returns this
				// same instance.
				UIGuideGamePlay.GetSingleton().ShowMaskByAutoCheck = false; 
				
				PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_05));
				
				GuideStep = GUIDE_STEP.STEP_4;
				
			}
			break;
		// Hands control back to automatic play, with HandOfGod on and GuideOfGod off, and disables
		// player input; NextStep's STEP_5 branch then moves on to STEP_6.
		case GUIDE_STEP.STEP_4:
			GuideStep = GUIDE_STEP.STEP_5;
			FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
			UINpcTalking.GetSingleton().Close();
			HideFingerTip = false;
			BattleController.GetSingleton().DisableOperate = true;
			ResetKilledMonster();
			
			BattleController.GetSingleton().HandOfGod = true;
			BattleController.GetSingleton().GuideOfGod = false;
			PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_06));
			break;
		// Reached only while NextStep has not yet moved STEP_5 to STEP_6. Here the player gets
		// input back for a defence drill that counts down from LeftMonster.
		case GUIDE_STEP.STEP_5:
			FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
			UINpcTalking.GetSingleton().Close();
			HideFingerTip = true;
			BattleController.GetSingleton().DisableOperate = false;
			BattleController.GetSingleton().HandOfGod = false;
			BattleController.GetSingleton().GuideOfGod = true;
			
			ResetKilledMonster();
			LeftMonster = ATTACK_MONSTER_COUNT_BY_NPC_NEED;
			DefenceGuideFlag = true;	
			CompleteDefenceGuide = false;
			
			PanelLeftMonster.SetActive(true);
			UpdateLeftMonsterCount();
			break;
		case GUIDE_STEP.STEP_6:
			// A second round of the defence demonstration, using the same two-click pattern as
			// STEP_3.
			if (DialogIndex == 0)
			{
				PlayerGuideManager.GetSingleton().SetDialogText(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_07));
				DialogIndex = 1;
			}
			else
			{
				MaskLeftPanel1.SetActive(false);
				FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
				UINpcTalking.GetSingleton().Close();
				HideFingerTip = true;
				BattleController.GetSingleton().DisableOperate = false;
				BattleController.GetSingleton().HandOfGod = true;
				BattleController.GetSingleton().GuideOfGod = true;	
				ResetKilledMonster();
				DefenceGuideFlag = true;	
				CompleteDefenceGuide = false;
				
				PanelLeftMonster.SetActive(true);
				UpdateLeftMonsterCount();
				UIGuideGamePlay.GetSingleton().ShowMaskByAutoCheck = false; 
				PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_08));
				GuideStep = GUIDE_STEP.STEP_7;
				
			}
			break;
		// Final click: sets both guide flags, resumes the camera and the hero's run, and moves to
		// STEP_8, which GuideEnd treats as finished.
		case GUIDE_STEP.STEP_7:
			FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
			UINpcTalking.GetSingleton().Close();
			BattleController.GetSingleton().DisableOperate = false;
			// The guide section parameter goes from the 1.1 set at STEP_1 to 2.1 here.
			FMODAudioPlayer.SharedInstance().GuideSectionParameter.setValue(2.1f);
			
			HideFingerTip = true;
			DefenceGuideFlag = true;	
			AttackGuideFlag = true;	
			
			BeatManager.GetSingleton().UpdateNextCottageBeats();
			
			GuideStep = GUIDE_STEP.STEP_8;
			
			BattleManager.GetSingleton().PlayBeatPointFlag = false;
			StartCoroutine(BattleManager.GetSingleton().ShowClapperBoard(1.5f, 3.5f));
			CameraManager.GetSingleton().ResumeCameraMove();
			
			Hero hero1 = OperateManager.GetSingleton().GetHero();
			hero1.SetState(EnumActorState.Run, EnumActorSubState.None, true);
			hero1.SetDefaultAnimation(hero1.mAnimation.DefaultLayerAnim[0]);
			
			GetSingleton().TriggerActionInGuideLevel = true;
			break;
		case GUIDE_STEP.STEP_8:
			
			break;
			
		}
	}
	
	/// <summary>
	/// Called by iTween when the STEP_1 run ends: the hero goes idle and the level music starts.
	/// </summary>
	public void MoveComplete(){
		
		Hero hero = OperateManager.GetSingleton().GetHero();
		hero.SetDefaultAnimation(hero.mAnimation.DefaultIdle);
		
		BattleManager.GetSingleton().PlayLevelBgMusic();
	}
	
	
	/// <summary>
	/// Does its step's work at once and yields nothing. STEP_3, 4, 6 and 7 act only once the tested
	/// counter reaches 3, so the coroutine must be started again after kills for the guide to
	/// advance.
	/// </summary>
	public IEnumerator NextStep()
	{
		
		PlayerGuideManager instance = PlayerGuideManager.GetSingleton();
		
		switch(GuideStep)
		{
			
		case GUIDE_STEP.STEP_1:
			//init the guide audio playing
			FMODAudioPlayer.SharedInstance().GuideSectionParameter.setValue(1.1f);
			// Music is paused while each dialog is open and resumed by the matching OnClickNPCTalk
			// branch.
			FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
			
			PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_02));
            StartCoroutine(PlayerGuideManager.GetSingleton().ShowDialog(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_02), 0.5f, false));
			GuideStep = GUIDE_STEP.STEP_2;
			BattleController.GetSingleton().DisableOperate = true;
			break;
		case GUIDE_STEP.STEP_2:
			
			break;
		case GUIDE_STEP.STEP_3:
			if ( GuideKilledMonsterSuccessByNPC() == true)
			{
				FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
				PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_03));
				StartCoroutine(PlayerGuideManager.GetSingleton().ShowDialog(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_03), 0.5f, false));
				
				HideFingerTip = true;
				
				// Only the NPC counter is cleared here; the player counter is cleared by the
				// second STEP_3 click.
				KilledMonsterCountByNPC = 0;
				BattleController.GetSingleton().DisableOperate = false;
				MaskRightPanel1.SetActive(true);
			}
			break;
		case GUIDE_STEP.STEP_4:
			if (GuideKilledMonsterSuccess() == true)
			{
				AttackGuideFlag = false;
				FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
				
				PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_05));
                StartCoroutine(PlayerGuideManager.GetSingleton().ShowDialog(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_05), 0.5f, false));
				ResetKilledMonster();
			}
			break;
		case GUIDE_STEP.STEP_5:
			// Moves straight to STEP_6 without a kill check.
			BeatManager.GetSingleton().UpdateNextCottageBeats();
			BeatManager.GetSingleton().CheckedCottageBeats();
			
			PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_06));
			GuideStep = GUIDE_STEP.STEP_6;
			
			break;
		case GUIDE_STEP.STEP_6:
			if ( GuideKilledMonsterSuccessByNPC() == true)
			{
				FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
				BattleController.GetSingleton().DisableOperate = false;
				
				
				PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_06));
				StartCoroutine(PlayerGuideManager.GetSingleton().ShowDialog(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_06), 0.5f, false));

				MaskLeftPanel1.SetActive(true);
				
				ResetKilledMonster();
				
			}
			break;
		case GUIDE_STEP.STEP_7:
			if (GuideKilledMonsterSuccess() == true)
			{
				FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
				
				PlayerGuideManager.GetSingleton().SetDialogTextDirectly(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_08));
				StartCoroutine(PlayerGuideManager.GetSingleton().ShowDialog(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_08), 0.5f, false));
				ResetKilledMonster();
			}
			break;
		}
		yield break;
	}
	
	public bool GuideEnd()
	{
		return GuideStep >= GUIDE_STEP.STEP_8;
	}	
	
	public bool IsAttackGuide()
	{
		return AttackGuideFlag;
	}
	
	public bool IsDefenceGuide()
	{
		return DefenceGuideFlag;
	}

	
	/// <summary>
	/// Both guide actions forward the input straight to BattleController.
	/// </summary>
	public void AttackGuide()
	{
		BattleController.GetSingleton().DoAttack();
	}
	
	public void DefenceGuide()
	{
		BattleController.GetSingleton().DoDefence();
	}

	void OnDestroy()
	{
		// Stops this object's pending delayed coroutines, then removes the effect controller
		// component from this object.
		StopAllCoroutines();
		Destroy(gameObject.GetComponent<SimpleEffectController>());
	}

}
