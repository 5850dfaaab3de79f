/// <summary>
/// Spring back data, monster table springback: "type,action,hurts boss" (type 0 = none, 1 = back to the boss; action -1 = the hurt action)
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
