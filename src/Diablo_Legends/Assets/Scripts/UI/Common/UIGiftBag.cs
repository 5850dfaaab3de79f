/*
 * Shows the newcomer gift contents in a panel. On Start it reads the gift data from the config
 * proxy and clones the GiftItem template under this panel: one slot for the coin reward, then one
 * slot per listed item. Awake records the instance behind the static accessors and wires the close
 * button. Close hides the panel and then runs the optional callback.
 */
using System;
using UnityEngine;

public class UIGiftBag : UIPanelBase
{
    public new static UIGiftBag GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public const string UIName = "UINewcommerGiftBag";

    public UIButton btn_close;
    public GameObject GiftItem;

    GiftData giftData;
    public Transform Grid;
    UIGrid uiGrid;

    public GameObject BuyBtn;
    UIButton btn_getGift;
    BoxCollider GetGiftBtnCol;
    UISprite sGetGiftBtn;

    private int buyGiftbagId;

    public System.Action OnCloseBtnOnClick = null;
    /// <summary>
    /// Stays null until Awake runs, which is what IsInitialized reports.
    /// </summary>
    private static UIGiftBag _instance;

    private void Awake()
    {
        base.Awake();
        _instance = this;
        EventDelegate.Add(btn_close.onClick, Close);
    }

    public override string GetUIName()
    {
        return UIName;
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        giftData = ProxyManager.dataConfigDataProxy.GetNewcommerGiftData();
        // Id 0 marks the coin slot, and InsitanceGameobject skips it when the coin count is 0 as
        // well.
        InsitanceGameobject(0, giftData.coinCount);

        for (int i = 0; i < giftData.items.Count; i++)
        {
            InsitanceGameobject(giftData.items[i].id, giftData.items[i].count);
        }
    }
 
    public void Close()
    {
        gameObject.SetActive(false);
        // The callback runs after the panel is already inactive.
        if (OnCloseBtnOnClick != null)
            OnCloseBtnOnClick();
    }

    void InsitanceGameobject(int _id, int _count)
    {
        // A slot is skipped only when id and count are both 0. An id of 0 with a nonzero count,
        // such as 0 and 50, is still drawn as a coin slot reading "X50".
        if (_id == 0 && _count == 0)
            return;

        GameObject go = Instantiate(GiftItem);
        go.SetActive(true);
        // The clone is parented under the panel, and its scale is reset to one so the widget keeps
        // its size.
        go.transform.parent = base.transform;
        go.transform.localScale = Vector3.one;
        UISprite icon = go.transform.Find("icon").GetComponent<UISprite>();
        UISprite bg = go.GetComponent<UISprite>();
        UILabel count = go.GetComponentInChildren<UILabel>();

        // Coin slots are placed at x = 112 and item slots at x = -112, relative to the panel.
        if (_id == 0)
        {
            icon.spriteName = "gold_level_1";
            bg.spriteName = "frame_treasure_trove01";
            count.text = string.Format("X{0}", _count.ToString());
            go.transform.localPosition = new Vector2(112, 0);
            
        }
        else
        {
            icon.spriteName = ProxyManager.itemProxy.GetTemplateById(giftData.items[0].id).Icon;
            bg.spriteName = "frame_treasure_trove02";
            count.text = string.Format("X{0}", _count.ToString());
            go.transform.localPosition = new Vector2(-112, 0);
        }
    }
}
