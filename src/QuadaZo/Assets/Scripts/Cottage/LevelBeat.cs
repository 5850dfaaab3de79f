using System.Collections.Generic;

/// <summary>
/// 一个关卡的节拍数据
/// </summary>
public class LevelBeat
{
    public bool GuideReminder;          // 显示引导提示
    private List<SectionBeat> mSections = new List<SectionBeat>();

    public void Add(SectionBeat section)
    {
        mSections.Add(section);
    }

    public void Clear()
    {
        mSections.Clear();
    }

    public int Count()
    {
        return mSections.Count;
    }

    public SectionBeat GetItem(int index)
    {
        if (index < 0 || index >= mSections.Count)
        {
            return null;
        }
        return mSections[index];
    }
}
