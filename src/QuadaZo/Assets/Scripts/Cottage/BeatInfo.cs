/// <summary>
/// 节拍点, 时间可按节奏重新计算
/// </summary>
public class BeatInfo
{
    public BeatData Data;
    public bool Checked;            // 已经处理
    public float MoveInterval;      // 怪物移动时间
    public float AttackTime;        // 怪物进入攻击的时间, 之后一拍为击打点
    public float OneBeatTime;       // 一拍的时间

    private float mBPM;
    private float mOrgTime;
    private float mOrgMoveInterval;
    private float mOrgAttackTime;
    private float mOrgOneBeatTime;

    public BeatInfo(BeatData data, float attackTime, float bpm)
    {
        Data = data;
        mBPM = bpm;
        OneBeatTime = 60f / bpm;
        AttackTime = attackTime;
        MoveInterval = attackTime - data.mTime - OneBeatTime / 5;
        mOrgTime = data.mTime;
        mOrgMoveInterval = MoveInterval;
        mOrgAttackTime = AttackTime;
        mOrgOneBeatTime = OneBeatTime;
    }

    public void Reset()
    {
        Checked = false;
    }

    // 恢复配置的时间
    public void ReStoreTime()
    {
        Data.mTime = mOrgTime;
        MoveInterval = mOrgMoveInterval;
        AttackTime = mOrgAttackTime;
        OneBeatTime = mOrgOneBeatTime;
    }

    // 按新的节奏换算时间
    public void SetTimeByTempo(float bpm)
    {
        float ratio = mBPM / bpm;
        Data.mTime *= ratio;
        MoveInterval *= ratio;
        AttackTime *= ratio;
        OneBeatTime *= ratio;
    }

    public void AddTimeOffset(float offset)
    {
        Data.mTime += offset;
        AttackTime += offset;
    }
}
