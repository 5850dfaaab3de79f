/*
 * Tracks which cottages and chapters the player has unlocked in each difficulty, along with their
 * high scores and task stars, reading and changing lists held in the player data. GetCottages and
 * GetChapters pick the easy or hard list, and a cottage counts as unlocked exactly when its
 * CottageData is in that list. Every cottage unlock goes through UnlockCottage, which leaves the
 * new id in unlockcottage, or 0 if nothing was added. Chapters are read from cottage ids as id /
 * 1000, and chapter-based ids are built as chapter * 1000 + n.
 */
using System;
using System.Collections.Generic;
using UNetPkg;
using UnityEngine;
using PBMessage;

//cottage progress of the player: unlocked cottages and chapters per difficulty, scores, stars
public class CottageGameDataProxy
{
	private List<CottageData> easyCottages;
	private List<CottageData> hardCottages;
	private List<int> easyChapters;
	private List<int> hardChapters;

	public int CottageID { get; set; }	//the cottage chosen on the map

	public int unlockcottage;	//cottage unlocked by the last UnlockCottage, 0 if none

	public CottageGameDataProxy() {
		Init();
	}

	public void Init() {
		PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
		easyCottages = data.EasyCottages;
		hardCottages = data.HardCottages;
		easyChapters = data.EasyChapters;
		hardChapters = data.HardChapters;
		// Adds the easy guide cottage, if its template exists, before CottageID is chosen.
		if(!HasCottageUnlock(DIFFICULTY_MODE.EASY, GameDefine.GUIDE_COTTAGE_ID)) {
			UnlockCottage(DIFFICULTY_MODE.EASY, GameDefine.GUIDE_COTTAGE_ID);
		}
		// Players who finished the guide start on the first cottage; everyone else starts on the
		// guide cottage.
		CottageID = data.CompleteNewGameGuide ? FirstCottageID : GameDefine.GUIDE_COTTAGE_ID;
	}

	public DIFFICULTY_MODE Difficulty {
		get { return BattleManager.DifficultyMode; }
	}

	public int FirstCottageID {
		get { return GameDefine.FIRST_COTTAGE_ID; }
	}

	//the cottage a pass of the current cottage unlocks
	public int UnlockCottageID {
		// Example: after the guide this gives FIRST_COTTAGE_ID. From cottage 2003 it gives 2004.
		get { return IsGuideLevel() ? FirstCottageID : CottageID + 1; }
	}

	private List<CottageData> GetCottages(DIFFICULTY_MODE mode) {
		return mode == DIFFICULTY_MODE.HARD ? hardCottages : easyCottages;
	}

	private List<int> GetChapters(DIFFICULTY_MODE mode) {
		return mode == DIFFICULTY_MODE.HARD ? hardChapters : easyChapters;
	}

	public CottageData GetCottageData(DIFFICULTY_MODE mode) {
		return GetCottageData(mode, CottageID);
	}

	//null while the cottage is locked
	public CottageData GetCottageData(DIFFICULTY_MODE mode, int id) {
		return GetCottages(mode).Find((x) => { return x.cottageID == id; });
	}

	public bool HasCottageUnlock(DIFFICULTY_MODE mode, int id) {
		return GetCottageData(mode, id) != null;
	}

	public bool HasChapterUnlock(int target) {
		return HasChapterUnlock(Difficulty, target);
	}

	public bool HasChapterUnlock(DIFFICULTY_MODE mode, int id) {
		return GetChapters(mode).Contains(id);
	}

	public void UnlockCottage(DIFFICULTY_MODE mode, int id) {
		unlockcottage = 0;
		// unlockcottage is reset first, so it reads 0 whenever the id has no template or is
		// already unlocked. A repeated unlock therefore changes nothing.
		if(ProxyManager.cottageDataProxy.GetTemplateById(id) == null || HasCottageUnlock(mode, id)) {
			return;
		}
		GetCottages(mode).Add(new CottageData(id));
		unlockcottage = id;
	}

	public void ProcessUnlockSuccess(UnlockTemplate template) {
		switch((UnlockType)template.Type) {
		case UnlockType.Chapter:
			GetChapters(Difficulty).Add(template.Target);
			// A target under 1000 is taken as a chapter and turned into its first cottage, so 3
			// becomes 3001. Targets of 1000 or more are used as cottage ids.
			UnlockCottage(Difficulty, template.Target < 1000 ? template.Target * 1000 + 1 : template.Target);
			break;
		case UnlockType.HiddenCottage:
			UnlockCottage(Difficulty, template.Target);
			break;
		case UnlockType.HardMode:
			UnlockCottage(DIFFICULTY_MODE.HARD, FirstCottageID);
			break;
		case UnlockType.HardCottage:
			UnlockCottage(DIFFICULTY_MODE.HARD, template.Target);
			break;
		case UnlockType.EasyCottage:
			UnlockCottage(DIFFICULTY_MODE.EASY, template.Target);
			break;
		}
		Utility.SaveData();
	}

	public int GetStarCountOfChapter(DIFFICULTY_MODE mode, int chapter) {
		int stars = 0;
		// Integer division groups ids by chapter, so 3001 through 3999 all count for chapter 3.
		GetCottages(mode).ForEach((x) => { if(x.cottageID / 1000 == chapter) stars += x.count; });
		return stars;
	}

