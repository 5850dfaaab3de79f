/*
 * Holds a level's sections in file order; BeatReader clears and refills it. GetItem returns null
 * instead of throwing for an out-of-range index, such as index 3 of three sections.
 */
using System.Collections.Generic;

/// <summary>
/// The beats of a level
/// </summary>
public class LevelBeat
{
    public bool GuideReminder;          // show the guide reminders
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
