/*
 * Dialog listing festival event stages as items in a table, each with a free-ad button whose state
 * follows the player's ad availability. Start builds one item per cottage template whose StageType
 * is Festival and whose EventActivities flag is 1. It then repositions the table, sets the ad
 * state and shows gold. After that, the ad state is refreshed every half second and each time the
 * panel is re-enabled. The static instance set in Awake lets items report the chosen cottage id,
 * and gold updates arrive through the GoldOrMoneyChange observer that OnDestroy removes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEvent : UIDialogBase {

	public const string UIName = "UIEvent";

    public UIButton close;
    public UITable table;

    public int CurrentEventCottageId;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetSingleton returns null while no dialog exists.
    /// </summary>
    static UIEvent _instance;

    public UIScrollView ScrollView;
    List<UIEventItem> events;
    public List<UIEventItem> EventItemLists;

    float timeDelta;
    public override string GetUIName()
    {
        return UIName;
    }

    public GameObject obj;
    public UILabel uimoney;
    public UILabel uigold;
    public UIPanel panel;
    public GameObject BackDark;

    public static UIEvent GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        base.Awake();
        _instance = this;
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        _instance = null;
    }

    void Start()
    {
        events = new List<UIEventItem>();
        EventDelegate.Add(close.onClick, OnClickClose);
        UIEventListener.Get(BackDark).onClick = OnClickBack;

        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        EventItemLists = new List<UIEventItem>();
        CreateEventItemLists();
        table.Reposition();
        UpdateEventItemAdState();
        UpdateCost();
    }

    void UpdateCost()
    {
        uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }

    void CreateEventItemLists()
    {
        // Walks templates by index from 0 to mData's count, fetching each one through
        // GetTemplateByIndex.
        var count = ProxyManager.cottageDataProxy.mData.Count;
        UNetPkg.CottageTemplate template = null;
        for (int i = 0; i < count; i++)
        {
            template = ProxyManager.cottageDataProxy.GetTemplateByIndex(i);
            if (template.StageType == (int)BattleState.Festival && template.EventActivities == 1)
            {
                EventItemLists.Add(CreateEventItem(template));
            }                
        }
    }
    
    public void Update()
    {
        timeDelta += Time.deltaTime;
        if (timeDelta >= 0.5f)
        {
            timeDelta = 0f;
            UpdateEventItemAdState();
        }
    }

    public void UpdateEventItemAdState()
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        // The general ad count check runs first; if it fails, the EventActivities-specific check
        // is skipped and all buttons are disabled.
        if (!data.IsAvaliableAdCount(WAY_OF_WATCH.None))
        {
            SetEventItemAdState(false);
            return;
        }
        if (!data.IsAdAvaliable(WAY_OF_WATCH.EventActivities))
        {
            SetEventItemAdState(false);
        }
        else
        {
            SetEventItemAdState(true);
        }
    }

    public void SetEventItemAdState(bool enable)
    {
        // Applies the same state to every item; an empty list does nothing.
        for (int i = 0; i < EventItemLists.Count; i++)
        {
            if (enable)
            {
                EventItemLists[i].FreeAdButtonState.SetEnable();
            }
            else
            {
                EventItemLists[i].FreeAdButtonState.SetDisable();
            }
        }
    }

    void OnEnable()
    {
        // events is created in Start, and OnEnable runs before Start on first activation, so this
        // return skips the enable that comes before the items are built.
        if (events == null)
        {
            return;
        }
        UpdateEventItemAdState();
        table.Reposition();
    }

    void OnDisable()
    {

    }

    void OnClickBack(GameObject obj)
    {
        Close();
    }

    void Close()
    {
        UIPanelManager.Instance.CloseUI(UIEvent.UIName);
    }

    void OnClickClose()
    {
        Close();
    }

    void CreateMusic()
    {
        UNetPkg.CottageTemplate template = null;
    }

    UIEventItem CreateEventItem(UNetPkg.CottageTemplate template)
    {
        // Clones the obj template under the table with unit scale and zero position, then
        // activates it only after InitEventItem has filled its labels.
        GameObject obj = Instantiate(this.obj);
        obj.transform.SetParent(table.transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        UIEventItem item = obj.GetComponent<UIEventItem>();
        item.InitEventItem(template);
        obj.SetActive(true);
        return item;
    }
}
