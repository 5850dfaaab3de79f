using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 节拍组: 一段按时间排列的节拍
/// </summary>
public class GroupBeat
{
    public float BeatLength;        // 组的时长
    public int Level;               // 无尽模式的难度等级
    private List<BeatInfo> mBeats = new List<BeatInfo>();

    public void Add(BeatInfo info)
    {
        mBeats.Add(info);
    }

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
        return mBeats[index];
    }

    // 检查组中的怪物类别是否都有怪物
    public void DebugCheckMonster()
    {
        for (int i = 0; i < mBeats.Count; i++)
        {
            if (mBeats[i].Data.Type == BEAT_TYPE.C && !EnemyManager.GetSingleton().MonsterCategoryList.ContainsKey(mBeats[i].Data.mMonsterIndex))
            {
                Debug.LogError("no monster of category:" + mBeats[i].Data.mMonsterIndex + ",time:" + mBeats[i].Data.mTime);
            }
        }
    }
}
