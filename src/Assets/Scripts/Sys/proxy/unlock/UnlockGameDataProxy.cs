/*
 * Unlocks cottages, chapters and hard mode in response to gameplay messages. The constructor
 * subscribes to CottagePass and CottageTaskSuccess. Each check walks the unlock templates of one
 * UnlockType, skips targets already unlocked and passes the rest to CheckUnlockCondition, applying
 * each success through cottageGameDataProxy.ProcessUnlockSuccess. Star and pre-cottage conditions
 * are read in the current BattleManager.DifficultyMode.
 */
using System;
using UNetPkg;
using UnityEngine;
using System.Collections.Generic;

using Object = UnityEngine.Object;

public class UnlockGameDataProxy
{
	public UnlockGameDataProxy()
	{
		MessageDispatcher.AddObserver(CheckCottagePass, RSMessageType.CottagePass);

		MessageDispatcher.AddObserver(CheckNewStarGot, RSMessageType.CottageTaskSuccess);
	}
		
	private void CheckCottagePass()
	{
		// Only a pass in NORMAL difficulty unlocks the next cottage; chapters are checked in every
		// mode.
		if(BattleManager.DifficultyMode == DIFFICULTY_MODE.NORMAL) {
			UnlockNextCottage();
		}
		CheckChapterUnlock();
	}

	private void CheckNewStarGot()
	{
		CheckChapterUnlock();
		CheckHardMode();
		CheckHiddenCottage();
		CheckHardCottage();
	}


	/// <summary>
	/// 解锁下一个关卡
	/// </summary>
	public void UnlockNextCottage()
	{
		ProxyManager.cottageGameDataProxy.UnlockCottage(BattleManager.DifficultyMode, ProxyManager.cottageGameDataProxy.UnlockCottageID);
	}
	/// <summary>
	/// 检查ChapterUnlock 并作解锁操作
	/// </summary>
	public void CheckChapterUnlock() {

		List<UnlockTemplate> templates = ProxyManager.unlockTemplateProxy.GetTemplateByUnlockType(UnlockType.Chapter);
		for(int i = 0; i < templates.Count; i++) {
			
			if(ProxyManager.cottageGameDataProxy.HasChapterUnlock(templates[i].Target)) {
				continue;
			}
			
			if(CheckUnlockCondition(templates[i])) {
				ProxyManager.cottageGameDataProxy.ProcessUnlockSuccess(templates[i]);
			}
		}
	}

	public void CheckHardMode () {
		List<UnlockTemplate> temp = ProxyManager.unlockTemplateProxy.GetTemplateByUnlockType (UnlockType.HardMode);
		for (int i = 0; i < temp.Count; i++) {
			// Every HardMode template is skipped once hard-mode data exists for the first cottage.
			if (ProxyManager.cottageGameDataProxy.GetCottageData (DIFFICULTY_MODE.HARD, ProxyManager.cottageGameDataProxy.FirstCottageID) != null) {
				continue;
			}
			if (CheckUnlockCondition (temp [i])) {

				ProxyManager.cottageGameDataProxy.ProcessUnlockSuccess (temp [i]);
			}
		}
	}

	public void CheckHiddenCottage() {
		List<UnlockTemplate> templates = ProxyManager.unlockTemplateProxy.GetTemplateByUnlockType(UnlockType.HiddenCottage);
		for(int i = 0; i < templates.Count; i++) {
			
			// Hidden cottages are looked up in the current difficulty, while hard cottages are
			// looked up in HARD only.
			if(ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode, templates[i].Target) != null) {
				continue;
			}
			
			if(CheckUnlockCondition(templates[i])) {
				ProxyManager.cottageGameDataProxy.ProcessUnlockSuccess(templates[i]);
			}
		}
	}

	public void CheckHardCottage () {
		List<UnlockTemplate> temp = ProxyManager.unlockTemplateProxy.GetTemplateByUnlockType (UnlockType.HardCottage);
		for (int i = 0; i < temp.Count; i++) {

			if (ProxyManager.cottageGameDataProxy.GetCottageData (DIFFICULTY_MODE.HARD, temp [i].Target) != null) {
				continue;
			}
			if (CheckUnlockCondition (temp [i])) {
				ProxyManager.cottageGameDataProxy.ProcessUnlockSuccess (temp [i]);
			}
		}
	}


	public bool CheckUnlockCondition(UnlockTemplate template) {
		CottageGameDataProxy p = ProxyManager.cottageGameDataProxy;
		switch((UnlockCondition)template.Condition) {
		case UnlockCondition.PreCottage:
			CottageData d = p.GetCottageData(BattleManager.DifficultyMode, template.Val);
			// The guide cottage id always counts as passed; any other pre-cottage needs a high
			// score above zero.
			return 	template.Val == GameDefine.GUIDE_COTTAGE_ID || (d != null && d.highScore > 0);	
		case UnlockCondition.StarCurChapter:
				int chapter = 0;
				// Chapter and HardMode templates hold the chapter in Target; other types divide
				// Target by 1000, so 2005 gives chapter 2.
				if (template.Type == (int)UnlockType.Chapter || template.Type == (int)UnlockType.HardMode) { //cottage
					chapter = template.Target;
				} else {//chapter 
					chapter = template.Target / 1000;
				}
				return p.GetStarCountOfChapter(BattleManager.DifficultyMode, chapter) >= template.Val;
		case UnlockCondition.StarPreChapter:
			int chapter2 = 0;
			if (template.Type == (int)UnlockType.Chapter || template.Type == (int)UnlockType.HardMode) { //cottage
				chapter2 = template.Target;
			} else {//chapter 
				chapter2 = template.Target / 1000;
			}
			// Counts the stars of the chapter before the computed one, so a Chapter template with
			// Target 3 needs Val stars in chapter 2.
			return p.GetStarCountOfChapter(BattleManager.DifficultyMode, chapter2 - 1) >= template.Val;
			
		// Unknown conditions never unlock anything.
		default:
			return false;
		}
	}}
