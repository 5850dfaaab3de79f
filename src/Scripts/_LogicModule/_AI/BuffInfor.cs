/// <summary>
/// A buff at work
/// </summary>
public class BuffInfor
{
    public int mBuffId;
    public Buffer_Type mBuffType;
    public float mBuffValue;
    public float mBuffTime;         // time left

    /// <summary>
    /// The constructor and Reset fill every field from the template, so an existing instance can
    /// take a new buff through Reset.
    /// </summary>
    public BuffInfor(UNetPkg.BuffTemplate template, float buffeffect)
    {
        Reset(template, buffeffect);
    }

    public void Reset(UNetPkg.BuffTemplate template, float buffeffect)
    {
        mBuffId = template.Id;
        // Type is cast as is; a number outside 1–4 becomes an unnamed Buffer_Type value.
        mBuffType = (Buffer_Type)template.Type;
        mBuffValue = buffeffect;
        mBuffTime = template.Time;
    }
}
