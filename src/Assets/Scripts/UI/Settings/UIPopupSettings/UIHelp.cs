/*
 * Shows help pages held in a grid inside a scroll view, with arrow buttons that scroll it one
 * fixed step either way. Start gives text to each HelpItem found under the grid. Clicking the dark
 * background or the close button plays the back sound and closes the dialog.
 */
using UnityEngine;

public class UIHelp : UIDialogBase
{
    public const string UIName = "UIHelp";

    public GameObject ButtonArrowLeft;
    public GameObject ButtonArrowRight;

    public UIScrollView ScrollView;
    public UIGrid Grid;
    private HelpItem[] HelpItemArray;
    private int HelpItemCount;

    public UIScrollBar ScrollBar;

    public GameObject ObjBackDark;
    public UIButton ButtonClose;

    public bool EnableFlag = false;

    public override string GetUIName()
    {
        return UIName;
    }

    // Use this for initialization
    void Start () {
        UIEventListener.Get(ButtonArrowLeft).onClick = OnClickArrowLeft;
        UIEventListener.Get(ButtonArrowRight).onClick = OnClickArrowRight;
        UIEventListener.Get(ObjBackDark).onClick = OnClickBackDark;
        EventDelegate.Add(ButtonClose.onClick, OnClickClose);
        HelpItemArray = Grid.GetComponentsInChildren<HelpItem>();
        HelpItemCount = HelpItemArray.Length;
        // Text ids run on from HELP_01, so the nth HelpItem in GetComponentsInChildren order gets
        // HELP_01 plus n.
        for (int i = 0; i < HelpItemCount; i++)
        {
            HelpItemArray[i].SetText(TEXT_DEFINES.ID.HELP_01 + i);
        }
        ScrollView.ResetPosition();
        Debug.Log("length:" + HelpItemArray.Length);
    }

    public void OnClickArrowLeft(GameObject obj)
    {
        // Sets the wheel factor to 1.4 before scrolling by it, so each arrow click moves the same
        // amount; left scrolls by the negative value.
        ScrollView.scrollWheelFactor = 1.4f;
        ScrollView.Scroll(-ScrollView.scrollWheelFactor);
    }

    public void OnClickArrowRight(GameObject obj)
    {
        ScrollView.scrollWheelFactor = 1.4f;
        ScrollView.Scroll(ScrollView.scrollWheelFactor);
    }

    public void OnClickBackDark(GameObject obj)
    {
        Close();
    }

    public void Close()
    {
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Back");
        UIPanelManager.Instance.CloseUI(UIName);
    }

    public int GetHelpPageIndex()
    {
        // Maps the bar value to a page as value times 10 plus 1, truncated: 0 gives 0, 0.25 gives
        // 3 and 1 gives 11.
        if (ScrollBar.value == 0f)
            return 0;

        return (int)(ScrollBar.value * 10 + 1);
    }

    private void OnClickSE()
    {

    }

    private void OnClickClose()
    {
        Close();
    }

    private void OnClickBack(GameObject obj)
    {
        Close();
    }

    private void OnQuit()
    {
       
    }

    void OnEnable()
    {
        // Returns the view to its start each time the dialog is reopened.
        ScrollView.ResetPosition();
    }

}