	public int GetStarSumOfGame() {
		int stars = 0;
		easyCottages.ForEach((x) => { stars += x.count; });
		hardCottages.ForEach((x) => { stars += x.count; });
		return stars;
	}

	//the task of the given index of the current cottage is done: one star more
	public void CottageTaskSuccess(DIFFICULTY_MODE mode, int index) {
		CottageData data = GetCottageData(mode);
		// A locked cottage or a task that is already done adds no star, so each task gives at most
		// one. An index outside 0..2 throws.
		if(data == null || data.IsTaskSuccess(index)) {
			return;
		}
		data.task[index] = 1;
		data.count++;
		MessageDispatcher.PostMessage(RSMessageType.CottageTaskSuccess);
	}

	//expend = "type,cost;type,cost" (EXPEND_TYPE and cost for easy;hard)
	public int GetExpendType(CottageTemplate template) {
		// Example: in the part "1,80", this gives type 1 and RealExpend gives 80. A part that is
		// not numeric throws.
		return int.Parse(GetDifficultyPart(template.expend).Split(',')[0]);
	}

	public int RealExpend(CottageTemplate template) {
		return int.Parse(GetDifficultyPart(template.expend).Split(',')[1]);
	}

	//assess = "taskId,taskId,taskId;taskId,taskId,taskId" (easy;hard)
	public string RealTask(CottageTemplate template) {
		return GetDifficultyPart(template.assess);
	}

	private string GetDifficultyPart(string data) {
		string[] parts = data.Split(';');
		// The difficulty's int value picks the part, capped at the last part, so a string with one
		// part serves every difficulty.
		return parts[Math.Min((int)Difficulty, parts.Length - 1)];
	}

	public int GetCottageRecord() {
		CottageData data = GetCottageData(Difficulty);
		return data == null ? 0 : data.highScore;
	}

	public void RefreshCottageRecord(int record) {
		CottageData data = GetCottageData(Difficulty);
		if(data != null) {
			// Overwrites without comparing, so the caller decides whether the record is better.
			data.highScore = record;
		}
	}

	public int GetInfinteLevelHighestScore() {
		CottageData data = GetCottageData(DIFFICULTY_MODE.EASY, GameDefine.INFINITE_COTTAGE_ID);
		return data == null ? 0 : data.highScore;
	}

	public bool IsGuideLevel() {
		return CottageID == GameDefine.GUIDE_COTTAGE_ID;
	}

	public void NextCottage() {
		// Moves on only when the next cottage is unlocked in the current difficulty; otherwise
		// CottageID stays the same.
		if(HasCottageUnlock(Difficulty, UnlockCottageID)) {
			CottageID = UnlockCottageID;
		}
	}

	public void CheckSpecialCottage() {
		HttpNetManager.Instance.GetHttpMessage<SpecialCottageMsg>(MsgType.SpecialTimeCottage).SendMessage(false);
	}

	//true (and the unlock condition shown) while the music cottage of the chapter is locked
	public bool CheckMusicCottageUnlock(int chapter) {
		// The cottage checked is chapter * 1000 + 6; for example, chapter 4 checks 4006.
		if(HasCottageUnlock(Difficulty, chapter * 1000 + 6)) {
			return false;
		}
		UnlockTemplate template = ProxyManager.unlockTemplateProxy.GetTemplate(UnlockType.HiddenCottage, chapter * 1000 + 6);
		if(template != null) {
			UIUtility.PopupConfirm(Utility.GetString((TEXT_DEFINES.ID)int.Parse(template.desc)));
		}
		// Returns true even when there is no unlock template and nothing is shown.
		return true;
	}

	//cottages added by a new version after cottages already passed get unlocked
	public void UpdateCheckNewVersion() {
		// UnlockCottage resets unlockcottage on every call in the loop, so the value is saved here
		// and put back afterwards.
		int unlocked = unlockcottage;	//the last pass's unlock stays for the map's unlock animation
		foreach(DIFFICULTY_MODE mode in new DIFFICULTY_MODE[] { DIFFICULTY_MODE.EASY, DIFFICULTY_MODE.HARD }) {
			// Only cottages with a score above 0 and an id below GUIDE_COTTAGE_ID qualify. Each
			// one unlocks id + 1, which UnlockCottage skips when there is no template or the
			// cottage is already unlocked.
			List<CottageData> passed = GetCottages(mode).FindAll((x) => { return x.highScore > 0 && x.cottageID < GameDefine.GUIDE_COTTAGE_ID; });
			passed.ForEach((x) => { UnlockCottage(mode, x.cottageID + 1); });
		}
		unlockcottage = unlocked;
	}

	public void UnlockAll() {
		for(int i = 0; i < ProxyManager.cottageDataProxy.mData.Count; i++) {
			int id = ProxyManager.cottageDataProxy.mData[i].ChapterID;
			UnlockCottage(DIFFICULTY_MODE.EASY, id);
			UnlockCottage(DIFFICULTY_MODE.HARD, id);
			// The infinite cottage's id serves as its own chapter; every other id maps to id /
			// 1000.
			int chapter = id == GameDefine.INFINITE_COTTAGE_ID ? id : id / 1000;
			// Only the easy list is checked, and the chapter is then added to both lists.
			if(!easyChapters.Contains(chapter)) {
				easyChapters.Add(chapter);
				hardChapters.Add(chapter);
			}
		}
		Utility.SaveData();
	}
}
