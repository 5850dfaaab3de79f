/// <summary>
/// 节拍提示音
/// </summary>
public class BeatHint
{
    public string Name;
    public float Time;
}
