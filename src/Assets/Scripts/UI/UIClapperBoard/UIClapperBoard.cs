/*
 * Builds the level label shown on the clapper board and picks its difficulty sprite. SetText fills
 * the reused StringBuilder through GetLevelString and copies it into the label. It then chooses
 * the easy or hard image from the battle difficulty mode. Awake creates the builder, so SetText
 * must not run before it.
 */
using UnityEngine;
using System.Text;

public class UIClapperBoard : UIPanelBase
{
    public const string UIName = "UIClapperBoard";

    public static bool Interrupt = false;

    public StringBuilder TextStr;

    public UISprite DifficultPanel;
    public UISprite SpriteInfiniteIcon;

    private static UIClapperBoard _instance;

    public UILabel labelText;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIClapperBoard GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void OnDestroy()
    {
        TextStr = null;
    }

    void Awake()
    {
        _instance = this;
        TextStr = new StringBuilder();
    }

    void Start()
    {
        Init();
    }

    public void GetLevelString(int cottageId)
    {
        TextStr.Remove(0, TextStr.Length);
        SpriteInfiniteIcon.gameObject.SetActive(false);
        labelText.gameObject.SetActive(false);

        // The id 9998 shows a fixed localized text in place of a chapter-cottage pair.
        if (cottageId == 9998)
        {
            labelText.gameObject.SetActive(true);
            TextStr.Append(Utility.GetString(TEXT_DEFINES.ID.UI_text_63));
            return;
        }

        // Splits the id by thousands: 3005 gives chapter 3 and cottage 5, so the label reads 3-5.
        int chapter = cottageId / 1000;
        int cottage = cottageId % 1000;

        labelText.gameObject.SetActive(true);
        TextStr.Append(chapter).Append("-");
        // Cottage number 6 is shown as a question mark, so 2006 becomes 2-?.
        if (cottage == 6)
        {
            TextStr.Append('?');
        }
        else
        {
            TextStr.Append(cottage);
        }
    }

    public void SetText(int cottageId)
    {
        GetLevelString(cottageId);

        labelText.text = TextStr.ToString();

        if (BattleManager.DifficultyMode == DIFFICULTY_MODE.EASY)
        {
            DifficultPanel.spriteName = "clapperboard_easy";
        }
        else
        {
            DifficultPanel.spriteName = "clapperboard_hard";
        }
    }

    void Init()
    {

    }
}
