/*
 * Tracks progress for daily missions, per-battle tasks, achievements and Facebook tasks. TaskData
 * turns a template's Condition string into a target value and a target id, and TaskDataRefresh
 * feeds gameplay events into every matching task, marking achievements ACHIEVE as they finish.
 * Daily tasks, Facebook tasks and achievements are read from the saved player data and persisted
 * with Utility.SaveData, while battle tasks live only in this proxy until CheckBattleTask reports
 * and clears them. The constructor sorts task templates by Type into daily (4), Facebook like (5),
 * invite (6) and share (7) lists, and the refresh methods draw three daily tasks at random from
 * the daily list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UNetPkg;
using UnityEngine;
using Fyber;

/// <summary>
/// Per-template daily record kept in the player's DailyTaskDataList; Reset only clears Completed.
/// </summary>
[Serializable]
public class DailyTaskData
{
	public int Id;
	public int SubType;
	public bool Completed;

	public  DailyTaskData (int id, int subType)
	{
		Id = id;
		SubType = subType;
	}

	public void Reset ()
	{
		Completed = false;
	}
}

[Serializable]
public class TaskData
{
	public int taskId;
	public TaskStatus status;
	public Task_SubType type;
	public int taskVal;
	/// <summary>
	/// taskTarget is the id a task is tied to, such as an enemy, cottage or hero id, and stays 0
	/// for tasks without one; TaskDataRefresh matches it against its tasktarget argument.
	/// </summary>
	public int taskTarget;
	public int taskTargetVal;
	public int MosnterId;
	public int AchiveFeature;

	/// <summary>
	/// OptionalField lets saved data written without this field still deserialize, leaving it
	/// false.
	/// </summary>
	[OptionalField]
	public bool Get = false;//use for face task view


	public TaskData() {

	}

	public TaskData(UNetPkg.TaskTemplate tasktemp) {
		InitTask(tasktemp);
	}

	public void InitTask(UNetPkg.TaskTemplate tasktemp) {
		// A null template leaves every field at its default, including status.
		if (tasktemp == null) {
			return;
		}

		AchiveFeature = tasktemp.AchiveFeature;

		taskId = tasktemp.Id;
		type = (Task_SubType)tasktemp.Subtype;
		taskVal = 0;
		switch(type) {
		// LessMiss starts taskVal above zero: Condition "3" gives taskTargetVal 3 and taskVal 3 +
		// 2 = 5.
		case Task_SubType.LessMiss:
			taskTargetVal = int.Parse(tasktemp.Condition);
			taskVal = taskTargetVal + (taskTargetVal - 1);
			break;
		case Task_SubType.MoreCombo:
			taskTargetVal = int.Parse(tasktemp.Condition);
			break;
		case Task_SubType.KillSpecifyEnemy:
			// Condition holds "target,count", so "12,5" gives taskTarget 12 and taskTargetVal 5.
			string[] temp = tasktemp.Condition.Split(new char[]{','});
			taskTargetVal = int.Parse(temp[1]);
			taskTarget = int.Parse(temp[0]);
			break;
		case Task_SubType.EnemyDefeat:
		case Task_SubType.MaxCoin:
			taskTargetVal = int.Parse(tasktemp.Condition);
			break;
		case Task_SubType.PerfectCount:
			taskTargetVal = int.Parse(tasktemp.Condition);
			break;
		case Task_SubType.Cottage:
		case Task_SubType.HeroSpecify:
			string[] temparray = tasktemp.Condition.Split(new char[]{','});
			// Only a single-value Condition is used; one containing a comma leaves taskTarget and
			// taskTargetVal unset.
			if(temparray.Length == 1) {
				taskTarget	= int.Parse(tasktemp.Condition);//cottages id or hero id, depends on the condition
				taskTargetVal = 1;
			}
			break;
		case Task_SubType.ScoreCount:
		case Task_SubType.ScoreCountInfiniteLevel:
		case Task_SubType.MaxCoinAdd:
			taskTargetVal = int.Parse(tasktemp.Condition);
			break;
		case Task_SubType.FacebookInvite:
		case Task_SubType.FacebookLike:
			taskTargetVal = int.Parse(tasktemp.Condition);
				break;
		default:
			// A Condition starting with ';' skips parsing and leaves taskTargetVal as it was; any
			// other non-numeric Condition makes int.Parse throw.
			if(tasktemp.Condition.IndexOf(";") == 0) {
				break;
			}
			taskTargetVal = int.Parse(tasktemp.Condition);
			break;
		}
		status = TaskStatus.OPEN;
	}

	public bool IsFinished() {
		return (taskVal >= taskTargetVal);
	}


	public void Finish() {
		taskVal = taskTargetVal;
	}
	/// <summary>
	/// Same as Finish, then reports IsFinished, which is then true.
	/// </summary>
	public bool DebugFinish() {
		taskVal = taskTargetVal;
		return (taskVal >= taskTargetVal);
	}
}

public class TaskGameDataProxy {

	public List<TaskData> battleTasks;  

	public List<TaskData> achivements;

	public List<TaskData> facebookLikeTasks;
	public List<TaskData> facebookInviteTasks;
	public TaskData facebookShareTask;

	public UNetPkg.TaskTemplate FacebookShareMission;
	public List<UNetPkg.TaskTemplate> DailyMissionList = new List<UNetPkg.TaskTemplate>();
	public List<UNetPkg.TaskTemplate> FacebookLikeMissionList = new List<UNetPkg.TaskTemplate>();
	public List<UNetPkg.TaskTemplate> FacebookInviteMissionList = new List<UNetPkg.TaskTemplate>();

	public static bool NewDay = false;

	public TaskGameDataProxy () {
		// Init runs first so achivements is set before anything else, and the Facebook lists must
		// exist before InitFacebookTasks fills them.
		Init();
		battleTasks = new List<TaskData>();

		facebookLikeTasks = new List<TaskData>();
		facebookInviteTasks = new List<TaskData>();

		for(int i = 0; i < ProxyManager.taskProxy.mData.Count; i++) {

			UNetPkg.TaskTemplate temp = ProxyManager.taskProxy.mData[i];

			if(temp.Type == 4) {
				DailyMissionList.Add(temp);
			}

			if(temp.Type == 5) {
				FacebookLikeMissionList.Add(temp);
			}

			if(temp.Type == 6) {
				FacebookInviteMissionList.Add(temp);
			}

			// If several templates have Type 7, the last one in the table wins.
			if(temp.Type == 7){
				FacebookShareMission = temp;
			}
		}
		Debug.Log("DailyMissionList::" + DailyMissionList.Count);
		// NewDay is static, so a flag set before construction causes a fresh daily draw here.
		if(NewDay) {
			RefreshDailyMission();
		}
		InitFacebookTasks();
	}

	public void Init() {
		achivements = PlayerDataPrefs.GetSingleton().GetPlayerData().achivements;
	}

	//init facebook tasks data
	private void InitFacebookTasks()
	{
		// AddFacebookTask runs on the saved data before its facebookTasks are split by subtype
		// into the like and invite lists.
		PlayerDataPrefs.GetSingleton().GetPlayerData().AddFacebookTask();

		List<TaskData> temp = PlayerDataPrefs.GetSingleton().GetPlayerData().facebookTasks;
	
		temp.ForEach((x) => {
			if(x.type == Task_SubType.FacebookLike) {
				facebookLikeTasks.Add(x);
			}
			if(x.type == Task_SubType.FacebookInvite) {
				facebookInviteTasks.Add(x);
			}
			
		});
		
	}
	/// <summary>
	/// 刷新除id外的日常任务
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void RefreshDailyMissonById (int id,bool  warning=false,bool updateui=false) {
		// id is an index into the player's task list, not a task id; the ids of the other tasks
		// are kept and only slot id is redrawn.
		List<TaskData> tasks = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks;
		List<int> ids = new List<int>();
		for(int i = 0; i < tasks.Count; i++) {
			if(i != id) {
				ids.Add(tasks[i].taskId);
			}

		}
		int len =DailyMissionList.Count;

		PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
		// Proceeds only when the uncompleted daily entries exceed both the kept ids and three:
		// with 10 entries and 6 completed, 4 remain, so 2 kept ids let it proceed, while 7
		// completed leaves 3 and it stops, showing the warning if asked.
		int compl = player.GetCompletedDailyTaskCount();
		//compl 为完成的数量
		Debug.Log ("已完成:"+compl+",剩余的:"+(player.DailyTaskDataList.Count-compl));
		//小于今天的任务数量则有新任务
		//判断剩余的和已经完成的任务id相减加上tasks的id大于3
		if (player.DailyTaskDataList.Count-compl-ids.Count<=0 || player.DailyTaskDataList.Count-compl<=3) {

			Debug.Log ("今天没有新任务了");
			if (warning) {
				Utility.ShowPopMessage (TEXT_DEFINES.ID.GUI_text_289);
			}
			return;
	
		}
		// The slot is emptied first so the replacement lands at the same index through
		// ReplaceDailyTask.
		tasks[id] = null;
		

		// A candidate needs a nonzero Subtype, must not be among the kept ids, and
		// CompleteDailyTask must return false for it; the loop ends only when ids reaches three,
		// so it relies on the guard above leaving enough candidates.
		while (true) {
			//随机选有没有
			int randomIndex = UnityEngine.Random.Range (0, len);
			UNetPkg.TaskTemplate task = DailyMissionList[randomIndex];
			//去除存在和为0的任务
			if (task.Subtype != 0 && !ids.Contains (task.Id)) {
				if (!(player.CompleteDailyTask(task.Id))) {
					ids.Add (task.Id);
					ReplaceDailyTask (task, id);
				}
			}

			//满了
			if (ids.Count >= 3) {
				break;
			}

		}
		string str = string.Empty;
		for (int i = 0; i < ids.Count; i++) {
			str += ids [i] + ",";
		}
       
		if(updateui) {
			UIDailyMission.GetSingleton().RefreshDailyMission();
		}
		Utility.SaveData();
	}

	//初始化未有的任务
	public void InitHeroTaskData() {
		PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
		// Adds a DailyTaskData for each Type 4 template the player lacks, then drops entries whose
		// template no longer exists.
		for (int i = 0; i < ProxyManager.taskProxy.mData.Count; i++) {
			if (ProxyManager.taskProxy.mData [i].Type == 4) {
				if (!player.ExistDailyTask(ProxyManager.taskProxy.mData[i].Id)) {
					DailyTaskData t = new DailyTaskData (ProxyManager.taskProxy.mData [i].Id, ProxyManager.taskProxy.mData [i].Subtype);
					player.DailyTaskDataList.Add (t);
				}
			}
		}
			//遍历原有的数据去除表格没有的数据
		for (int j = 0; j < player.DailyTaskDataList.Count; j++) {
			if (!ProxyManager.taskProxy.ExistTemplateById (player.DailyTaskDataList [j].Id)) {
				player.DailyTaskDataList.RemoveAt (j);
				// Steps back after RemoveAt so the element shifted into slot j is still checked.
				j--;
			}
		}
		Debug.Log ("!!!!!!任务数量:" + player.DailyTaskDataList.Count);
	}

	//拿到某个类型的日常任务数据
	public UNetPkg.TaskTemplate GetDailyMissionBySubType(int type) {
		// Returns the first daily template with this subtype, or null.
		for(int j = DailyMissionList.Count, i = 0; i < j ; i++) {
			UNetPkg.TaskTemplate temp = DailyMissionList[i];
			if(temp != null && temp.Subtype == type) {
				return temp;
			}
		}
		return null;
	}
	
	//刷新日常任务
	public void RefreshDailyMission() {

		// Clears the flag so later constructions do not redraw, then replaces the whole task list.
		NewDay = false;
		PlayerDataPrefs.GetSingleton().GetPlayerData().tasks = null;
		PlayerDataPrefs.GetSingleton().GetPlayerData().tasks = new List<TaskData>();
		GUIDE_STEP flowStep = PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep;
		List<int> ids = new List<int>();
		// Before the guide reaches PLAYER_COLLECT_FIVE_COIN the Check_In task is added and the
		// pref set; later, while the pref is still 0, the same task is added already finished, and
		// setting the pref stops both branches from repeating.
		if(flowStep < GUIDE_STEP.PLAYER_COLLECT_FIVE_COIN) {
			AddGuideDailyTask(ref ids);
			
			PlayerPrefs.SetInt(GameDefine.PREFS_KEY_GUIDE_NEW_DAILY_MISSION, 1);
		}
		else {
			int isFirstGot =  PlayerPrefs.GetInt(GameDefine.PREFS_KEY_GUIDE_NEW_DAILY_MISSION, 0);
			if(isFirstGot == 0 ) {
				AddGuideDailyTask(ref ids);
				PlayerDataPrefs.GetSingleton().GetPlayerData().tasks[0].Finish();
				PlayerPrefs.SetInt(GameDefine.PREFS_KEY_GUIDE_NEW_DAILY_MISSION, 1);
			}
		}

		int len = DailyMissionList.Count;
		// Draws random daily templates until three distinct ids are held; a guide task added above
		// counts toward the three, leaving two random draws, so DailyMissionList needs at least
		// three distinct templates.
		while (true) {
			int randomIndex = UnityEngine.Random.Range (0, len);
			UNetPkg.TaskTemplate task = DailyMissionList [randomIndex];
			//非新手引导任务
			if (!ids.Contains (task.Id)) {
				ids.Add(task.Id);
				AddDailyTask (task);
			}
			//满了就break
			if (ids.Count >= 3) {
				break;
			}
		}
		string str = string.Empty;
		for (int i = 0; i < ids.Count; i++) {
			str += ids [i] + ",";
		}
		Debug.Log("STR:" + str);
		Utility.SaveData();
	}

	//增加新手引导期间的日常任务
	private void AddGuideDailyTask(ref List<int> subTypes) {
		UNetPkg.TaskTemplate temp1 = GetDailyMissionBySubType((int)Task_SubType.Check_In);
		if(temp1 != null) {
			subTypes.Add(temp1.Id);
			AddDailyTask(temp1);
		}
	}

	//针对不同类别任务的数值刷新  subtype taskinfo.subtype; taskval taskinfo.data;
	public void TaskDataRefresh(Task_SubType subtype, int taskval , bool reset, int tasktarget = 0) {

		// Only unfinished daily tasks with matching subtype and target change; reset overwrites
		// taskVal, otherwise taskval is added.
		List<TaskData> dailyTaskS = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks;
		for(int i = 0; i < dailyTaskS.Count; i++) {

			if(!dailyTaskS[i].IsFinished() && dailyTaskS[i].type == subtype && dailyTaskS[i].taskTarget == tasktarget) {
				if(reset) {
					dailyTaskS[i].taskVal = taskval;
				}
				else {
					dailyTaskS[i].taskVal += taskval;
				}
			}
		}

		// Battle tasks are updated even after they finish.
		for (int i = 0; i < battleTasks.Count; i++) {
			if(battleTasks[i].type == subtype && battleTasks[i].taskTarget == tasktarget) {
				if(reset) {
					battleTasks[i].taskVal = taskval;
				}
				else {
					battleTasks[i].taskVal += taskval;
				}
			}
		}
		
		//成就
		for (int i = 0; i < achivements.Count; i++) {
			if(achivements[i].status == TaskStatus.GOT || achivements[i].status == TaskStatus.ACHIEVE) {
				continue;
			}
			if(achivements[i].type == subtype && achivements[i].taskTarget == tasktarget) {
				if(reset) {
					achivements[i].taskVal = taskval;
				}
				else {
					achivements[i].taskVal += taskval;
				}
				// Only subtypes handled by the list overload of TaskDataFinish can move an
				// achievement to ACHIEVE; the others return false there.
				if(TaskDataFinish(new List<TaskData> { achivements[i] }, subtype, tasktarget)) {
					achivements[i].status = TaskStatus.ACHIEVE;				
				}
			}
		}


	}

	public void FacebookLikeTaskDataRefresh(int taskval, bool reset, int tasktarget = 0) {
		// taskval is always added to each open like task whose target matches, and the task
		// becomes ACHIEVE once finished.
		for (int i = 0; i < facebookLikeTasks.Count; i++) {
			if (facebookLikeTasks [i].status == TaskStatus.GOT || facebookLikeTasks [i].status == TaskStatus.ACHIEVE) {
				continue;
			}
			if (facebookLikeTasks [i].taskTarget == tasktarget) {
				facebookLikeTasks [i].taskVal += taskval;

				if (facebookLikeTasks [i].IsFinished ()) {
					facebookLikeTasks [i].status = TaskStatus.ACHIEVE;				
				}
			}
		}
	}

	public void FacebookInviteTaskDataRefresh(Task_SubType subtype, int taskval, bool reset, int tasktarget = 0) {

	}

	/// <summary>
	/// Task types other than the three listed return false.
	/// </summary>
	public bool TaskDataFinish(TaskType type, Task_SubType subtype, int target) {
		switch(type) {
		case TaskType.Achievement:
			return TaskDataFinish(achivements, subtype, target);		
		case TaskType.BattleTask:
			return TaskDataFinish(battleTasks, subtype, target);
		case TaskType.DailyTask:
			return TaskDataFinish(PlayerDataPrefs.GetSingleton().GetPlayerData().tasks, subtype, target);
		}
		return false;
	}

	public bool TaskDataFinish(List<TaskData> taskList, Task_SubType subtype, int target) {
		// Finds the first task of the subtype, also matching target for Cottage, HeroSpecify and
		// KillSpecifyEnemy; callers must make sure such a task exists in the list, and other
		// subtypes return false.
		switch(subtype) {

		case Task_SubType.Cottage:
		case Task_SubType.HeroSpecify:
			TaskData t1 = taskList.Find((x) => { return x.type == subtype && x.taskTarget == target; });
			return t1.IsFinished();

		case Task_SubType.MoreCombo:
		case Task_SubType.EnemyDefeat:
		case Task_SubType.MaxCoin:
		case Task_SubType.ScoreCount:
		case Task_SubType.ScoreCountInfiniteLevel:
		case Task_SubType.MaxCoinAdd:
		TaskData t3 = taskList.Find ((x) => {
			return x.type == subtype;
		});
			return t3.IsFinished ();
		case Task_SubType.KillSpecifyEnemy:
			TaskData t4 = taskList.Find((x) => { return x.type == subtype && x.taskTarget == target; });
			return t4.IsFinished();
		case Task_SubType.LessMiss:
			TaskData t22 = taskList.Find((x) => { return x.type == subtype; });
			return t22.IsFinished();
		}
		return false;
	}

	public void AddTaskData(TaskType type, TaskData data) {
		switch(type) {
		case TaskType.BattleTask:
			battleTasks.Add(data);
			break;
		case TaskType.DailyTask:
			PlayerDataPrefs.GetSingleton().GetPlayerData().tasks.Add(data);
			break;
		case TaskType.FacebookInvite:
			PlayerDataPrefs.GetSingleton().GetPlayerData().tasks.Add(data);
			break;
		case TaskType.FacebookLike:
			PlayerDataPrefs.GetSingleton().GetPlayerData().tasks.Add(data);
			break;
		}
	}

	public void ClearTask(TaskType type) {
		switch(type) {
		case TaskType.BattleTask:
			battleTasks.Clear();
			break;
		case TaskType.DailyTask:
			PlayerDataPrefs.GetSingleton().GetPlayerData().tasks.Clear();
			break;
		}
	}

	public void CheckBattleTask() {	
		// The loop index is passed as the cottage task index, so battleTasks must follow the
		// cottage's task order; afterwards the star total is posted to the ranking and the list is
		// cleared.
		for(int i = 0; i < battleTasks.Count; i++) {
			if(battleTasks[i].IsFinished()) {
				ProxyManager.cottageGameDataProxy.CottageTaskSuccess(BattleManager.DifficultyMode, i);
			}
		}

		RankManager.Instance.PostStarScoreData(AccountManager.Instance.UserName, ProxyManager.cottageGameDataProxy.GetStarSumOfGame());
		battleTasks.Clear();
	}

	public void AddDailyTask(UNetPkg.TaskTemplate temp) {
		TaskData data = new TaskData(temp);
		PlayerDataPrefs.GetSingleton().GetPlayerData().tasks.Add(data);
	}
	/// <summary>
	/// index must be a valid slot in the player's task list.
	/// </summary>
	public void ReplaceDailyTask(UNetPkg.TaskTemplate temp, int index) {
		TaskData data = new TaskData(temp);
		PlayerDataPrefs.GetSingleton().GetPlayerData().tasks[index] = data;
	}



	/// <summary>
	/// Marks every battle task finished and reports each one, without posting stars or clearing the
	/// list.
	/// </summary>
	public void DebugCheckBattleTask() {	
		for(int i = 0; i < battleTasks.Count; i++) {
			if(battleTasks[i].DebugFinish()) {
				ProxyManager.cottageGameDataProxy.CottageTaskSuccess(BattleManager.DifficultyMode, i);
			}
		}
	}


	//achievement progress by task id; errorCode 1 when the player has no such achievement
	public TaskData GetTaskData(int taskId, out int errorCode) {
		TaskData data = achivements.Find((x) => { return x.taskId == taskId; });
		errorCode = data == null ? 1 : 0;
		return data;
	}

	public void GetReward(TaskData data) {
		// The reward comes from the achievement template; the achievement is marked GOT but not
		// saved here.
		UNetPkg.TaskTemplate temp = ProxyManager.achivementProxy.GetTemplateById(data.taskId);
		ProxyManager.playerDataProxy.GetReward(temp.Award);
		achivements.Find((x) => { return x.taskId == data.taskId; }).status = TaskStatus.GOT;
		MessageDispatcher.PostMessage(RSMessageType.AchievementGot);
	}

	/// <summary>
	/// 用于处理Facebook任务奖励
	/// </summary>
	public void GotTaskReward(int _taskId)
	{
		// Grants the task template's award, then marks every saved Facebook task with this id as
		// collected and saves.
		GetReward(_taskId);
		SaveTaskData(_taskId);
	}

	/// <summary>
	/// 发奖励
	/// </summary>
	/// <param name="_taskId"></param>
	void GetReward(int _taskId)
	{
		UNetPkg.TaskTemplate temp = ProxyManager.taskProxy.GetTemplateById(_taskId);
		ProxyManager.playerDataProxy.GetReward(temp.Award);
	}

	/// <summary>
	/// 存储已领取奖励的任务的数据记录
	/// </summary>
	/// <param name="_taskId"></param>
	void SaveTaskData(int _taskId)
	{
		PlayerDataPrefs.GetSingleton().GetPlayerData().facebookTasks.ForEach((t) =>
		{
			if(t.taskId == _taskId) {
				t.Get = true;
				t.status = TaskStatus.GOT;
			}
		});

		Utility.SaveData();
	}
}
