/*
 * Shows a scrollable list of items to pick one for a battle slot, then records the pick as a
 * delayed-use entry in the bag proxy. Start wires the buttons and message observers and builds one
 * element per matching template, and OnEnable resets the selection and decides which elements are
 * visible each time the dialog reopens. Choose and cancel messages move cur and the two OPERATE
 * fields, and OnEnter reads them to replace or remove the slot's delayed-use entry and post
 * CottageItemConfirm. Every observer added in Start is removed in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIItemChoose : UIDialogBase
{
    public const string UIName = "UIItemChoose";

    public UIButton close;
    public UIButton enter;
    public UILabel gold;
    public UILabel money;
    /// <summary>
    /// Filled once by CreateItemList in Start and null before that, which is why OnEnable,
    /// UpdateItemCount and Reset check it for null.
    /// </summary>
    List<UIChooseElement> items;
    public GameObject tempObj;
    public UIGrid grid;
    /// <summary>
    /// The selected element, or the last element unset by a cancel message; OnEnter tests it with
    /// Unity's object truth check, so a destroyed element counts as none.
    /// </summary>
    UIChooseElement cur;
    public GameObject BackDark;
    public UIScrollView scrollView;
    /// <summary>
    /// -1 means no item is chosen; otherwise it holds the chosen element's template id and is sent
    /// with CottageItemConfirm.
    /// </summary>
    public int chooseTemplateId;
    public SpringPosition SPosition;
    public Vector3 DefaultScrollViewPos;
    public GameObject ObjArrow;
    public GameObject ObjArrowConfirm;

    /// <summary>
    /// Drives OnEnter: USED replaces the slot's delayed-use entry, UNUSE removes it, and NONE or
    /// CANCEL leave the bag untouched.
    /// </summary>
    public OPERATE ChooseItemOperate=OPERATE.NONE;
    /// <summary>
    /// Read only by CurrentSet's null branch to decide whether a cancelled cur gets its chosen mark
    /// back.
    /// </summary>
    public OPERATE PreviousChooseItemOperate = OPERATE.NONE;

    public override string GetUIName()
    {
        return UIName;
    }

    void Start()
    {
        EventDelegate.Add(close.onClick, OnClose);
        EventDelegate.Add(enter.onClick, OnEnter);
        UIEventListener.Get(BackDark).onClick = OnBack;

        // Only the gold label is written; the money label is never set here.
        UpdateCost();
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.AddObserverWithParam(RefrehsItem, RSMessageType.SingleItemChange);
        MessageDispatcher.AddObserverWithParam(CurrentSet, RSMessageType.CottageItemChoose);
        MessageDispatcher.AddObserverWithParam(CurrentUnSet, RSMessageType.CottageItemCancel);
        MessageDispatcher.AddObserver(RefreshAdItemAliable, RSMessageType.RefreshAdItemAvaliable);

        MessageDispatcher.AddObserver(UpdateItemCount, RSMessageType.UpdateItemCount);
        MessageDispatcher.AddObserver(UpdateDiscount, RSMessageType.UpdateDiscount);

        ObjArrow.SetActive(false);
        ObjArrowConfirm.SetActive(false);

        MessageDispatcher.AddObserver(Reset, RSMessageType.ItemReset);

        // Observers are registered before the list exists, so handlers that index items rely on
        // Start finishing first.
        items = new List<UIChooseElement>();
        CreateItemList();
        scrollView.ResetPosition();
    }

    public void UpdateDiscount()
    {
        for(int i=0; i<items.Count; i++)
        {
            items[i].UpdateDiscount();
        }
    }

    void OnClose()
    {
        Close();
    }

    void OnBack(GameObject obj)
    {
        Close();
    }

    void Close()
    {
        // A closed event lock (guide steps) makes the close button and background click do
        // nothing.
        if (!IsOpen(EVENT_ID.ITEM_CHOOSE_CLOSE))
        {
            return;
        }

        // A null CottageItemChoose is the cancel signal that CurrentSet turns into restoring or
        // clearing cur and setting CANCEL.
        MessageDispatcher.PostMessageWithParam(RSMessageType.CottageItemChoose, null);
        UIPanelManager.Instance.CloseUI(UIName);

	    Debug.Log("itemDelayUse:" + ProxyManager.bagDataProxy.itemDelayUse.Count);
    }

    void UpdateCost()
    {
        gold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserverWithParam(RefrehsItem, RSMessageType.SingleItemChange);
        MessageDispatcher.RemoveObserverWithParam(CurrentSet, RSMessageType.CottageItemChoose);
        MessageDispatcher.RemoveObserverWithParam(CurrentUnSet, RSMessageType.CottageItemCancel);
        MessageDispatcher.RemoveObserver(RefreshAdItemAliable, RSMessageType.RefreshAdItemAvaliable);

        MessageDispatcher.RemoveObserver(UpdateItemCount, RSMessageType.UpdateItemCount);
        MessageDispatcher.RemoveObserver(Reset, RSMessageType.ItemReset);
        MessageDispatcher.RemoveObserver(UpdateDiscount, RSMessageType.UpdateDiscount);
    }

    void CreateItemList()
    {
        ItemDataProxy idp = ProxyManager.itemProxy;
        int count = idp.GetDataCount();
        UNetPkg.ItemTemplate temp = null;
        for (int i = 0; i < count; i++)
        {
            temp = idp.GetTemplateByIndex(i);
            int value = ProxyManager.bagDataProxy.GetItemCount(temp.Id);
            // Only templates of type 1 or the ad item type get an element; all others are skipped.
            if (temp.Type == 1 || temp.Type == GameDefine.ITEM_TYPE_AD)
            {
                GameObject tmp = UIUtility.CreateObject(tempObj, grid.transform);
                tmp.SetActive(true);
                UIChooseElement ui = tmp.GetComponent<UIChooseElement>();

                // Negative bag counts are passed to init as 0; for example -1 becomes 0 while 4
                // stays 4.
                if (value > 0)
                {
                    ui.init(temp, value);
                }
                else
                {
                    ui.init(temp, 0);
                }

                // Items not sold in the shop are shown only when owned, since there is no way to
                // buy them.
                if (!ui.SellInShop)
                {
                    if (value == 0)
                    {
                        ui.gameObject.SetActive(false);
                    }
                    else
                    {
                        ui.gameObject.SetActive(true);
                    }
                }

                if (temp.Type == GameDefine.ITEM_TYPE_AD)
                {
                    ui.InitAd();
                }
                items.Add(ui);
            }
        }

        // Reads items[0], so at least one element must have been created or this throws.
        RefreshAdItemAliable();
    }

    /// <summary>
    /// Clears the Used mark on every other visible element so that only element keeps one; hidden
    /// elements keep theirs.
    /// </summary>
    public void SetItemsUnused(UIChooseElement element)
    {
        for (int i=0; i<items.Count; i++)
        {
            if (items[i].isActiveAndEnabled && items[i] != element && items[i].Used)
            {
                items[i].Used=false;
                items[i].SetChoose(false);
            }
        }
    }

    void RefrehsItem(object param)
    {
        // The parameter must be a boxed int template id, else the cast throws; only the first
        // element with that id is updated.
        int templateid = (int)param;
        UIChooseElement item = items.Find(x=> x.templateid == templateid);
        if(item!= null)
        { 
            item.ChangeItemCount(ProxyManager.bagDataProxy.GetItemCount(templateid));
        }
    }

    public IEnumerator ShowItemArrowByDelay(float duration) {
        yield return new WaitForSeconds(duration);
        ObjArrow.SetActive(true);
    }
    public void ShowItemArrow(float duration)
    {
        // The coroutine belongs to this component, so deactivating the dialog before the delay
        // ends stops it and the arrow stays hidden.
        StartCoroutine(this.ShowItemArrowByDelay(duration));
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start on the first activation, so then only the arrow part
        // runs and the null items check returns.
        if (PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete)
        {
            this.ShowItemArrow(0.3f);
        }

        if (items == null)
        {
            return;
        }

        int count = items.Count;
        cur = null;
        chooseTemplateId = -1;
        ChooseItemOperate = OPERATE.NONE;
        PreviousChooseItemOperate=OPERATE.NONE;

        // When no item was newly used in this battle, every Used mark and chosen highlight is
        // cleared.
        if (ProxyManager.bagDataProxy.IsDelayUseClear()) //这次战斗没有使用新的物品
        {
            for (int i = 0; i < count; i++)
            {
                UIChooseElement ui = items[i];
                ui.Used = false;
                ui.SetChoose(false);
            }
        }

        // curTemplateid is the item already sitting in the popup's current slot, and useType is
        // that item's delayed-use type.
        int chooseId=UIBattleEnterPop.GetSingleton().CurrentChooseItemId;
        bool specialItem = ProxyManager.bagDataProxy.IsExistDelayUseType(3);
        int curTemplateid = UIBattleEnterPop.GetSingleton().GetItemTemplateId(chooseId);
        int useType =  ProxyManager.bagDataProxy.GetDelayUseItemTypeByTemplateId(curTemplateid);
        int itemCount = 0;

        for(int i=0; i<count; i++)
        {
            UIChooseElement ui = items[i];
            itemCount = ProxyManager.bagDataProxy.GetItemCount(ui.templateid);
            ui.UpdateItem(itemCount);

            // Each element is first reactivated, then the rules below may hide it again; a later
            // rule overrides an earlier one.
            ui.gameObject.SetActive(true);

            if(ui.ItemType == 99)
            {
                ui.buy.gameObject.SetActive(false);
            }

            if (!ui.SellInShop)
            {
                if (itemCount == 0)
                {
                    ui.gameObject.SetActive(false);
                }
                else
                {
                    ui.gameObject.SetActive(true);
                }
            }


            // An item already held as delayed use is hidden unless it is the one in this slot; for
            // example, with template 5 in the slot and 7 used elsewhere, 7 is hidden and 5 stays.
            if (ProxyManager.bagDataProxy.IsExistDelayUse(ui.templateid))
            {
                if (curTemplateid != ui.templateid)
                {
                    ui.gameObject.SetActive(false);
                }
            }
            else
            {
                // While any type-3 item is held, type-3 elements stay visible only if this slot's
                // own item is type 3, so only a swap is possible.
                if(specialItem)
                {
                    if ( useType != 3 && ui.ItemType == 3)
                    {
                        ui.gameObject.SetActive(false);
                    }
                }
            }
        }

        // The grid and scroll view are laid out again because visibility changed.
        RefreshAdItemAliable();
        scrollView.ResetPosition();
        grid.Reposition();
    }

    float timeDetal;
    void Update()
    {
        // Polls the ad state every half second; for frames of 0.3 and 0.3 seconds the sum 0.6
        // triggers a refresh and drops the extra 0.1.
        timeDetal += Time.deltaTime;
        if (timeDetal > 0.5f)
        {
            timeDetal = 0;
            RefreshAdItemAliable();
        }
    }

    public void UpdateItemCount()
    {
        if (items == null)
        {
            return;
        }

        int count = items.Count;
        UIChooseElement ui;
        for (int i = 0; i < count; i++)
        {
            ui = items[i];
            if (ui != null)
            {
                ui.UpdateItem(ProxyManager.bagDataProxy.GetItemCount(ui.templateid));
            }
        }
    }

    /// <summary>
    /// Only the first element's free-ad button is toggled, from whether a cottage-shop ad can be
    /// watched now.
    /// </summary>
    public void RefreshAdItemAliable()
    {
        PlayerData pd = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (pd.IsAdAvaliable(WAY_OF_WATCH.CottageShop, false))
        {
            items[0].FreeAdButtonState.SetEnable();
        }
        else
        {
            items[0].FreeAdButtonState.SetDisable();
        }
    }

    /// <summary>
    /// Each Used element is cleared and announced with CottageItemCancel, which CurrentUnSet
    /// handles by making it cur with UNUSE pending.
    /// </summary>
    public void Reset()
    {
        if (items == null)
        {
            return;
        }

        int count = items.Count;
        UIChooseElement ui;
        for (int i = 0; i < count; i++)
        {
            ui = items[i];
            if(ui.Used)
            {
                ui.Used = false;
                MessageDispatcher.PostMessageWithParam(RSMessageType.CottageItemCancel, ui);
            }
        }
    }

    /// <summary>
    /// Ignored while the dialog is inactive, so selections posted to a closed dialog change
    /// nothing.
    /// </summary>
    private void CurrentSet(object param)
    {
        if(!this.isActiveAndEnabled)
        {
            return;
        }

        UIChooseElement element = (UIChooseElement)param;
        if (element == null)
        {
            if (cur != null)
            {
                // A cur whose last state was USED gets its chosen mark back and the others are
                // cleared, undoing a pending unuse.
                if (PreviousChooseItemOperate == OPERATE.USED)
                {
                    cur.SetChoose(true);
                    this.SetItemsUnused(cur);
                } else
                {
                    cur.SetChoose(false);
                }
            }
            cur = null;
            ChooseItemOperate = OPERATE.CANCEL;
            chooseTemplateId = -1;
        }
        else
        {
            chooseTemplateId = element.templateid;
            // The USED and UNUSE values set here are overwritten below; the end state of this
            // branch is always UNUSE then USED.
            if (cur != null)
            {
                cur.SetChoose(false);
                PreviousChooseItemOperate = OPERATE.USED;
                ChooseItemOperate = OPERATE.UNUSE;
            }
            cur = element;
            cur.SetChoose(true);
            this.SetItemsUnused(cur);
            PreviousChooseItemOperate = OPERATE.UNUSE;
            ChooseItemOperate = OPERATE.USED;
        }

        // The arrow showing means the guide is running: it moves to the confirm button and unlocks
        // the confirm event.
        if (ObjArrow.activeInHierarchy)
        {
            ObjArrow.SetActive(false);
            ObjArrowConfirm.SetActive(true);
            EventLockerManager.GetSingleton().Open(EVENT_ID.ITEM_CHOOSE_COMFIRM);
        }
    }

    private void CurrentUnSet(object param)
    {
        if (!this.isActiveAndEnabled)
        {
            return;
        }

        UIChooseElement element = (UIChooseElement)param;
        // A null element is ignored; otherwise it becomes cur with UNUSE pending, so confirming
        // removes the slot's entry.
        if (element != null)
        {
            element.SetChoose(false);
            cur = element;
            PreviousChooseItemOperate = OPERATE.USED;
            ChooseItemOperate = OPERATE.UNUSE;
        }
    }

    void OnEnter()
    {
        if (!IsOpen(EVENT_ID.ITEM_CHOOSE_COMFIRM))
        {
            return;
        }

        if (cur)
        {
            //替换延迟使用过的物品
            int chooseId = UIBattleEnterPop.GetSingleton().CurrentChooseItemId;
            int curTemplateid = UIBattleEnterPop.GetSingleton().GetItemTemplateId(chooseId);
            // USED removes the slot's old entry before adding cur, so one slot never holds two
            // delayed-use items.
            if (ChooseItemOperate== OPERATE.USED)
            {
                ProxyManager.bagDataProxy.RemoveDelayUse(curTemplateid);
                ProxyManager.bagDataProxy.AddDelayUse(cur.templateid,cur.ItemType);
                MessageDispatcher.PostMessageWithParam(RSMessageType.CottageItemConfirm, chooseTemplateId);
            }
            else if(ChooseItemOperate==OPERATE.UNUSE)
            {
                ProxyManager.bagDataProxy.RemoveDelayUse(curTemplateid);
                chooseTemplateId = -1;
                MessageDispatcher.PostMessageWithParam(RSMessageType.CottageItemConfirm, -1);
            }
        }

        // The confirm arrow showing means the guide step is active: it unlocks the plot start,
        // shows the popup's arrow and saves the guide as complete.
        if (ObjArrowConfirm.activeInHierarchy)
        {
            EventLockerManager.GetSingleton().Close(EVENT_ID.PLOT_SLOT_1);
            UIBattleEnterPop bep = UIBattleEnterPop.GetSingleton();
            bep.ObjArrowConfirm.SetActive(true);
            EventLockerManager.GetSingleton().Open(EVENT_ID.PLOT_START);
            ProxyManager.playerDataProxy.GuideItemComplete = true;
            ProxyManager.playerDataProxy.WriteGuideData();
        }
        // The dialog closes even when cur is unset or the operation is NONE or CANCEL, with no bag
        // change then.
        UIPanelManager.Instance.CloseUI(UIName);
    }


    public void RefreshScrollView()
    {
    }
}
