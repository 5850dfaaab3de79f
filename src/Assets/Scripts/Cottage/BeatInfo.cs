/// <summary>
/// A beat point; its times can be recomputed for another tempo
/// </summary>
public class BeatInfo
{
    public BeatData Data;
    public bool Checked;            // already handled
    public float MoveInterval;      // monster move time
    public float AttackTime;        // the monster starts attacking; the hit comes one beat later
    public float OneBeatTime;       // length of one beat

    private float mBPM;
    private float mOrgTime;
    private float mOrgMoveInterval;
    private float mOrgAttackTime;
    private float mOrgOneBeatTime;
    private int mOrgMonsterIndex;
    private string mOrgAudioHintName;

    public BeatInfo(BeatData data, float attackTime, float bpm)
    {
        Data = data;
        mBPM = bpm;
        // For example, 120 BPM gives 0.5 s per beat.
        OneBeatTime = 60f / bpm;
        AttackTime = attackTime;
        // The move ends a fifth of a beat before the attack. With mTime 2, AttackTime 4 and 120
        // BPM, that is 4 - 2 - 0.1 = 1.9 s.
        MoveInterval = attackTime - data.mTime - OneBeatTime / 5;
        mOrgTime = data.mTime;
        mOrgMoveInterval = MoveInterval;
        mOrgAttackTime = AttackTime;
        mOrgOneBeatTime = OneBeatTime;
        mOrgMonsterIndex = data.mMonsterIndex;
        mOrgAudioHintName = data.AudioHintName;
    }

    // not handled again; back to the configured monster (the endless mode swaps in a real one)
    public void Reset()
    {
        Checked = false;
        // Times are left as they are; ReStoreTime handles those.
        Data.mMonsterIndex = mOrgMonsterIndex;
        Data.AudioHintName = mOrgAudioHintName;
    }

    // back to the configured times
    public void ReStoreTime()
    {
        Data.mTime = mOrgTime;
        MoveInterval = mOrgMoveInterval;
        AttackTime = mOrgAttackTime;
        OneBeatTime = mOrgOneBeatTime;
    }

    // times for another tempo
    public void SetTimeByTempo(float bpm)
    {
        // The ratio is taken against the load tempo but applied to the current values, so call
        // ReStoreTime first or scaling compounds.
        float ratio = mBPM / bpm;
        Data.mTime *= ratio;
        MoveInterval *= ratio;
        AttackTime *= ratio;
        OneBeatTime *= ratio;
    }

    public void AddTimeOffset(float offset)
    {
        // MoveInterval and OneBeatTime are durations, so only the absolute times shift.
        Data.mTime += offset;
        AttackTime += offset;
    }
}
