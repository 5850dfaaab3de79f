/*
 * Shows a general gift bag as a scrolling grid of reward entries. Init sets the text by gift type,
 * then adds a coin entry, a hero entry and one entry per item, each parented under uiGrid. The
 * claim button accepts clicks only when the task is finished and the reward is not yet claimed.
 * Claiming reports the gift to GiftBagManager, runs the optional callback, then destroys the
 * entries and removes the panel through UIPanelManager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIGiftBagPanel : UIPanelBase
{
    /// <summary>
    /// Returns the instance stored by the most recent Awake, or null before any.
    /// </summary>
    public new static UIGiftBagPanel GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public const string UIName = "UIGiftBagPanel";

    private static UIGiftBagPanel _instance;

    private GiftData giftData;
    public GameObject GetGiftBtn;
    UIButton btn_getGift;
    public UIButton btn_close;
    BoxCollider GetGiftBtnCol;
    UISprite sGetGiftBtn;

    int chapter;

    public UILabel Description;
    public GameObject HeroPrefab;
    public GameObject ItemPrefab;

    public UILabel Title;
    public UILabel LabelText;
    public Transform uiGrid;
    public UIScrollView Root;

    private List<GameObject> ItemGameObjects = new List<GameObject>();
    private List<GameObject> HeroObjects = new List<GameObject>();

    private bool isTaskFinished;
    private bool isGotReward;
    private int index;

    private System.Action OnGotReward;

    public override string GetUIName()
    {
        return UIName;
    }

    void Awake()
    {
        base.Awake();

        _instance = this;
        btn_getGift = GetGiftBtn.GetComponent<UIButton>();
        GetGiftBtnCol = GetGiftBtn.GetComponent<BoxCollider>();
        sGetGiftBtn = GetGiftBtn.GetComponent<UISprite>();

        EventDelegate.Add(btn_getGift.onClick, OnGetGiftBtnClick);
        EventDelegate.Add(btn_close.onClick, OnCloseBtnClick);
    }

    void Destroy()
    {
        base.Destroy();
        OnGotReward = null;
    }

    public void Init(GiftData _giftData, bool _isTaskFinished, bool _isGot, System.Action _onGotReward = null)
    {
        giftData = _giftData;
        OnGotReward = _onGotReward;

        index = 0;
        isTaskFinished = _isTaskFinished;
        isGotReward = _isGot;

        if (giftData.type == GiftBagType.chapter)
        {
            // The gift's star count fills the placeholder of the localized chapter text.
            Description.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.UI_text_129), giftData.star);
            Title.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_142);
        }
        else if (giftData.type == GiftBagType.FbInvite)
        {
            Description.text = string.Empty;
            Title.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_220);
        }
        else if (giftData.type == GiftBagType.FbLike)
        {
            Description.text = string.Empty;
            Title.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_219);
        }
        else if (giftData.type == GiftBagType.FbShare)
        {
            Description.text = string.Empty;
            Title.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_221);
        }
        // Coins go in as id 0, so a coinCount of 0 adds no entry.
        InsitanceGameobject(0, giftData.coinCount);

        // The hero goes in with count 0, which routes it to HeroPrefab and the hero sprite branch;
        // a heroId of 0 adds no entry.
        InsitanceGameobject(giftData.heroId, 0);

        for (int i = 0; i < giftData.items.Count; i++)
        {
            InsitanceGameobject(giftData.items[i].id, giftData.items[i].count);
        }

        LabelText.text = Utility.GetString((_isGot) ? TEXT_DEFINES.ID.UI_text_200 : TEXT_DEFINES.ID.UI_text_245);
        // The colour follows the collider, so a claimed or unfinished gift shows a black,
        // unclickable button.
        GetGiftBtnCol.enabled = _isTaskFinished && !_isGot ? true : false;
        sGetGiftBtn.color = GetGiftBtnCol.enabled ? Color.white : Color.black;
        // Resets the scroll view after all entries are added.
        Root.ResetPosition();
    }

    void OnGetGiftBtnClick()
    {
        if (isTaskFinished)
        {
            // The callback runs before the entries are destroyed and the panel is removed.
            SingletonMonoBehaviour<GiftBagManager>.Instance.GotGiftBagAward(giftData);
            if (OnGotReward != null)
            {
                OnGotReward();
            }
            OnCloseBtnClick();
        }
    }

    GameObject go;
    void InsitanceGameobject(int _id, int _count)
    {
        // `&&` binds first, so this skips an empty coin or hero entry (both 0) and any entry with
        // id 9999.
        if (_id == 0 && _count == 0 || _id == 9999)
            return;

        go = GetItemGameObject(_id, _count);
        go.SetActive(true);
        go.transform.parent = uiGrid;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        // The prefab needs a child named "icon", a UISprite on its root and a UILabel below it.
        UISprite icon = go.transform.Find("icon").GetComponent<UISprite>();
        UISprite bg = go.GetComponent<UISprite>();
        UILabel count = go.GetComponentInChildren<UILabel>();

        if (_id == 0 || _id == 9999)
        {
            icon.spriteName = "gold_level_1";
            bg.spriteName = "frame_treasure_trove01";
            count.text = string.Format("X{0}", _count.ToString());
        }
        else if (_count ==  0 ||
            SingletonMonoBehaviour<GiftBagManager>.Instance.IsHero(_id))
        {
            icon.spriteName = ProxyManager.heroDataProxy.GetTemplateById(_id).NameIcon;
            bg.spriteName = "frame_treasure_trove0" + giftData.heroId / 100;
            count.text = string.Empty;
        }
        else
        {
            icon.spriteName = ProxyManager.itemProxy.GetTemplateById(_id).Icon;
            bg.spriteName = "frame_treasure_trove01";
            count.text = string.Format("X{0}", _count.ToString());
        }

        // Resetting after each entry keeps the scroll view matched to the grid as it grows.
        Root.ResetPosition();
        index++;
    }

    GameObject GetItemGameObject(int _id, int _count)
    {
        GameObject item;
        // The prefab is chosen by count alone: an id with count 0 gets HeroPrefab, and an IsHero
        // id with a nonzero count gets ItemPrefab but still the hero sprite.
        if (_id != 0 && _count == 0)
        {
            item = Instantiate(HeroPrefab) as GameObject;
            HeroObjects.Add(item);
        }
        else
        {
            item = Instantiate(ItemPrefab) as GameObject;
            ItemGameObjects.Add(item);
        }

        return item;
    }

    /// <summary>
    /// Destroys every tracked entry, then asks UIPanelManager to remove this panel.
    /// </summary>
    void OnCloseBtnClick()
    {
        HeroObjects.ForEach(g =>
        {
            Destroy(g);
        });

        ItemGameObjects.ForEach(g =>
        {
            Destroy(g);
        });

        UIPanelManager.Instance.RemoveUI(UIName);
    }
}
