/// <summary>
/// Data of one beat point of a beat file
/// </summary>
public class BeatData
{
    public BEAT_TYPE Type;
    public float mTime;                     // beat time (seconds)
    public int mMonsterIndex;               // monster id (endless mode: monster category)
    public int mMonsterSkill;               // skill id
    public string Parent = string.Empty;    // spawn position reference
    public float CreateZoomFactor = 1f;
    public float ZoomFactor = 1f;
    public float Alpha = 1f;
    public int UDID;                        // shared by the beats of one monster
    /// <summary>
    /// In endless mode this holds a numeric audio id, which RandomGroup parses and replaces with a
    /// name.
    /// </summary>
    public string AudioHintName = string.Empty;
    /// <summary>
    /// The first field is an EXTRA_TYPE number, and each later field must parse as a number.
    /// </summary>
    public string ExtraData = string.Empty; // "type|param|param"
    public int ActionID;
    /// <summary>
    /// -1 matches the reader's default when the attribute is absent.
    /// </summary>
    public int AttackActionId = -1;
}
