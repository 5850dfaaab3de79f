/*
 * Shows an about text that includes the bundle version and, while enabled, scrolls it upward each
 * frame. Once the text passes the top bound it wraps back below the bottom bound. Holding a press
 * on the dark background speeds the scroll until release. Close stops scrolling, puts the label
 * back, restarts the hometown music and closes the dialog.
 */
using UnityEngine;

public class UIAbout : UIDialogBase
{
    public const string UIName = "UIAbout";

    public GameObject ObjBackDark;
    public UIButton ButtonClose;
    public UILabel LabelContext;

    public Vector3 LabelDefaultPosition;

    private static UIAbout _instance;

    public Transform MaxBoundTransform;
    public Transform MinBoundTransform;

    public override string GetUIName()
    {
        return UIName;
    }

    void Awake()
    {
        _instance = this;
    }

    public static UIAbout GetSingleton()
    {
        return _instance;
    }

    // Use this for initialization
    void Start () {
        UIEventListener.Get(ObjBackDark).onClick = OnClickBackDark;
        EventDelegate.Add(ButtonClose.onClick, OnClickClose);
        // The press handler gets true on press and false on release, which switches between the
        // fast and default speeds.
        UIEventListener.Get(ObjBackDark).onPress = OnClickAddSpeed;

        string strVer = GameDefine.VERSION_BUNDLE;
        string strAbout = string.Format(Utility.GetString(TEXT_DEFINES.ID.About), strVer);
        LabelContext.text = strAbout;
        // Captured after the text is set so Close can return the label to where it started.
        LabelDefaultPosition = LabelContext.transform.localPosition;
        MoveSpeed = GameDefine.MOVE_SPEED_ABOUT_DEFAULT;
    }

    private float MoveDelta;
    private bool StartUpdate;
    private float MoveSpeed;
    public void Update()
    {
        if (!StartUpdate)
            return;
        LabelContext.transform.localPosition += Vector3.up * MoveSpeed * Time.deltaTime;
        // Wraps once the label's y reaches the max bound plus half its height, then restarts it
        // half its height below the min bound. With height 200, max 300 and min -300, it wraps at
        // 400 and restarts at -400.
        if (LabelContext.transform.localPosition.y >= MaxBoundTransform.localPosition.y - LabelContext.height / 2 + LabelContext.height)
        {
            LabelContext.transform.localPosition = new Vector3(MinBoundTransform.localPosition.x, MinBoundTransform.localPosition.y + LabelContext.height / 2 - LabelContext.height, MinBoundTransform.localPosition.z);
        }
    }

    public void OnClickAddSpeed(GameObject obj, bool state)
    {
        if (state)
            MoveSpeed = GameDefine.MOVE_SPPED_ABOUT_ADDUP;
        else
            MoveSpeed = GameDefine.MOVE_SPEED_ABOUT_DEFAULT;
    }

    public void OnClickBackDark(GameObject obj)
    {
        
    }

    public void Close()
    {
        StartUpdate = false;
        LabelContext.transform.localPosition = LabelDefaultPosition;
        FMODAudioPlayer.SharedInstance().PlayBackgroundMusic("event:/Music/hometown", false, 0);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Back");
        UIPanelManager.Instance.CloseUI(GetUIName());
    }

    private void OnClickClose()
    {
        Close();
    }

    private void OnClickBack(GameObject obj)
    {
        
    }

    void OnEnable()
    {
        // Scrolling resumes each time the dialog is shown again; Close sets it back to false.
        StartUpdate = true;
    }
}
