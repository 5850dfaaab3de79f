/// <summary>
/// A scene skill
/// </summary>
[System.Serializable]
public class SkillInfor
{
    public int mSkillId;
    public SkillType mSkillType;
    public BeatType mSkillBeat;
}
