/*
 * Static helpers for NGUI-based screens. They clear, toggle, count and instantiate children under
 * a Transform, shift widget depths, and build layer masks. They run actions after a number of
 * frames or seconds through a caller's MonoBehaviour, which runs and owns each coroutine. They
 * also open popup panels through UIPanelManager and then fill them through each panel's singleton.
 * CreateUIEffect builds on CreateObject and UpdateDepth, and the shorter popup overloads forward
 * to the fuller ones with the title "HINT".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIUtility
{
    /// <summary>
    /// Destroys every child of the grid's transform; the grid is not repositioned here.
    /// </summary>
    public static void ClearGrid(UIGrid grid)
    {
        ClearChildren(grid.transform);
    }

    public static void ClearChildren(Transform tran)
    {
        GameObject excludeChild = null;

        ClearChildren(tran, excludeChild);
    }

    /// <summary>
    /// Walks the children from last to first because DestroyImmediate detaches each child at once,
    /// which would shift the indices of a forward loop. A null excludeChild matches no live child,
    /// so every child is destroyed.
    /// </summary>
    public static void ClearChildren(Transform tran, GameObject excludeChild)
    {
        for (int i = tran.childCount - 1; i >= 0; --i)
        {
            GameObject g = tran.GetChild(i).gameObject;

            if (g == excludeChild)
            {
                continue;
            }

            g.SetActive(false);

            GameObject.DestroyImmediate(g);
        }
    }

    /// <summary>
    /// Same as the single-exclusion overload, but skips each child found in excludeChildren; a null
    /// collection destroys all children. Contains is the LINQ call, which for a list scans the
    /// whole list once per child.
    /// </summary>
    public static void ClearChildren(Transform tran, IEnumerable<GameObject> excludeChildren)
    {
        for (int i = tran.childCount - 1; i >= 0; --i)
        {
            GameObject g = tran.GetChild(i).gameObject;

            if (excludeChildren != null)
            {
                if (excludeChildren.Contains(g))
                {
                    continue;
                }
            }

            g.SetActive(false);

            GameObject.DestroyImmediate(g);
        }
    }

    /// <summary>
    /// Sets the active flag on every child not in excludeChildren, and a null collection excludes
    /// none; nothing is removed, so the loop order has no effect here.
    /// </summary>
    public static void ActiveChildren(Transform tran, IEnumerable<GameObject> excludeChildren, bool active)
    {
        for (int i = tran.childCount - 1; i >= 0; --i)
        {
            GameObject g = tran.GetChild(i).gameObject;

            if (excludeChildren != null)
            {
                if (excludeChildren.Contains(g))
                {
                    continue;
                }
            }

            g.SetActive(active);
        }
    }
    /// <summary>
    /// Same work as the overload above, with the parameters reordered so the exclusion list can be
    /// left out.
    /// </summary>
    public static void ActiveChildren(Transform tran, bool active, IEnumerable<GameObject> excludeChildren = null)
    {
        for (int i = tran.childCount - 1; i >= 0; --i)
        {
            GameObject g = tran.GetChild(i).gameObject;

            if (excludeChildren != null)
            {
                if (excludeChildren.Contains(g))
                {
                    continue;
                }
            }

            g.SetActive(active);
        }
    }

    public static GameObject GetInactiveChild(Transform tran)
    {
        return GetInactiveChild(tran, 0);
    }

    /// <summary>
    /// Returns the first child at or after startIndex whose own active flag is off, ignoring the
    /// parent's state. Returns null if none is found or startIndex is at or past childCount. With
    /// children active, inactive, inactive and startIndex 2, it returns the third child.
    /// </summary>
    public static GameObject GetInactiveChild(Transform tran, int startIndex)
    {
        GameObject g;
        for (int i = startIndex; i < tran.childCount; i++)
        {
            g = tran.GetChild(i).gameObject;
            if (g.activeSelf == false)
            {
                return g;
            }
        }
        return null;
    }

    /// <summary>
    /// Resolves to the desc/callback/fullScreen overload of PopupConfirm, so it only opens the
    /// UIPopMessage panel. With a null desc and no callback, the panel's text and callbacks are
    /// left as they were.
    /// </summary>
    public static void ShowWarnning()
    {
        PopupConfirm(null, null, false);
    }

    /// <summary>
    /// With includeInactive false, counts only children whose activeSelf is true, so a child
    /// switched on under an inactive tran still counts.
    /// </summary>
    public static int GetChildCount(Transform tran, bool includeInactive)
    {
        if (includeInactive)
        {
            return tran.childCount;
        }
        else
        {
            int count = 0;

            for (int i = 0; i < tran.childCount; i++)
            {
                if (tran.GetChild(i).gameObject.activeSelf)
                {
                    count++;
                }
            }

            return count;
        }
    }

    /// <summary>
    /// Places the copy at the parent's local origin with unit scale.
    /// </summary>
    public static GameObject CreateObject(UnityEngine.Object template, Transform parent)
    {
        return CreateObject(template,
            parent,
            Vector3.zero,
            Vector3.one);
    }

    /// <summary>
    /// Uses the parent's own localPosition and localScale as the new child's local values, so the
    /// copy is offset and scaled inside the parent by those same amounts.
    /// </summary>
    public static GameObject CreateObjectWithoutUniform(UnityEngine.Object template, Transform parent)
    {
        return CreateObject(template,
            parent,
            parent.localPosition,
            parent.localScale);
    }

    /// <summary>
    /// A null template yields null. The parent's layer is copied onto the whole new hierarchy
    /// before it is attached; with a null parent the copy keeps its own layers and stays at the
    /// scene root.
    /// </summary>
    public static GameObject CreateObject(UnityEngine.Object template, Transform parent, Vector3 pos, Vector3 scale)
    {
        if (template == null)
        {
            return null;
        }

        GameObject go = GameObject.Instantiate(template) as GameObject;

        if (parent != null)
        {
            UIUtility.UpdateLayer(go, parent.gameObject.layer, true);
        }

        Transform ts = go.transform;

        // Assigning parent keeps the world transform, so localPosition and localScale are
        // overwritten right after to pin the copy to pos and scale in the parent's space.
        ts.parent = parent;
        ts.localPosition = pos;
        ts.localScale = scale;

        return go;
    }

    public static void UpdateLayer(GameObject target, int layer, bool recursion)
    {
        target.layer = layer;

        if (recursion)
        {
            Transform trans = target.transform;

            for (int i = 0; i < trans.childCount; i++)
            {
                UpdateLayer(trans.GetChild(i).gameObject, layer, recursion);
            }
        }
    }

    /// <summary>
    /// Moves the target's widgets so the first one lands at depth while keeping the gaps between
    /// them; depth is turned into an offset before use. Own widgets at 5 and 7 with depth 10 give
    /// an offset of 5, so they become 10 and 12. With recursion, every descendant widget also gains
    /// 5.
    /// </summary>
    public static void UpdateDepth(GameObject target, int depth, bool recursion)
    {
        UIWidget[] widgetArray = target.GetComponents<UIWidget>();
        if (widgetArray.Length > 0)
        {
            depth -= widgetArray[0].depth;
        }

        for (int i = 0; i < widgetArray.Length; i++)
        {
            widgetArray[i].depth += depth;
        }

        if (recursion)
        {
            // GetComponentsInChildren also returns the target's own widgets and those on inactive
            // children; the target's widgets are skipped below since they were already moved.
            UIWidget[] widgetChildArray = target.GetComponentsInChildren<UIWidget>(true);

            // When the target has no widget, the offset comes from the first descendant instead:
            // descendants at 3 and 4 with depth 10 become 10 and 11.
            if (widgetArray.Length == 0 && widgetChildArray.Length > 0)
            {
                depth -= widgetChildArray[0].depth;
            }

            for (int i = 0; i < widgetChildArray.Length; i++)
            {
                if (widgetChildArray[i].gameObject == target)
                {
                    continue;
                }

                widgetChildArray[i].depth += depth;
            }
        }
    }

    /// <summary>
    /// Turns a layer index into a single-bit mask: layer 5 gives 1 &lt;&lt; 5 = 32. Negative
    /// indices give an empty mask, and indices above 31 give -1, with all bits set, which matches
    /// every layer.
    /// </summary>
    public static LayerMask GetLayerMask(LayerDefine_Project layer)
    {
        int i = (int)layer;

        if (i < 0)
        {
            return (LayerMask)0;
        }
        else if (i > 31)
        {
            return (LayerMask)(-1);
        }
        else
        {
            return (LayerMask)(1 << i);
        }
    }
    /// <summary>
    /// Same mapping for the engine-side layer enum.
    /// </summary>
    public static LayerMask GetLayerMask(LayerDefine_Unity3D layer)
    {
        int i = (int)layer;

        if (i < 0)
        {
            return (LayerMask)0;
        }
        else if (i > 31)
        {
            return (LayerMask)(-1);
        }
        else
        {
            return (LayerMask)(1 << i);
        }
    }

    /// <summary>
    /// Starts the coroutine only while mono's object is active in the hierarchy, since Unity cannot
    /// start a coroutine on an inactive object. Otherwise the call is dropped and the action never
    /// runs.
    /// </summary>
    public static void DelayFrameCall(MonoBehaviour mono, int count, System.Action<object[]> action, params object[] args)
    {
        if (mono.gameObject.activeInHierarchy)
        {
            mono.StartCoroutine(DelayFrameCall(count, action, args));
        }
    }

    /// <summary>
    /// Yields count frames before calling action with args. StartCoroutine runs the body up to the
    /// first yield at once, so a count of zero or less invokes the action inside the starting call.
    /// </summary>
    static IEnumerator DelayFrameCall(int count, System.Action<object[]> action, params object[] args)
    {
        while (count-- > 0)
        {
            yield return null;
        }

        action(args);
    }

    public static void DelayFrameCall(int count, System.Action action, MonoBehaviour mono)
    {
        if (mono.gameObject.activeInHierarchy)
        {
            mono.StartCoroutine(DelayFrameCall(count, action));
        }
    }

    static IEnumerator DelayFrameCall(int count, System.Action action)
    {
        while (count-- > 0)
        {
            yield return null;
        }

        action();
    }

    /// <summary>
    /// Calls Reposition after count frames; the caller must start this enumerator itself, which the
    /// overload below does.
    /// </summary>
    public static IEnumerator DelayReposition(UIGrid grid, int count)
    {
        while (count-- > 0)
        {
            yield return null;
        }

        grid.Reposition();
    }
    
    /// <summary>
    /// Returns null when mono's object is inactive, so a caller that later stops the coroutine must
    /// check for null.
    /// </summary>
    public static Coroutine DelayReposition(MonoBehaviour mono, UIGrid grid, int count)
    {
        Coroutine coroutine = null;

        if (mono.gameObject.activeInHierarchy)
        {
            coroutine = mono.StartCoroutine(DelayReposition(grid, count));
        }

        return coroutine;
    }

    /// <summary>
    /// Unlike the grid version, this only sets repositionNow and leaves the table to lay itself out
    /// on its own update.
    /// </summary>
    public static IEnumerator DelayReposition(UITable table, int count)
    {
        while (count-- > 0)
        {
            yield return null;
        }

        table.repositionNow = true;
    }

    public static Coroutine DelayReposition(MonoBehaviour mono, UITable table, int count)
    {
        Coroutine coroutine = null;

        if (mono.gameObject.activeInHierarchy)
        {
            coroutine = mono.StartCoroutine(DelayReposition(table, count));
        }

        return coroutine;
    }

    /// <summary>
    /// WaitForSeconds follows scaled time, so a time scale of zero holds the callback back.
    /// </summary>
    static IEnumerator DelayTimeCall(float seconds, System.Action callback)
    {
        yield return new WaitForSeconds(seconds);

        callback();
    }

    /// <summary>
    /// Unlike the frame-based starters, this makes no active check, so mono must be active.
    /// </summary>
    public static Coroutine DelayTimeCall(float seconds, System.Action callback, MonoBehaviour mono)
    {
        var coroutine = mono.StartCoroutine(DelayTimeCall(seconds, callback));

        return coroutine;
    }

    /// <summary>
    /// The null check covers an object destroyed during the wait.
    /// </summary>
    static IEnumerator DelayActive(float seconds, GameObject obj, bool active)
    {
        yield return new WaitForSeconds(seconds);

        if (obj != null)
        {
            obj.SetActive(active);
        }
    }

    public static Coroutine DelayActive(float seconds, GameObject obj, bool active, MonoBehaviour mono)
    {
        var coroutine = mono.StartCoroutine(DelayActive(seconds, obj, active));

        return coroutine;
    }

    static IEnumerator DelayFrameActive(int frameCount, GameObject obj, bool active)
    {
        while (frameCount-- > 0)
        {
            yield return null;
        }

        if (obj != null)
        {
            obj.SetActive(active);
        }
    }
    
    public static Coroutine DelayFrameActive(int frameCount, GameObject obj, bool active, MonoBehaviour mono)
    {
        var coroutine = mono.StartCoroutine(DelayFrameActive(frameCount, obj, active));

        return coroutine;
    }

    public static void Prompt(string desc)
    {
    }
    
    public static void PopupWarning(string desc)
    {
    }
    /// <summary>
    /// Opens the text popup panel first and then fills it through the UITextPop singleton; close is
    /// passed on to SetText.
    /// </summary>
    public static void ShowTextAlert(TEXT_DEFINES.ID index, bool close = false)
    {
        UIPanelManager.Instance.OpenUI("UIText_popup");
        UITextPop.GetSingleton().SetText(index, close);
    }
    public static void ShowWelcomeAlert(TEXT_DEFINES.ID index)
    {
        UIPanelManager.Instance.OpenUI("UIWelcome_popup");
        UIWelcomeText.GetSingleton().SetText(index);
    }
    public static void ShowItemConfirm(TEXT_DEFINES.ID index, string iconName, string ItemName, int count = 0)
    {
        UIPanelManager.Instance.OpenUI("UIItemConfirm");
        UIConfirm.GetSingleton().UpdateItem(index, iconName, ItemName, count);
    }
    /// <summary>
    /// Same as the overload above, with an empty item name.
    /// </summary>
    public static void ShowItemConfirm( TEXT_DEFINES.ID index, string iconName, int count = 0)
    {
        UIPanelManager.Instance.OpenUI("UIItemConfirm");
        UIConfirm.GetSingleton().UpdateItem(index, iconName, string.Empty, count);
    }

    /// <summary>
    /// Lowers the background music for a short time, then opens the map panel.
    /// </summary>
    public static void OpenUIMap()
    {
        FMODAudioPlayer.SharedInstance().ReduceBgMusicVolumeShortTime(0.3f);
        UIPanelManager.Instance.OpenUI("UIMap");
    }

    /// <summary>
    /// Does the same as the two-argument ShowTextAlert, then stores del together with data on the
    /// same popup.
    /// </summary>
    public static void ShowTextAlert(TEXT_DEFINES.ID index, CallBack del, object data, bool close = false)
    {
        UIPanelManager.Instance.OpenUI("UIText_popup");
        UITextPop.GetSingleton().SetText(index, close);
        UITextPop.GetSingleton().SetCallBack(del, data);
    }
    public static void ShowWelcomeAlert(TEXT_DEFINES.ID index, UIWelcomeText.CallBack del)
    {
        UIPanelManager.Instance.OpenUI("UIWelcome_popup");
        UIWelcomeText.GetSingleton().SetText(index);
        UIWelcomeText.GetSingleton().SetCallBack(del);
    }
    /// <summary>
    /// Does nothing when OpenUI reports failure. An empty desc leaves the popup's current text and
    /// scale untouched, and the scale is applied only together with new text. cancelCallBack
    /// reaches the popup only when confirmCallback is non-null.
    /// </summary>
    public static void PopupConfirm(string title, string desc, System.Action confirmCallback, bool fullScreen, float scaleVal = 1, System.Action cancelCallBack = null)
    {
        if (UIPanelManager.Instance.OpenUI("UIPopMessage"))
        {
            if (string.IsNullOrEmpty(desc))
            { }
            else
            {
                if (UIPopMessage.GetSingleton().desc != null)
                {
                    UIPopMessage.GetSingleton().SetContent(desc);
                    UIPopMessage.GetSingleton().SetScale(scaleVal);
                }
            }

            if (confirmCallback != null)
            {
                UIPopMessage.GetSingleton().SetCallBack(confirmCallback, cancelCallBack);
            }
        }
    }
    /// <summary>
    /// Text and icon are written straight to the panel's fields, and only when desc is non-empty
    /// and UIConfirm is initialized. An empty desc keeps the previous icon as well as the previous
    /// text.
    /// </summary>
    public static void PopupConfirmWithIcon(string title, string desc, string iconName, System.Action confirmCallback, bool fullScreen)
    {
        if (UIPanelManager.Instance.OpenUI("UIConfirm"))
        {
            if (!string.IsNullOrEmpty(desc))
            {
                if (UIConfirm.IsInitialized())
                {
                    if (UIConfirm.GetSingleton().desc != null)
                    {
                        UIConfirm.GetSingleton().desc.text = desc;
                    }
                    UIConfirm.GetSingleton().monsterIcon.spriteName = iconName;
                }
            }

            if (confirmCallback != null)
            {
                UIConfirm.GetSingleton().SetCallBack(confirmCallback);
            }
        }
    }
    public static void PopupConfirm(string desc, System.Action confirmCallback = null, bool fullScreen = false, float scaleVal = 1, System.Action cancelCallBack = null, bool isLongLink = false)
    {
        PopupConfirm("HINT", desc, confirmCallback, fullScreen, scaleVal, cancelCallBack);
    }
    public static void PopupConfirmWithIcon(string desc, string iconName, System.Action confirmCallback = null, bool fullScreen = false)
    {
        PopupConfirmWithIcon("HINT", desc, iconName, confirmCallback, fullScreen);
    }
    public static void JumpUI2Shop()
    {
    }
    private static void _OpenRechargeTab()
    {
    }
    public static void ShowHelp(string desc)
    {
    }
    public static void PopFloatTextMiddle(string text, Color color, string icon)
    {
    }
    /// <summary>
    /// If CreateObject returns null, so does this method. When parent carries a UIPanel, every
    /// particle renderer in the effect gets the panel's sorting order, and each of its materials
    /// gets the panel's starting render queue.
    /// </summary>
    public static GameObject CreateUIEffect(string effectName, GameObject parent)
    {
        UnityEngine.Object obj = null;
        GameObject effectObject = CreateObject(obj, parent.transform);

        if (effectObject == null)
        {
            return null;
        }

        UIPanel panel = parent.GetComponent<UIPanel>();
        if (panel != null)
        {
            ParticleSystem[] particleSystemArray = effectObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSystem in particleSystemArray)
            {
                for (int i = 0; i < particleSystem.GetComponent<Renderer>().materials.Length; ++i)
                {
                    particleSystem.GetComponent<Renderer>().sortingOrder = panel.sortingOrder;
                    particleSystem.GetComponent<Renderer>().materials[i].renderQueue = panel.startingRenderQueue;
                }
            }
        }

        // With a widget on parent, the effect's widgets are shifted so the first sits one below
        // the parent's depth; a parent at 20 puts it at 19.
        UIWidget widget = parent.GetComponent<UIWidget>();
        if (widget != null)
        {
            UpdateDepth(effectObject, parent.GetComponent<UIWidget>().depth - 1, true);
        }

        return effectObject;
    }

    /// <summary>
    /// Passes bSmall as true, so the small effect variant is used.
    /// </summary>
    public static void ShowBtnRewardEffect(bool bShow, ref GameObject effectObj, GameObject parent, bool bRemove, int depth)
    {
        ShowBtnRewardEffect(bShow, ref effectObj, parent, bRemove, true, depth);
    }

    /// <summary>
    /// effectObj is the caller's cache. Showing creates it once and reactivates it on later calls.
    /// Hiding deactivates it, and with bRemove also destroys it and clears the caller's reference
    /// so the next show builds a new one.
    /// </summary>
    public static void ShowBtnRewardEffect(bool bShow, ref GameObject effectObj, GameObject parent, bool bRemove, bool bSmall, int depth)
    {
        if (bShow)
        {
            if (effectObj == null)
            {
                effectObj = CreateUIEffect(bSmall ? "UiLingjiang_small" : "UiLingjiang", parent);
            }

            if (effectObj != null)
            {
                effectObj.SetActive(true);
            }
        }
        else
        {
            if (effectObj != null)
            {
                effectObj.SetActive(false);
                if (bRemove)
                {
                    GameObject.Destroy(effectObj);
                    effectObj = null;
                }
            }
        }
    }
    /// <summary>
    /// Enumerator for the caller to start; it hides obj once the wait ends.
    /// </summary>
    public static IEnumerator WaitAndHide(float seconds, GameObject obj)
    {
        yield return new WaitForSeconds(seconds);
        obj.SetActive(false);
    }
    public static void ShowReloginRequest()
    {
    }
    /// <summary>
    /// Picks a frame sprite name by quality and screen type: Green maps to the 03 sprites, Blue to
    /// 02 and Purple to 01. Any other quality or type falls through to an empty string.
    /// </summary>
    public static string GetBackBoardByQuality(ParentType type, Quality quality)
    {
        switch (quality)
        {
            case Quality.Green:
                switch (type)
                {
                    case ParentType.SHOP: return "btn_shop_hero03";
                    case ParentType.ALTAR: return "altar_hero_frame_03";
                    case ParentType.SHOP_POP: return "popup_shophero03";
                    case ParentType.ALTAR_POP: return "popup_altarhero03";
                }
                break;
            case Quality.Blue:
                switch (type)
                {
                    case ParentType.SHOP: return "btn_shop_hero02";
                    case ParentType.ALTAR: return "altar_hero_frame_02";
                    case ParentType.SHOP_POP: return "popup_shophero02";
                    case ParentType.ALTAR_POP: return "popup_altarhero02";
                }
                break;
            case Quality.Purple:
                switch (type)
                {
                    case ParentType.SHOP: return "btn_shop_hero01";
                    case ParentType.ALTAR: return "altar_hero_frame_01";
                    case ParentType.SHOP_POP: return "popup_shophero01";
                    case ParentType.ALTAR_POP: return "popup_altarhero01";
                }
                break;
        }
        return string.Empty;
    }
}
