/// <summary>
/// A beat hint sound
/// </summary>
public class BeatHint
{
    public string Name;
    public float Time;
}
