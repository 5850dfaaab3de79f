/// <summary>
/// 场景技能信息
/// </summary>
public class SkillInfor
{
    public int mSkillId;
    public SkillType mSkillType;
    public BeatType mSkillBeat;
}
