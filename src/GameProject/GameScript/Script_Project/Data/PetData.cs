using System;

//a pet the player owns
[Serializable]
public class PetData
{
    /// <summary>
    /// Holds only the template id; no other pet state is kept here.
    /// </summary>
    public int tempalteid;

    public PetData(int tempalteid)
    {
        this.tempalteid = tempalteid;
    }
}
