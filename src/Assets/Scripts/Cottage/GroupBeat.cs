using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of beats in time order
/// </summary>
public class GroupBeat
{
    public float BeatLength;        // length of the group
    public int Level;               // endless mode level
    private List<BeatInfo> mBeats = new List<BeatInfo>();

    public void Add(BeatInfo info)
    {
        mBeats.Add(info);
    }

    /// <summary>
    /// Returns the list itself; adding to it adds to the group.
    /// </summary>
    public List<BeatInfo> GetBeatsList()
    {
        return mBeats;
    }

    public int Count()
    {
        return mBeats.Count;
    }

    public BeatInfo GetItem(int index)
    {
        // Throws for an index outside 0 to Count-1; no null is returned.
        return mBeats[index];
    }

    // checks that every monster category of the group has monsters
    public void DebugCheckMonster()
    {
        for (int i = 0; i < mBeats.Count; i++)
        {
            // Only type C beats need a monster category; other beats are not checked.
            if (mBeats[i].Data.Type == BEAT_TYPE.C && !EnemyManager.GetSingleton().MonsterCategoryList.ContainsKey(mBeats[i].Data.mMonsterIndex))
            {
                Debug.LogError("no monster of category:" + mBeats[i].Data.mMonsterIndex + ",time:" + mBeats[i].Data.mTime);
            }
        }
    }
}
