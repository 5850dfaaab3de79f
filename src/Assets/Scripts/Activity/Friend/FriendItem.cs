/*
 * Holds one friend's data and shows it as a list row with two buttons, one to ask that friend for
 * power and one to send power. Each button acts only while its status is 0, then marks both the
 * row and its data object as used and turns black.
 */
using UnityEngine;

public class FriendItemData
{
    public string Id;
    public string Name;

    public int ResStatus;
    public int HelpStatus;

    public int AccountType;
  
}

public class FriendItem : MonoBehaviour
{
    public UILabel name;
    public UIButton btn_request;
    public UISprite spr_btnRequest;
    public UIButton btn_help;
    public UISprite spr_btnHelp;
    public FriendItemData friendItemData;
    //othersideResourceStatus
    int resStatus;
    public int ResStatus
    {
        get { return resStatus; }
        set
        {
            // Recolors only on a change, so setting 0 on a fresh row (field already 0) leaves the
            // sprite's prefab color.
            if (resStatus != value)
            {
                resStatus=value;
                spr_btnRequest.color = resStatus==0? Color.white : Color.black;
            }
        }
    }
    int helpStatus;
    public int HelpStatus
    {
        get { return helpStatus; }
        set
        {
            if (helpStatus != value)
            {
                helpStatus = value;
                spr_btnHelp.color = helpStatus == 0 ? Color.white : Color.black;
            }
        }
    }

    void Awake()
    {
        EventDelegate.Add(btn_request.onClick, OnBtnRequestClick);
        EventDelegate.Add(btn_help.onClick, OnBtnHelpClick);
        
    }
    public void SetData(FriendItemData _friendItemData)
    {
        friendItemData = _friendItemData;
        ResStatus = friendItemData.ResStatus;
        HelpStatus = friendItemData.HelpStatus;
        InitFriendItemUI();

    }

    void InitFriendItemUI()
    {
        name.text = friendItemData.Name;
    }
    void OnBtnRequestClick()
    {
        if (ResStatus == 0 )
        {
            FriendManager.Instance.AskPower(friendItemData.Id);
            // Written to the data object too, so rebinding the same FriendItemData later keeps the
            // button marked as used.
            friendItemData.ResStatus = 1;
            ResStatus = 1;
        }
    }

    void OnBtnHelpClick()
    {
        if (HelpStatus == 0)
        {

            FriendManager.Instance.SendPower(friendItemData.Id);
            friendItemData.HelpStatus = 1;
            HelpStatus = 1;
        }
    }
}
