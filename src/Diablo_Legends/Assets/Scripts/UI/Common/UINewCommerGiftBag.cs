/*
 * Shows the newcomer gift bag and lets the player claim it. Each time the panel is enabled, Init
 * clones one slot for the coins and one per item, and enables or tints the claim button from
 * GiftBagManager. Init also shows a guide arrow while the newbie gift step is 1. Clicking claim
 * takes the gift, closes the panel and posts a message. At guide step 1 it also moves the guide to
 * step 2, saves, shifts the map right and starts the cottage arrow in UIGuideGameFlow. Last, it
 * runs the optional callback.
 */
using System;
using UnityEngine;

public class UINewCommerGiftBag : UIPanelBase
{
    public new static UINewCommerGiftBag GetSingleton()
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

    public GameObject GetGiftBtn;
    UIButton btn_getGift;
    BoxCollider GetGiftBtnCol;
    UISprite sGetGiftBtn;

    public GameObject ObjArrow;

    public System.Action OnCloseBtnOnClick = null;
    private static UINewCommerGiftBag _instance;

    void Awake()
    {
        // The instance is recorded before base.Awake runs, so GetSingleton already returns it
        // during the base setup.
        _instance = this;

        base.Awake();

        // The arrow stays hidden unless Init finds the guide at gift-bag step 1.
        ObjArrow.gameObject.SetActive(false);

        // The collider, sprite and button are all cached from GetGiftBtn. Init toggles the first
        // two, and the click handler is hooked on the third.
        GetGiftBtnCol = GetGiftBtn.GetComponent<BoxCollider>();
        sGetGiftBtn = GetGiftBtn.GetComponent<UISprite>();
        btn_getGift = GetGiftBtn.GetComponent<UIButton>();
        EventDelegate.Add(btn_getGift.onClick, OnBtnGetGiftClick);
    }

    public override string GetUIName()
    {
        return UIName;
    }

    void OnEnable()
    {
        // Init runs on every enable, not only once, so the button state and guide arrow reflect
        // the current data whenever the panel opens.
        Init();
    }

    void Init()
    {
        giftData = ProxyManager.dataConfigDataProxy.GetNewcommerGiftData();
        InsitanceGameobject(0, giftData.coinCount);
        
        for (int i = 0; i < giftData.items.Count; i++)
        {
            InsitanceGameobject(giftData.items[i].id, giftData.items[i].count);
        }

        bool isGot = SingletonMonoBehaviour<GiftBagManager>.Instance.IsNewCommerGiftBagCanGot();
        // Disabling the collider blocks clicks on the button. The black tint only shows the button
        // as unavailable.
        GetGiftBtnCol.enabled = isGot ? true : false;
        sGetGiftBtn.color = isGot ? Color.white : Color.black;

        //newbie guide
        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (playerData.GuideNewGiftBagStep == 1)
        {
            ObjArrow.gameObject.SetActive(true);
        }
    }

    public void Close()
    {
        // This goes through the panel manager and does not invoke OnCloseBtnOnClick; only the
        // claim path runs that callback.
        UIPanelManager.Instance.CloseUI(UIName);
    }

    void OnBtnGetGiftClick()
    {
        // The order is: claim, close, notify listeners with parameter 0, then advance the guide.
        SingletonMonoBehaviour<GiftBagManager>.Instance.GetNewcomerGiftBag();
        UIPanelManager.Instance.CloseUI(UIName);

        MessageDispatcher.PostMessageWithParam(RSMessageType.GotChapterOrNewCommerGiftBag, 0);
        //newbie guide
        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (playerData.GuideNewGiftBagStep == 1)
        {
            // The step is saved as 2 right away, so this branch and Init's arrow run only once per
            // save.
            playerData.GuideNewGiftBagStep = 2;
            Utility.SaveData();

            UIMap.GetSingleton().CutMapWithoutLimit(DIRECTION.RIGHT);
            // UIGuideGameFlow.GetSingleton returns the instance recorded in that panel's Awake, so
            // the panel is opened before its arrow is requested. The arrow appears 0.5 seconds
            // later.
            UIPanelManager.Instance.OpenUI("UIGuideGameFlow");
            UIGuideGameFlow.GetSingleton().ShowMapCottageArrow(0.5f);
            UIMap.GetSingleton().NewGiftArrow.SetActive(false);
        }

        if (OnCloseBtnOnClick != null)
            OnCloseBtnOnClick();
    }

    void InsitanceGameobject(int _id, int _count)
    {
        if (_id == 0 && _count == 0)
            return;

        GameObject go = Instantiate(GiftItem);
        go.SetActive(true);
        go.transform.parent = base.transform;
        go.transform.localScale = Vector3.one;
        UISprite icon = go.transform.Find("icon").GetComponent<UISprite>();
        UISprite bg = go.GetComponent<UISprite>();
        UILabel count = go.GetComponentInChildren<UILabel>();

        // Coins use a fixed gold icon and frame. Items take their icon from the item template.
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
