/// <summary>
/// 弹回数据, 怪物表 springback: "类型,动作名,是否伤害boss" (0 = 不弹回, 1 = 弹回boss; 动作名 -1 = 播放受伤动作)
/// </summary>
public class SpringBackData
{
    public int Type;
    public string AnimationName = "-1";
    public bool BossHurt;

    public SpringBackData(string data)
    {
        string[] vals = data.Split(',');
        Type = int.Parse(vals[0]);
        if (vals.Length > 1)
        {
            AnimationName = vals[1];
        }
        if (vals.Length > 2)
        {
            BossHurt = vals[2] == "1";
        }
    }
}
