/*
 * One event entry showing a chapter id, a localized title and a theme sprite taken from a cottage
 * template. Play records this entry's cottage id on the UIEvent singleton, then asks the player
 * data to show an incentivized ad for EventActivities. In the Windows or macOS editor it also
 * calls AdFinish directly, completing the flow with no ad shown.
 */
using UnityEngine;

public class UIEventItem : MonoBehaviour
{
    public UIButton Play;
    public AdButtonState FreeAdButtonState;
    public UILabel LabelChapterId;
    public UILabel LabelEventTitle;
    public UISprite SpritePanel;

    public int cottageId;
    
    void Start()
    {
        EventDelegate.Add(Play.onClick, OnClickPlay);
    }

    public void InitEventItem(UNetPkg.CottageTemplate template)
    {
        // cottageId is taken from the template's ChapterID and shown as the chapter label.
        cottageId = template.ChapterID;
        LabelChapterId.text = cottageId.ToString();
        LabelEventTitle.text = Utility.GetString(Utility.GetTextDefineID(template.MusicName)).ToString();
        SpritePanel.spriteName = template.ThemeSpriteName;
    }

    public void OnClickPlay()
    {
        // Requires the UIEvent dialog to exist, because GetSingleton returns null once that dialog
        // is destroyed.
        UIEvent.GetSingleton().CurrentEventCottageId = cottageId;
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (data.ShowAdWithIncentivized(WAY_OF_WATCH.EventActivities))
        {
        }
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            AdNetworksManager.GetSingleton().AdFinish(WAY_OF_WATCH.EventActivities);
        }
    }

    public void UpdateEventItemState()
    {    
    }

    public void Update()
    {
    }
}
