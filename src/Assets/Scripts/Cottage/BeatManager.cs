/*
 * A MonoBehaviour singleton that fires level beat events in step with the music. Each frame,
 * Update reads the FMOD timeline in milliseconds, converts it to seconds, and, depending on battle
 * state, dispatches every unchecked beat in mCottageBeats whose time has passed. Dispatch goes by
 * beat type: boss state changes, enemy spawns, sound hints or extra scene actions. Level data is
 * loaded by LoadCottageBeats into CurrentLevelBeat, and SectionIndex selects the section whose
 * random group fills mCottageBeats. Boss sections repeat by seeking the music back. Infinite mode
 * builds each group from FMOD marker callbacks instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Proto;

/// <summary>
/// 节拍管理
/// </summary>
public class BeatManager:MonoBehaviour
{
	public static readonly int DEFAULT_GROUP_BEAT_BPM = 16;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so GetSingleton returns null outside that span.
	/// </summary>
	static private BeatManager _instance = null;
	/// <summary>
	/// UI beat items registered through AddBeat; MakeFirstWarnning scans them in insertion order.
	/// </summary>
	private List<UIBeatItem> mBeats;
	/// <summary>
	/// All sections of the loaded level. Index 0 is handled specially: NextSection and Guide mode
	/// jump from 0 to 1, RepeatSection never repeats it, and infinite mode draws its groups from
	/// it.
	/// </summary>
	public LevelBeat CurrentLevelBeat = null;
	
	/// <summary>
	/// Replaced as a whole whenever a section or segment changes. It is set to null when a section
	/// yields no group, which UpdateBeats and CalcMonsterAmount treat as empty.
	/// </summary>
	public List<BeatInfo> mCottageBeats = null;	//指挥官中的节拍
	public float mCottageLength;
	
	public int SectionIndex;	//小节的索引
	public List<List<BeatInfo>> InfiniteBeatList = null; //无尽模式的随机节拍
	public int SectionLoop;	//小节的重复遍数
	
	public bool mActiveBeatShow = false;
	
	
	private bool operate;
	private int beatIndex;
	
	private bool bStopCount = false;
	
	/// <summary>
	/// Seconds. Update derives it from TimeLinePos / 1000, and RepeatSection overwrites it with the
	/// section start right after seeking.
	/// </summary>
	public float MusicTimeLinePosition;
	public int TimeLinePos;
	/// <summary>
	/// Set after RepeatSection seeks the music. Update then fires nothing until
	/// Utility.CompareFloatEquals, with tolerance 1, matches the reported position to the section
	/// start. This keeps a stale pre-seek position from marking the freshly reset beats as passed.
	/// </summary>
	private bool WaitRepeatTimeLine;
	
	public int CottageType;
	public float ParameterIntensity;
	
	public bool UpdateNextSection;
	
	//FPS
	public float FPSTime;
	public int FPS;
	
	public bool StopUpdate = false;
	/// <summary>
	/// Whole-number BPM taken from the last FMOD marker. In infinite state it is passed to hint
	/// sounds for monster index 214.
	/// </summary>
	public int InfiniteBPM = 0;
	
	//debug
	//需要Debug的情况下设置为true
	public bool DebugInfinite;
	/// <summary>
	/// Used in RandomGroup. When DebugInfinite is true, the counter is still reset at the
	/// threshold, but InfiniteLevel stays fixed.
	/// </summary>
	public int DebugIfniniteGroupId = 1;
	/// <summary>
	/// Compared with the current level's threshold in RandomGroup and reset to zero once it is
	/// reached.
	/// </summary>
	public int RandomGroupCount;//记录随机到过的组数量
	/// <summary>
	/// Index into section 0's infinite thresholds; RandomGroup never lets it exceed
	/// InfiniteLevelLength - 1.
	/// </summary>
	public int InfiniteLevel;//识别在无尽模式中的等级
	
	static public BeatManager GetSingleton()
	{
		return BeatManager._instance;
	}
	
	static public bool IsInitialized()
	{
		return BeatManager._instance != null;
	}
	
	private int CheckedBeatCount = 0;
	private int MonsterId;
	
	private void Awake()
	{
		// Other managers reach this object through GetSingleton, so the lists must exist before
		// any of them call in.
		_instance = this;
		
		mBeats = new List<UIBeatItem>();
		
		mCottageBeats = new List<BeatInfo>();
		CurrentLevelBeat = new LevelBeat();
		
		InfiniteBeatList = new List<List<BeatInfo>>();
	}

	void OnDestroy()
	{
		// The shared beat reader is torn down together with this manager.
		BeatReader.GetInstance().Destroy();
		
		_instance = null;
	}
	
	public void AddBeat(UIBeatItem item)
	{
		mBeats.Add(item);
	}
	public void RemoveBeat(UIBeatItem item)
	{
		mBeats.Remove(item);
	}
	public void Clear()
	{
		mBeats.Clear();
	}
	
	
	//给最近的一个击打目标-1个间隔的时间,用于音效的预播放与视觉效果的显示
	public void MakeFirstWarnning()
	{
		// Only the first item in Appear state is promoted to Warnning; later ones wait for later
		// calls.
		if (mBeats.Count <= 0)
		{
			return;
		}
		
		for (int i = 0; i< mBeats.Count; i++)
		{
			if (mBeats[i].CheckState(BeatState.Appear))
			{
				mBeats[i].SetState(BeatState.Warnning);
				break;
			}
		}
	}
	
	public bool ShowGuideReminder()
	{
		return CurrentLevelBeat.GuideReminder;
	}
	
	/// <summary>
	/// 增加一次小节的循环，次数在SectionBeat.xml中配置
	/// 低于配置循环次数，Boss闪烁，等待玩家继续攻击，如果超过循环次数，
	/// </summary>
	public void AddSectionLoop()
	{
		// A null section is ignored. The count raised here is what LoopComplete later checks in
		// IsCompleteSection and RepeatSection.
		SectionBeat section = CurrentLevelBeat.GetItem(SectionIndex);
		if (section != null)
			section.AddLoopCount();
	}
	
	//进入小节
	public void NextSection(bool forceComplete = false)
	{
		// Leaving section 0 needs no completion check. Other sections advance only when complete
		// or forced, and never past the last one: with Count 4, SectionIndex 3 stays at 3.
		if(SectionIndex == 0)
		{
			SectionIndex = 1;
			UpdateCottageBeats(SectionIndex);
		}
		else if(IsCompleteSection() || forceComplete )
		{
			int Count = CurrentLevelBeat.Count();
			if (SectionIndex < Count - 1)
			{
				SectionIndex ++;
				UpdateCottageBeats(SectionIndex);
				Debug.Log("new section!!!!");
			}
		}
		else
		{
		}
	}
	
	public bool IsLastOneMonster()
	{
		// Counts unchecked C beats, which are the spawn beats, and returns true only when none
		// remain. In Boss and Infinite states it always returns false.
		if(BattleManager.GetSingleton().GetBattleState()== BattleState.Boss||BattleManager.GetSingleton().GetBattleState()== BattleState.Infinite)
			return false;
		//最后一个小怪是否已创建
		if(!BattleManager.GetSingleton().IsAllowCheckLastOneMonster() )
			return false;
		int MonsterEventCount = 0;
		for (int i = 0; i < mCottageBeats.Count; i++)
		{
			BeatInfo beatInfo = mCottageBeats[i];
			if (beatInfo.Data.Type == BEAT_TYPE.C && beatInfo.Checked==false)
			{
					MonsterEventCount++;
			}				
		}
		
		if(MonsterEventCount == 0)	//最后一只
			return true;
		else
			return false;
	}
	
	public bool IsCompleteSection()
	{
		SectionBeat section = CurrentLevelBeat.GetItem(SectionIndex);
		if (section != null)
		{
			// Both conditions must hold: with BossHp 500 and the boss at 480 HP, the result is
			// still false until the loops are complete.
			float currentHP = GetBoss().mActorInfor.mHp;
			bool loopCompleted = section.LoopComplete();
			return ( currentHP < section.BossHp ) && section.LoopComplete();
		}
		return false;
	}
	
	public void UpdateNextCottageBeats()
	{
		// The increment happens even if UpdateCottageBeats then ignores the index for being past
		// the last section.
		SectionIndex++;
		UpdateCottageBeats(SectionIndex);
	}
	
	//Random Generate one section as cottagebeats
	public void UpdateCottageBeats(int index)
	{
		// An index past the last section leaves everything unchanged, including the BPM.
		int Count = CurrentLevelBeat.Count();
		if (index > Count - 1)
		{
			return ;
		}
		
		SectionBeat Section = CurrentLevelBeat.GetItem(index);
		GroupBeat GroupItem = Section.GetRandomItem();
		
		// BPM and actor speeds are applied before the beats are swapped. The list is nulled first,
		// so a section without a group leaves no beats and CalcMonsterAmount zeroes the counts.
		BattleManager.GetSingleton().SectionBPM = Section.BPM;
		UpdateActorTimeLine(Section);
		mCottageBeats = null;
		if(GroupItem != null)
		{
			mCottageBeats = GroupItem.GetBeatsList();
			mCottageLength = GroupItem.BeatLength;
		}

		CalcMonsterAmount();
	}
	
	public void UpdateActorTimeLine(SectionBeat sectionBeat)
	{
		//变更操作英雄的AnimationSpeed
		BattleManager.GetSingleton().SectionBPM = sectionBeat.BPM;
		OperateManager.GetSingleton().UpdateHeroTimeLine();
		//变更监工的AnimationSpeed
		Monster commander = EnemyManager.GetSingleton().GetBoss();
		if (commander != null)
		{
			commander.SetTimeScale(BattleManager.GetSingleton().GetTimeScaleRatio());
		}
		
		int cottageType = ProxyManager.cottageGameDataProxy.CottageID;
	}
	
	public void UpdateActorTimeLine(float BPM)
	{
		//变更操作英雄的AnimationSpeed
		BattleManager.GetSingleton().SectionBPM = BPM;
		OperateManager.GetSingleton().UpdateHeroTimeLine();
		//变更监工的AnimationSpeed
		Monster commander = EnemyManager.GetSingleton().GetBoss();
		if (commander != null)
		{
			commander.SetTimeScale(BattleManager.GetSingleton().GetTimeScaleRatio());
		}
	}
	
	public void CalcMonsterAmount()
	{
		// Both counters are zeroed even when there are no beats. Otherwise each C beat counts
		// once: C, T, T, C gives 2.
		EnemyManager.GetSingleton().MonsterAmount = 0;
		EnemyManager.GetSingleton().RemovedMonsterAmount = 0;
		if (mCottageBeats == null || mCottageBeats.Count == 0)
		{
			return;
		}
		foreach (BeatInfo item in mCottageBeats)
		{
			if (item.Data.Type == BEAT_TYPE.C)
			{
				EnemyManager.GetSingleton().MonsterAmount++;
			}
		}
	}
	
	public bool IsLastOneBeat()
	{
		// An empty list counts as fully checked and returns true.
		int count = mCottageBeats.Count;
		for ( int i = 0; i < count; ++i )
			if (mCottageBeats[i].Checked == false)
				return false;
		return true;
	}
	
	public void RepeatSection()
	{
		if (SectionIndex != 0)
		{
			if (SectionIndex > CurrentLevelBeat.Count() - 1)
			{
				return;
			}
			SectionBeat currentSection = CurrentLevelBeat.GetItem(SectionIndex);
			// Once playback is past SectionEndTime and the loop count is not yet complete, a fresh
			// random group replaces the beats. Counts are recomputed, checked beats reset, and the
			// music seeked back.
			if (Utility.CompareFloatGreater(MusicTimeLinePosition,currentSection.SectionEndTime,0.0001f) && !currentSection.LoopComplete())
			{
				GroupBeat groupItem = currentSection.GetRandomItem();
				if (groupItem == null)
				{
					return;
				}
				mCottageBeats = groupItem.GetBeatsList();
				mCottageLength = groupItem.BeatLength;
				CalcMonsterAmount();
				ResetCottageBeats();
				// FMOD takes milliseconds: a start of 10.5 s becomes 10500. The position is set
				// locally too, so UpdateBeats in the same frame compares against the start, not
				// the old end.
				FMODAudioPlayer.SharedInstance().SetTimeLine((int)(currentSection.SectionStartTime * 1000));
				MusicTimeLinePosition = currentSection.SectionStartTime;
				Debug.Log("timeline");
				WaitRepeatTimeLine = true;
			}
		}
	}
	
	//TestCode
	public SectionStyle GetSectionStype()
	{
		// Reads section 0 only.
		return CurrentLevelBeat.GetItem(0).sectionStyle;
	}
	
	public void SetCottageBeats()
	{
		switch (BattleManager.GetSingleton().GetBattleMode())
		{
			case BattleMode.Common:
				break;
			case BattleMode.UnLimited:
				break;
			case BattleMode.Activity:
				break;
		}
	}
	
	//LoadBeatXml
	public IEnumerator LoadCottageBeats(string musicFile)
	{
		Debug.Log("file:"+ musicFile + ",CurrentLevelBeat:" + (CurrentLevelBeat == null) );
		yield return StartCoroutine( LoadBeats( musicFile , CurrentLevelBeat ) );
	}
	
	//获取节拍的时间
	private float GetBeatTime(string str)
	{
		// Parses the text before the first comma with invariant culture: "1.25,x" gives 1.25, and
		// text without a comma gives 0.
		int index = str.IndexOf(",");
		if(index>=0)
		{
			return float.Parse(str.Substring(0,index), System.Globalization.CultureInfo.InvariantCulture);
		}
		else
			return 0;
	}
	
	/// <summary>
	/// Comparison for List.Sort, ordering beats by ascending mTime.
	/// </summary>
	private int SortByBeatTime(BeatInfo a,BeatInfo b)
	{
		return a.Data.mTime.CompareTo(b.Data.mTime);
	}
	
	//Read All Beats from XML
	private IEnumerator LoadBeats( string music , LevelBeat levelBeat)
	{
		// The file name is a comma-separated list indexed by difficulty: "a,b,c" with mode 1 loads
		// "b.xml".
		string [] split = music.Split(',');
		music = split [(int)BattleManager.DifficultyMode];
		// The third argument is true unless ResHotUpdateManager.LOAD_FROM_STREAMINGASSETS is set.
		yield return StartCoroutine( BeatReader.GetInstance().ReadBeatFile( music + ".xml" , levelBeat, ResHotUpdateManager.LOAD_FROM_STREAMINGASSETS ? false : true) );
	}
	
	public void SwitchBattleState()
	{
		if (BattleManager.GetSingleton().GetBattleState() == BattleState.Boss)
		{
		}
		else
		{
		}
	}
	
	public void StartBeatMusic(bool start)
	{
		mActiveBeatShow = start;
	}
	public float GetTimeLinePosition()
    {
        return (MusicTimeLinePosition);
    }
	
	public void StopCounter(bool stop)
	{
		bStopCount = stop;
	}
	
	private void Update()
	{
		// Any of three flags halts beat processing: StartBeatMusic, StopCounter or StopUpdate.
		if (!mActiveBeatShow)
		{	
			return;
		}
		
		if (bStopCount)
		{
			return;
		}
		
		if (StopUpdate)
		{
			return;
		}
		
		FMODAudioPlayer.SharedInstance().GetTimeLine(out TimeLinePos);
		//当前音频时间点
		MusicTimeLinePosition = TimeLinePos / 1000f;
		
		DebugInfoWindow.GetInstance().DebugFloat = MusicTimeLinePosition;
		
		if( WaitRepeatTimeLine )
		{
			SectionBeat currentSection = CurrentLevelBeat.GetItem(SectionIndex);
			// Beats stay frozen until the seek has taken effect.
			if( !Utility.CompareFloatEquals(MusicTimeLinePosition,currentSection.SectionStartTime,1f))
			{
				return;
			}
			
			WaitRepeatTimeLine = false;
		}
		
		BattleState bs = BattleManager.GetSingleton().GetBattleState();
		switch (bs)
		{
		case BattleState.Normal:
		case BattleState.TD:
		case BattleState.Jump:
		case BattleState.Festival:
		case BattleState.Blind:
			UpdateBeats();
			break;
		//精灵追逐模式
		case BattleState.Guide:
			// Reaching the end of section 0 starts a guide step and loads section 1. For sections
			// 1 and 2, only the guide step is started, and SectionIndex is left unchanged.
			UpdateBeats();
			if (Utility.CompareFloatGreater(MusicTimeLinePosition, CurrentLevelBeat.GetItem(SectionIndex).SectionEndTime,0.0001f))
			{
				if(SectionIndex == 0)
				{
					StartCoroutine(UIGuideGamePlay.GetSingleton().NextStep());
					
					SectionIndex = 1;
					UpdateCottageBeats(SectionIndex);
				}
				else if(SectionIndex == 1||SectionIndex == 2)
				{
					StartCoroutine(UIGuideGamePlay.GetSingleton().NextStep());
				}
			}
			break;
			//无尽模式,动态创建节拍物，以节拍器为索引
		case BattleState.Infinite:
			// True makes each fired beat restore its time, because infinite groups are rescaled on
			// every segment.
			UpdateBeats(true);
			break;
		case BattleState.Boss:
			//通过时间判断,以小节为单位来回复
			RepeatSection();
			UpdateBeats();
			if (Utility.CompareFloatGreater(MusicTimeLinePosition, CurrentLevelBeat.GetItem(SectionIndex).SectionEndTime,0.0001f))
			{
				NextSection();
			}
			break;
		}
	}
	
	public void RegisterMarkerEvent()
	{
		FMODAudioPlayer.SharedInstance().RegisterMarkerDelegate(MarkerCallBack);
		
	}
	
	public void InitRandomGroupCount()
	{
	}
	
	/// <summary>
	/// Needed so FMOD can call back into managed code on AOT platforms.
	/// </summary>
	[AOT.MonoPInvokeCallback(typeof(FMODAudioPlayer.EventMarkerDelegate))]			
	public void MarkerCallBack(string name , int position)
	{
		Debug.Log("MarkerCallBack:::::name:"+name+ ",position:"+position);
		DebugInfoWindow.GetInstance().DebugString = "name:"+name+ ",position:"+position;

		// In guide levels, markers only rearm the checked beats of sections 1 to 3 so they replay.
		// BPM parsing is skipped entirely.
		if (ProxyManager.cottageGameDataProxy.IsGuideLevel())
		{
			switch(SectionIndex)
			{
				default:
					break;
				//guide
				case 1:
				case 2:
					BeatManager.GetSingleton().ResetCottageBeats();
					break;
					
				case 3:	//微试炼
					BeatManager.GetSingleton().ResetCottageBeats();
					break;
			}

			return;
		}
		
		// Marker names are "<kind> <bpm>": "Segment 128" gives BPM 128 and a new group starting at
		// position / 1000 seconds. Names with fewer than two words are ignored, and any named kind
		// still updates the BPM and actor speeds.
		string [] strarr = name.Split(' ');
		
		if (strarr.Length<2)
		{
			return ;
		}
		
		float bpm = float.Parse(strarr[1], System.Globalization.CultureInfo.InvariantCulture);

		InfiniteBPM = (int)bpm;
		BeatManager.GetSingleton().UpdateActorTimeLine(bpm);	//修改动画播放速率
		UIBattleMain.GetSingleton().UpdateHPTweener();
		
        float segmentBeginTime = position / 1000f;
		
		switch(strarr[0])
		{
		case "BPM":
			
			break;
		case "Segment":
			RandomGroup(bpm,segmentBeginTime);
			break;
		}
	}
	
	/// <summary>
	/// 无尽模式的刷怪规则
	/// </summary>
	/// <param name="SegmentBeginTime">小节开始时间</param>
	private void RandomGroup(float BPM,float segmentBeginTime)
	{
		SectionBeat section = CurrentLevelBeat.GetItem(0);
		
		// Infinite groups always come from section 0, picked by the current InfiniteLevel.
		GroupBeat groupItem = section.GetRandomItemInInfiniteBeats(InfiniteLevel);
		
		Debug.Log("infiniteLevel+++++++" + InfiniteLevel);
		// For a segment starting at 30 s, the length becomes 30 plus
		// GameDefine.INFINITE_BEATS_LENGTH.
		mCottageLength = segmentBeginTime+GameDefine.INFINITE_BEATS_LENGTH;
		
		for (int i = 0, Count = groupItem.Count();i < Count;i++)
		{
			//NO.重置单节拍
			groupItem.GetItem(i).ReStoreTime();
			groupItem.GetItem(i).Reset();
			groupItem.GetItem(i).SetTimeByTempo(BPM);
			groupItem.GetItem(i).AddTimeOffset(segmentBeginTime);
		}
		
		mCottageBeats = groupItem.GetBeatsList();
		int amount = mCottageBeats.Count;
		// Only in Infinite state, each chain beginning beat has its category index mapped to a
		// monster id and its numeric AudioHintName turned into a name. The inner loop advances i:
		// for C0, T1, T2, C3, the T beats inherit the id and get names, C3 inherits the id only,
		// and the outer loop resumes after C3.
		if(BattleManager.GetSingleton().GetBattleState()== BattleState.Infinite)
		for(int i = 0;i < mCottageBeats.Count;i++)
		{
			//monsterid
			BeatInfo tempBeat = mCottageBeats[i];
			tempBeat.Data.mMonsterIndex = EnemyManager.GetSingleton().GetMonsterIdByCategoryList(tempBeat.Data.mMonsterIndex);
			EnemyManager.GetSingleton().AddMonsterAudioPool(tempBeat.Data.mMonsterIndex);
			//taunt
			tempBeat.Data.AudioHintName = GetMonsterAudioName(tempBeat.Data.mMonsterIndex , int.Parse(tempBeat.Data.AudioHintName));
			while(true)
			{
				BeatInfo tempBeat2 = mCottageBeats[++i];
				tempBeat2.Data.mMonsterIndex = tempBeat.Data.mMonsterIndex;
				if(tempBeat2.Data.Type == BEAT_TYPE.C)
					break;
				else
					tempBeat2.Data.AudioHintName = GetMonsterAudioName(tempBeat2.Data.mMonsterIndex , int.Parse(tempBeat2.Data.AudioHintName));
			}
		}
		
		//calculate  next group level
		if(RandomGroupCount >= section.InfiniteLevelReachCountNeed[InfiniteLevel])
		{
			RandomGroupCount = 0;
			if(!DebugInfinite)
			{
				InfiniteLevel++;
				if(InfiniteLevel >= section.InfiniteLevelLength - 1)
					InfiniteLevel = section.InfiniteLevelLength - 1;
			}
		}
	}
	
	/// <summary>
	/// Gets the monster audio name.
	/// </summary>
	/// <returns>The monster audio name.</returns>
	/// <param name="monsterId">Monster identifier.</param>
	/// <param name="audioId">Audio identifier.</param>
	public string GetMonsterAudioName(int monsterId , int audioId)
	{
		return EnemyManager.GetSingleton().GetMonsterAudioName(monsterId , audioId);
	}
	
	/// <summary>
	/// 小节BOSS的处理
	/// </summary>
	/// <param name="info"></param>
	public void BossAppear(BeatInfo info)
	{
		Monster monster = EnemyManager.GetSingleton().GetBoss();
		// The triggering beat travels into the Appear state as its argument.
		monster.SetState(EnumActorState.Appear,EnumActorSubState.None,false,new object[]{info});
	}
	
	public Monster GetBoss()
	{
		return EnemyManager.GetSingleton().GetBoss();
	}
	
	public COMMANDER_ACTION GetCommanderActionByMonsterId(int monsterId)
	{
		// Attack beats map to LAND, fly beats to FLY, and every other type to NONE.
		MonsterBeatGameData gameData = (MonsterBeatGameData)EnemyManager.GetSingleton().GetMonsterBeatType(monsterId);
		
		switch(gameData)
		{
			case MonsterBeatGameData.ATTACK_BEAT:
				return COMMANDER_ACTION.LAND;
			case MonsterBeatGameData.FLY_BEAT:
				return COMMANDER_ACTION.FLY;
			default:
				return COMMANDER_ACTION.NONE;
		}
	}
	
	//Update Beats
	private void UpdateBeats(bool infinite = false)
	{
		// Scans the whole list every frame. A beat fires once its time is less than the position,
		// within 0.0001. After a frame hitch, several beats fire in the same frame, in list order.
		if (mCottageBeats == null || mCottageBeats.Count == 0)
		{
			return;
		}
		
		for (int i = 0; i < mCottageBeats.Count; i++)
		{
			BeatInfo beatInfo = mCottageBeats[i];
			if (Utility.CompareFloatLess(beatInfo.Data.mTime, MusicTimeLinePosition,0.0001f) && beatInfo.Checked == false)
			{
				
				
				CheckedBeatCount++;
				
				switch (beatInfo.Data.Type)
				{
					case BEAT_TYPE.BA:
						EnemyManager.GetSingleton().GetBoss().SetState(EnumActorState.Action,EnumActorSubState.None,false,new object[]{beatInfo});
						FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, true , false , false , 120f);
						break;
					//-------------------
					case BEAT_TYPE.M:
						
						TDActorManager.GetSingleton().PlayTDCommanderAction(GetCommanderActionByMonsterId(beatInfo.Data.mMonsterIndex));
						break;
					case BEAT_TYPE.EX:
						DoExtraBeatPoint(beatInfo.Data.ExtraData);
						break;
						//-------------------
					case BEAT_TYPE.C:
							int monsterId = beatInfo.Data.mMonsterIndex;
							
							// The countdown id shows the guide reminder instead of spawning a
							// soldier.
							if(monsterId == GameDefine.ENEMY_ID_COUNTDOWN)
							{
								StartCoroutine(UIGuideGamePlay.GetSingleton().ShowGuideReminder());
							}
							else
							{
								EnemyManager.GetSingleton().CreateEnemyWithInterval(
									ActorType.Soldier,
									beatInfo.Data.mMonsterIndex,
									(BeatType)beatInfo.Data.mMonsterSkill,
									null,
									beatInfo.MoveInterval,
									beatInfo.AttackTime,
									beatInfo.OneBeatTime,
									beatInfo.Data.mMonsterSkill,
									beatInfo.Data.Parent,
									beatInfo.Data.CreateZoomFactor,
									beatInfo.Data.UDID
									);
							}
						break;
					//-----------------------
					case BEAT_TYPE.BC:
						GetBoss().SetState(EnumActorState.Run,EnumActorSubState.None,false,new object[]{beatInfo});
						break;
						//-------------------
					case BEAT_TYPE.Q:
					
						if(beatInfo.Data.AudioHintName!=string.Empty)
						{
							Debug.Log("CurrentLevelBeat.GetItem(0).BPM:"+CurrentLevelBeat.GetItem(0).BPM);
							// Monster index 214 passes true and the section-0 BPM; every other
							// hint passes false and 120.
							if(beatInfo.Data.mMonsterIndex == 214)
								FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, true , false , true , CurrentLevelBeat.GetItem(0).BPM);
							else
								FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, true , false , false , 120f);
						}
						break;
					
					case BEAT_TYPE.T:
					case BEAT_TYPE.BT:
						DebugInfoWindow.GetInstance().DebugString = string.Empty;
						DebugInfoWindow.GetInstance().DebugString += beatInfo.Data.mTime;
						
						if(beatInfo.Data.AudioHintName!=string.Empty)
						{
							if(BattleManager.GetSingleton().CottageBattleState == BattleState.Infinite)		//无尽模式
							{
								if(beatInfo.Data.mMonsterIndex == 214)
									FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, true , false , true , InfiniteBPM);
								else
									FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, true , false , false , 120f);
							}
							else
							{
								if(beatInfo.Data.mMonsterIndex == 214)
									FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, true , false , true , CurrentLevelBeat.GetItem(0).BPM);
								else if(beatInfo.Data.mMonsterIndex == GameDefine.ENEMY_ID_COUNTDOWN)
									FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, true , true , false , 120f);
								else
									FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, true , false , false , 120f);
							}
						}
						
						// Only a ZoomFactor other than 1 updates alpha and scale of the monster
						// found by UDID; a missing monster is skipped.
						if(beatInfo.Data.ZoomFactor != 1)
						{
							Monster monster = EnemyManager.GetSingleton().FindMonsterByUDID(beatInfo.Data.UDID);
							
							if(monster != null)
							{
								monster.SetAlpha(beatInfo.Data.Alpha);
								monster.SetScale(beatInfo.Data.ZoomFactor);
							}
						}
						
						//给当前节拍的实例判断，是否增加可击打的动画提示
						{
							if(ShowGuideReminder())
							{
								Monster monster = EnemyManager.GetSingleton().FindMonsterByUDID(beatInfo.Data.UDID);
								
								if(monster != null)
									monster.ShowGuideReminder();
							}
						}
						break;
						//-----------------------
					case BEAT_TYPE.D:
						break;
					case BEAT_TYPE.B:
						FMODAudioPlayer.SharedInstance().PlaySoundEffect(beatInfo.Data.AudioHintName, false, false, false ,120f);
						
						BossAppear(beatInfo);
						break;
				}
				
				
				if(infinite)
					beatInfo.ReStoreTime();
				
				// Marked after dispatch, so a beat fires at most once until ResetCottageBeats or a
				// new list rearms it.
				beatInfo.Checked = true;
			}
		}
	}
	
	public void ResetCottageBeats()
	{
		// Only checked beats are reset; pending ones keep their state.
		for(int i = 0; i < mCottageBeats.Count; i ++)
		{
			if(mCottageBeats[i].Checked)
				mCottageBeats[i].Reset();
		}
	}
	public void CheckedCottageBeats()
	{
		for(int i = 0; i < mCottageBeats.Count; i ++)
		{
			// Marks every beat as handled, so UpdateBeats fires none of the rest.
			mCottageBeats[i].Checked = true;
		}
	}
	
	public void DoExtraBeatPoint(string data)
	{
		// Data is "type|a|b": "5|0.3|1.5" shakes the cameras at intensity 0.3 for 1.5. Fields
		// after the type are parsed only by cases that use them.
		string [] splits = data.Split('|');
		int type = int.Parse(splits[0]);
		
		switch((EXTRA_TYPE)type)
		{
			case EXTRA_TYPE.SCENE_EFFECT:
				//name + Time
				int sceneEffectId = int.Parse(splits[1]);
				float sceneDuration = float.Parse(splits[2], System.Globalization.CultureInfo.InvariantCulture);
				
				// The effect name table is read at id - 1, while the atmosphere audio table is
				// read at id itself.
				EffectManager.GetSingleton().CreateScenseEffect(GetSceneEffectNameById(sceneEffectId));
				FMODAudioPlayer.SharedInstance().PlaySoundEffect( GameDefine.AUDIO_EVENT_ATMOSPHERE[sceneEffectId] , true , false , false , 120f);
				// Runs independently, so the effect stops after the duration even if later beats
				// fire.
				StartCoroutine(UpdateSceneEffect(sceneDuration));
				break;
				
			case EXTRA_TYPE.JUMP:
				OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Jump,EnumActorSubState.None,false,new object[]{});
				CameraManager.GetSingleton().SetCameraMove();
				break;
				
			case EXTRA_TYPE.FREEZE_CAMERA:
				CameraManager.GetSingleton().PauseCameraMove();
				Hero hero = OperateManager.GetSingleton().GetHero();
				hero.SetDefaultAnimation(hero.mAnimation.DefaultIdle);
				break;

			case EXTRA_TYPE.SHAKE_CAMERA:
				//splits[1] intensity
				//splits[2] duration
				CameraManager.GetSingleton().ShakeCameras(float.Parse(splits[1], System.Globalization.CultureInfo.InvariantCulture),float.Parse(splits[2], System.Globalization.CultureInfo.InvariantCulture));
				break;

			case EXTRA_TYPE.FIREWORKS:
				MusicLightSceneManager.GetSingleton().Controller().ShowFireworks();
				break;
			
			case EXTRA_TYPE.INTERRUPT:
				GetBoss().SetState(EnumActorState.Interrupt,EnumActorSubState.None,false,new object[]{});
				break;
			
			case EXTRA_TYPE.BOSS_DEFINE1:
				GetBoss().SetState(EnumActorState.BossDefine,EnumActorSubState.None,false,new object[]{});
				break;
			
			case EXTRA_TYPE.BOSS_DEFINE2:
				GetBoss().SetState(EnumActorState.BossDefine1,EnumActorSubState.None,false,new object[]{});
				break;
			
			case EXTRA_TYPE.BOSS_DEFINE3:
				GetBoss().SetState(EnumActorState.BossDefine2,EnumActorSubState.None,false,new object[]{});
				break;
		}
	}
	
	public IEnumerator UpdateSceneEffect(float duration)
	{
		yield return new WaitForSeconds(duration);
		EffectManager.GetSingleton().StopScenseEffect();
	}
	
	public string GetSceneEffectNameById(int id)
	{
		return GameDefine.SCENE_EFFECT[id - 1];
	}
	
	public void ResetCounter()
	{
		// Going back to section 0 means the next NextSection call moves to section 1 without a
		// completion check.
		MusicTimeLinePosition = 0;
		beatIndex = 0;
		
		SectionIndex = 0;
	}
	//追加节拍事件
	public enum EXTRA_TYPE
	{
		/// <summary>
		/// Matches the leading integer of an EX beat's data; COMMANDER has no case in
		/// DoExtraBeatPoint, so it does nothing there.
		/// </summary>
		SCENE_EFFECT = 1,
		JUMP = 2,
		FREEZE_CAMERA = 3,
		COMMANDER = 4,
		SHAKE_CAMERA = 5,
		FIREWORKS = 6,
		INTERRUPT = 7,
		BOSS_DEFINE1 = 8,
		BOSS_DEFINE2 = 9,
		BOSS_DEFINE3 = 10
	}
}
