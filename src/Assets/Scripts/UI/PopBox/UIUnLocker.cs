/*
 * Shows an unlock popup that switches between two illustration objects and a matching localized
 * message, depending on the unlock type. Awake makes this instance the static singleton and
 * OnDestroy clears it, so GetSingleton returns null once the dialog is gone. Start wires the OK
 * button to close the dialog by name through UIPanelManager.
 */
using UnityEngine;

public class UIUnLocker : UIDialogBase
{
    public const string UIName = "UIUnLocker";

    public UNLOCKER_TYPE Type;
    public UIButton btnOk;

    public UISprite Title;
    public UILabel LabelText;
    public GameObject BackDark;

    public GameObject ObjBuidling;
    public GameObject ObjMusicCottage;

    private static UIUnLocker _instance;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIUnLocker GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    private void Awake()
    {
        base.Awake();
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private void Start()
    {
        EventDelegate.Add(btnOk.onClick, OnClose);
        UIEventListener.Get(BackDark).onClick = OnBack;
    }

    private void Close()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

    public void OnBack(GameObject obj)
    {

    }

    public void OnClose()
    {
        Close();
    }

    /// <summary>
    /// NORMAL shows the building object with describe_01, and every other type shows the
    /// music-cottage object with describe_13. The two objects are always toggled opposite each
    /// other, so only one is visible.
    /// </summary>
    public void SetType(UNLOCKER_TYPE type)
    {
        Type = type;
        if (type == UNLOCKER_TYPE.NORMAL)
        {
            ObjBuidling.SetActive(true);
            ObjMusicCottage.SetActive(false);
            
            SetText(TEXT_DEFINES.ID.describe_01);
        }
        else
        {
            ObjMusicCottage.SetActive(true);
            ObjBuidling.SetActive(false);
            
            SetText(TEXT_DEFINES.ID.describe_13);
        }
    }

    private void SetText(TEXT_DEFINES.ID index)
    {
        LabelText.text = Utility.GetString(index);
    }
}
