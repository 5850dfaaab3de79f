/// <summary>
/// Like row: shows the facebook_001 description and, after recoloring its button, opens the like
/// gift bag.
/// </summary>
public class UILikeItem:UIFacebookItemBase
{
    public override void OnGetAward()
    {
        base.OnGetAward();

        GiftBagManager.Instance.ShowFacebookLikeGiftBag(taskData);
    }

    public override TEXT_DEFINES.ID DescriptionId
    {
        get
        {
            return TEXT_DEFINES.ID.facebook_001;
        }          
    }
}
