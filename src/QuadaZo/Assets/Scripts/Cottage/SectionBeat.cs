using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 小节: 多个可随机选择的节拍组
/// </summary>
public class SectionBeat
{
    public float BPM;
    public int BossHp;                  // boss 血量低于该值时小节完成
    public float SectionStartTime;
    public float SectionEndTime;
    public SectionStyle sectionStyle;
    public int LoopCount;               // 需要重复的遍数
    public int[] InfiniteLevelReachCountNeed;
    public List<GroupBeat> GroupBeatsList = new List<GroupBeat>();
    public List<List<GroupBeat>> InfiniteGroupBeatsList = new List<List<GroupBeat>>();

    private int mLoop;

    public int InfiniteLevelLength
    {
        get { return InfiniteGroupBeatsList.Count; }
    }

    public void AddGroup(GroupBeat group, bool infinite)
    {
        if (!infinite)
        {
            GroupBeatsList.Add(group);
            return;
        }
        while (InfiniteGroupBeatsList.Count <= group.Level)
        {
            InfiniteGroupBeatsList.Add(new List<GroupBeat>());
        }
        InfiniteGroupBeatsList[group.Level].Add(group);
    }

    public GroupBeat GetRandomItem()
    {
        if (GroupBeatsList.Count == 0)
        {
            return null;
        }
        return GroupBeatsList[Random.Range(0, GroupBeatsList.Count)];
    }

    public GroupBeat GetRandomItemInInfiniteBeats(int level)
    {
        List<GroupBeat> groups = InfiniteGroupBeatsList[level];
        if (BeatManager.GetSingleton().DebugInfinite)
        {
            return groups[BeatManager.GetSingleton().DebugIfniniteGroupId];
        }
        return groups[Random.Range(0, groups.Count)];
    }

    public void AddLoopCount()
    {
        mLoop++;
    }

    public bool LoopComplete()
    {
        return mLoop >= LoopCount;
    }
}
