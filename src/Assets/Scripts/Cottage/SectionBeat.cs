/*
 * Keeps a section's regular groups in one list, picked at random. Endless-mode groups are kept in
 * buckets indexed by their Level. AddLoopCount and LoopComplete count repeats against LoopCount.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A section: beat groups to pick from at random
/// </summary>
public class SectionBeat
{
    public float BPM;
    public int BossHp;                  // the section is done when the boss hp is below this
    public float SectionStartTime;
    public float SectionEndTime;
    public SectionStyle sectionStyle;
    public int LoopCount;               // times the section repeats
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
        // Pads with empty lists until index Level exists; a first group of Level 2 creates buckets
        // 0, 1 and 2, leaving 0 and 1 empty.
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
        // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can
        // come back.
        return GroupBeatsList[Random.Range(0, GroupBeatsList.Count)];
    }

    public GroupBeat GetRandomItemInInfiniteBeats(int level)
    {
        List<GroupBeat> groups = InfiniteGroupBeatsList[level];
        // In debug mode a fixed group index from BeatManager replaces the random pick.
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
        // With LoopCount 0 this is true even before any AddLoopCount.
        return mLoop >= LoopCount;
    }
}
