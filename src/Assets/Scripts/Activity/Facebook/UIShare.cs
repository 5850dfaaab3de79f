/*
 * Runs the Facebook share panel. The copy-link and share buttons hand off to FaceBookManager, and
 * sharing asks for login first when needed. The claim button opens the share gift bag for the
 * share task read in Awake. The claim button's color is refreshed on enable and on each
 * FBShareLink message.
 */
using UnityEngine;

public class UIShare:MonoBehaviour
{
    public UIButton btn_CopyLink, btn_fbShare, btn_GetReward;
    BoxCollider col_GetRewardBtn;
    UISprite spr_GetRewardBtn;
    UNetPkg.TaskTemplate shareTaskData;
    void Awake()
    {
        shareTaskData = ProxyManager.taskGameDataProxy.FacebookShareMission;
        col_GetRewardBtn = btn_GetReward.GetComponent<BoxCollider>();
        spr_GetRewardBtn = btn_GetReward.GetComponent<UISprite>();

        EventDelegate.Add(btn_CopyLink.onClick, OnCopyLink);
        EventDelegate.Add(btn_fbShare.onClick, OnfbShare);
        EventDelegate.Add(btn_GetReward.onClick, OnGetReward);
        MessageDispatcher.AddObserver(UpdateSprite, RSMessageType.FBShareLink);
    }
    void OnEnable()
    {
        UpdateSprite();
    }

    void OnCopyLink()
    {
        FaceBookManager.Instance.ShareLinkToThirdPartyBoard();
    }

    void OnfbShare()
    {
        if (FaceBookManager.Instance.IsLoggedIn())
        {
            FaceBookManager.Instance.ShareLink();
        }
        else
        {
            FaceBookManager.Instance.Login();
        }
    }

    void OnGetReward()
    {
        GiftBagManager.Instance.ShowShareGiftBag(shareTaskData);
    }

    void UpdateSprite()
    {
        // White only when the link was shared and the reward is not yet claimed; gray in every
        // other case.
        if (ProxyManager.playerDataProxy.IsFacebookShare()
            && !ProxyManager.playerDataProxy.IsGotFacebookShareReward())
        {
            spr_GetRewardBtn.color = Color.white;
        }
        else
        {
            spr_GetRewardBtn.color = Color.gray;
        }
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(UpdateSprite, RSMessageType.FBShareLink);
    }

}
