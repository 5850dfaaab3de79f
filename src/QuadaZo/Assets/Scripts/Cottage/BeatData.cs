/// <summary>
/// 节拍文件中一个节拍点的数据
/// </summary>
public class BeatData
{
    public BEAT_TYPE Type;
    public float mTime;                     // 节拍时间(秒)
    public int mMonsterIndex;               // 怪物ID (无尽模式为怪物类别)
    public int mMonsterSkill;               // 技能ID
    public string Parent = string.Empty;    // 出生位置参照
    public float CreateZoomFactor = 1f;
    public float ZoomFactor = 1f;
    public float Alpha = 1f;
    public int UDID;                        // 同一只怪物的节拍共用
    public string AudioHintName = string.Empty;
    public string ExtraData = string.Empty; // "类型|参数|参数"
    public int ActionID;
    public int AttackActionId = -1;
}
