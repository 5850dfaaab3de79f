/*
 * Shows a chapter gift bag popup with three fixed reward slots. Init sets the title and
 * description by gift type, then builds one entry for each of the first three items of the gift
 * data. Each entry is tinted or marked by asking GiftBagManager whether the given level reaches
 * that tier and whether that tier was already claimed for the chapter. The claim button accepts
 * clicks only when the task is finished. Claiming reports the gift and level to GiftBagManager,
 * starts the close coroutine and then runs the optional callback. The close coroutine removes the
 * panel and destroys the spawned entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIChapterGiftBag : UIPanelBase
{
    /// <summary>
    /// Returns the instance stored by the most recent Awake, or null if none has run; `new` hides
    /// the base class method of the same name.
    /// </summary>
    public new static UIChapterGiftBag GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public const string UIName = "UIChapterGiftBag";
    private static UIChapterGiftBag _instance;

    private GiftData giftData;

    public GameObject GetGiftBtn;
    UIButton btn_getGift;
    BoxCollider GetGiftBtnCol;
    UISprite sGetGiftBtn;

    int chapter;

    public UILabel Description;
    public GameObject HeroPrefab;
    public GameObject ItemPrefab;

    public UILabel Title;
    public UILabel LabelText;

    /// <summary>
    /// Left, centre and right slot positions, picked in order by index; a fourth shown entry would
    /// index past the end.
    /// </summary>
    List<Vector3> ItemPositions = new List<Vector3>()
    {
        new Vector3(-200, 20, 0),
        new Vector3(0, 20, 0),
        new Vector3(200, 20, 0),
    };

    ChapterGiftBagLevel level;
    /// <summary>
    /// Spawned entries are tracked here so Close can destroy them.
    /// </summary>
    List<GameObject> ItemGameObjects = new List<GameObject>();
    List<GameObject> HeroObjects = new List<GameObject>();

    public UIScrollView Root;

    private bool isTaskFinished;
    private bool isGotReward;
    /// <summary>
    /// Next free slot in ItemPositions; Init resets it to 0.
    /// </summary>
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

        // Clicks go to OnGetGiftBtnClick, which does nothing unless isTaskFinished is set.
        EventDelegate.Add(btn_getGift.onClick, OnGetGiftBtnClick);

    }

    void Destroy()
    {
        base.Destroy();
        OnGotReward = null;
    }

    /// <summary>
    /// Requires giftData.items to hold at least three entries, because items 0, 1 and 2 are read
    /// without a check.
    /// </summary>
    public void Init(int _chapterIndex, GiftData _giftData, bool _isTaskFinished, bool _isGot, ChapterGiftBagLevel _level, System.Action _onGotReward = null)
    {
        giftData = _giftData;
        OnGotReward = _onGotReward;

        index = 0;
        isTaskFinished = _isTaskFinished;
        isGotReward = _isGot;
        level = _level;

        // A gift type not listed here leaves Description and Title as they were.
        if (giftData.type == GiftBagType.chapter)
        {
            Description.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_129);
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

        // Each tier shows in full colour when the level check for that tier passes, and shows its
        // mark when that tier is claimed for this chapter; 13, 15 and 18 are shown as the star
        // label of each slot.
        InsitanceGameobject(giftData.items[0].id, giftData.items[0].count,
            SingletonMonoBehaviour<GiftBagManager>.Instance.IsChapterGiftBagLowLevel(_level),
            SingletonMonoBehaviour<GiftBagManager>.Instance.IsChapterGiftBagGot(_chapterIndex, ChapterGiftBagLevel.Low),
            13);

        InsitanceGameobject(giftData.items[1].id, giftData.items[1].count,
            SingletonMonoBehaviour<GiftBagManager>.Instance.IsChapterGiftBagMiddleLevel(_level),
            SingletonMonoBehaviour<GiftBagManager>.Instance.IsChapterGiftBagGot(_chapterIndex, ChapterGiftBagLevel.Middle),
            15);

        InsitanceGameobject(giftData.items[2].id, giftData.items[2].count,
            SingletonMonoBehaviour<GiftBagManager>.Instance.IsChapterGiftBagHighLevel(_level),
            SingletonMonoBehaviour<GiftBagManager>.Instance.IsChapterGiftBagGot(_chapterIndex, ChapterGiftBagLevel.Hight),
            18);

        LabelText.text = Utility.GetString((_isGot) ? TEXT_DEFINES.ID.UI_text_200 : TEXT_DEFINES.ID.UI_text_245);
        // Disabling the collider blocks clicks on the button, and the black tint shows that it is
        // locked.
        GetGiftBtnCol.enabled = _isTaskFinished ? true : false;
        sGetGiftBtn.color = _isTaskFinished ? Color.white : Color.black;
    }

    void OnGetGiftBtnClick()
    {
        if (isTaskFinished)
        {
            // The award is reported first; OnBtnCloseClick only starts a coroutine that waits a
            // frame, so the callback runs while the panel is still open.
            SingletonMonoBehaviour<GiftBagManager>.Instance.GotChapterGiftBagAward(giftData, level);

            OnBtnCloseClick();
            if (OnGotReward != null)
            {
                OnGotReward();
            }
        }
    }


    public void OnBtnCloseClick()
    {
        StartCoroutine(Close());
    }

    public IEnumerator Close()
    {
        // Waits one frame before closing the panel.
        yield return 0;
        UIPanelManager.Instance.CloseUI(UIName);

		// Entries are destroyed after CloseUI is requested.
		HeroObjects.ForEach(g =>
		{
			Destroy(g);
		});

		ItemGameObjects.ForEach(g =>
		{
			Destroy(g);
		});
    }
    GameObject go;
    void InsitanceGameobject(int _id, int _count, bool _isDisplay, bool _isGiftGot, int _starCount)
    {
        // An empty slot (id 0 and count 0) returns before index advances, so the next item takes
        // this position.
        if (_id == 0 && _count == 0)
            return;

        go = GetItemGameObject(_id, _count);
        go.SetActive(true);
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector2.zero;

        var item = go.GetComponent<UIChapterGiftBagItem>();

        // Checked in order: coin, hero, VIP, then an item template for any other id.
        if (SingletonMonoBehaviour<GiftBagManager>.Instance.IsCoin(_id))
        {
            item.ItemIcon.spriteName = "gold_level_1";
            item.ItemBg.spriteName = "frame_treasure_trove01";
        }
        else if (SingletonMonoBehaviour<GiftBagManager>.Instance.IsHero(_id))
        {
            item.ItemIcon.spriteName = ProxyManager.heroDataProxy.GetTemplateById(_id).NameIcon;
            // Integer division picks the frame; for example, id 305 gives
            // "frame_treasure_trove03".
            item.ItemBg.spriteName = "frame_treasure_trove0" + _id / 100;
        }
        else if (SingletonMonoBehaviour<GiftBagManager>.Instance.IsVIP(_id))
        {
            item.ItemIcon.spriteName = "vip_up";
            item.ItemBg.spriteName = "frame_treasure_trove01";
        }
        else
        {
            item.ItemIcon.spriteName = ProxyManager.itemProxy.GetTemplateById(_id).Icon;
            item.ItemBg.spriteName = "frame_treasure_trove01";
        }

        // The null check allows a prefab with no count label.
        if (item.ItemCount != null)
            item.ItemCount.text = string.Format("X{0}", _count.ToString());

        // Black tint greys out a tier the level has not reached.
        item.ItemIcon.color = _isDisplay ? Color.white : Color.black;
        item.ItemBg.color = _isDisplay ? Color.white : Color.black;
        item.ItemMark.gameObject.SetActive(_isGiftGot);
        item.StarCount.text = _starCount.ToString();

        // Places the entry at the next slot, e.g. the second shown entry goes to (0, 20, 0).
        go.transform.localPosition = ItemPositions[index];
        index++;
    }

    /// <summary>
    /// IsHero picks the prefab and the list that records it for later destruction.
    /// </summary>
    GameObject GetItemGameObject(int _id, int _count)
    {
        GameObject item;
        if (SingletonMonoBehaviour<GiftBagManager>.Instance.IsHero(_id))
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
}
