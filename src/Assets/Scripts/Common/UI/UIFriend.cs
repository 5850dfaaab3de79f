/*
 * Friend list panel kept as a static instance. On wake it hooks the close button and subscribes to
 * the InitFriendItems message. Each time it is enabled it asks FriendManager to load friend data
 * from the server. When the message arrives, FriendManager fills the grid from the item prefab,
 * and closing goes through UIPanelManager by panel name.
 */
using Common.Interface;
using FSM;
using UnityEngine;

public class UIFriend : UIPanelBase
{
    public const string UIName = "UIFriend";
    public GameObject friendItemPrefab;
    public GameObject UIGrid;
    public UIButton btn_close;

    private static UIFriend _instance;

    public static UIFriend GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public override string GetUIName()
    {
        return UIName;
    }

    void Awake()
    {
        base.Awake();
        _instance = this;
        EventDelegate.Add(btn_close.onClick, OnBtnCloseClick);
        MessageDispatcher.AddObserver(InitFriend, RSMessageType.InitFriendItems);
    }

    void OnDestroy()
    {
        base.Destroy();
        // Unsubscribing here stops the dispatcher from calling InitFriend on a destroyed panel.
        MessageDispatcher.RemoveObserver(InitFriend, RSMessageType.InitFriendItems);
    }

    void OnEnable()
    {
        Debug.LogError("!!!!!!!!!!!!!!!!!!!!!!!!!!");
        SingletonMonoBehaviour<FriendManager>.Instance.LoadFriendDataFromServer();
    }

    void InitFriend()
    {
        SingletonMonoBehaviour<FriendManager>.Instance.InitFriendItem(this.UIGrid, friendItemPrefab);
    }

    void OnBtnCloseClick()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

}
