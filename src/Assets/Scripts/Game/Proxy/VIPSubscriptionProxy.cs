/*
 * Looks up subscription templates by scanning the inherited list in order. It returns the first
 * record whose ID matches, or null when none matches or the list is empty.
 */
using UNetPkg;

public class VIPSubscriptionProxy : FrontTemplateProxy<VIPSubscriptionTemplate>
{
    public VIPSubscriptionProxy() : base("VIPSubscriptionTemplate")
    {
    }
    /// <summary>
    /// Gets the template by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public VIPSubscriptionTemplate GetTemplateById(int id)
    {
        for (int i = 0; i < this.mData.Count; ++i)
        {
            if (this.mData[i].ID == id)
            {
                return this.mData[i];
            }
        }

        return null;
    }
}
