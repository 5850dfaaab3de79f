/// <summary>
/// Invite row: shows the facebook_002 description and, after recoloring its button, opens the
/// invite gift bag.
/// </summary>
public class UIInviteItem:UIFacebookItemBase
{
    public override void OnGetAward()
    {
        base.OnGetAward();

        GiftBagManager.Instance.ShowFacebookInviteGiftBag(taskData);
    }

    public override TEXT_DEFINES.ID DescriptionId
    {
        get
        {
            return TEXT_DEFINES.ID.facebook_002;
        }          
    }
}
