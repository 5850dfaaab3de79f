/*
 * Builds a VIP reward panel listing the items in the diamond VIP reward string, and adds those
 * items to the bag while it builds the list. Awake sets the singleton, loads the items right away
 * and hooks up the back button. The back button and OnDestroy both empty the item list, and the
 * back button also removes the panel from UIPanelManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UNetPkg;

public class UIVIPReward : UIPanelBase
{
    public const string UIName = "UIVIPReward";
    public UIGrid Grid;
    public static UIVIPReward _instance;
    public UIButton ButtonBack;
    public List<RewardBonusItem> BonusItemList = new List<RewardBonusItem>();

    public static UIVIPReward GetSingleton()
    {
        return _instance;
    }

    /// <summary>
    /// The string is split on ';' into packages and each package on ',' into an id and a count, so
    /// "3,5;7,1" gives item 3 ×5 and item 7 ×1. An element is created even when no template matches
    /// the id, but only matched items are added to the bag and initialised. Bag changes are saved
    /// once, after the loop.
    /// </summary>
    private void LoadItems()
    {
        string data = ProxyManager.VipSubscriptionDataProxy.DiamondVIPRewardData;
        string[] strPackages = data.Split(';');
        for (int i = 0; i < strPackages.Length; i++)
        {
            string[] item_id_n = strPackages[i].Split(',');
            GameObject obj = Instantiate(Resources.Load("UI/RewardBonusItem")) as GameObject;
            obj.transform.parent = Grid.transform;
            obj.SetActive(true);
            float scale = 1.2f;
            obj.transform.localScale = new Vector3(scale, scale, 1);
            RewardBonusItem element = obj.GetComponent<RewardBonusItem>();
            ItemTemplate temp = ProxyManager.itemProxy.GetTemplateById(int.Parse(item_id_n[0]));
            if (temp != null)
            {
                int counter = int.Parse(item_id_n[1]);
                ProxyManager.bagDataProxy.AddItem(temp.Id, counter);
                element.Init(temp, counter);
            }
            BonusItemList.Add(element);
        }
        Utility.SaveData();
        Grid.repositionNow = true;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        _instance = this;
        LoadItems();
        EventDelegate.Add(ButtonBack.onClick, OnBack);
    }

    void Start()
    {
    }

    public override string GetUIName()
    {
        return UIName;
    }

    private void OnDestroy()
    {
        OnClose();
    }

    void OnBack()
    {
        OnClose();
        UIPanelManager.Instance.RemoveUI(UIName);
    }

    void OnClose()
    {
        for (int i = 0; i < BonusItemList.Count; i++)
        {
            Destroy(BonusItemList[i]);
        }
        BonusItemList.Clear();
    }
}
