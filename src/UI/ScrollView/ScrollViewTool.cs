/*
 * Builds a scroll list that reuses a fixed set of entries. It sizes the set from how many cells
 * fit in the panel, adds one spare entry when the data is longer, and hooks the panel's clip
 * movement. As the content scrolls, the entries are refilled with a sliding window of data indices
 * and repositioned by ScrollViewItem.FillItem.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ScrollViewTool
{
    public static void CreateScrollView<T>(UIGrid grid, GameObject templateItem, IList datas, List<T> scrollItems)
        where T : ScrollViewItem
    {
        NGUITools.DestroyChildren(grid.transform);

        UIScrollView scrollView = grid.transform.parent.GetComponent<UIScrollView>();

        if (scrollItems == null)
        {
            scrollItems = new List<T>();
        }
        else
        {
            // The caller's list is cleared and refilled with the new entries, in step with the
            // destroyed children.
            scrollItems.Clear();
        }

        int childCount = datas.Count;
        int num = 0;
        int lastIndex = 0;
        Vector3 lastPos = Vector3.zero;
        UIPanel panel = scrollView.GetComponent<UIPanel>();
        if (scrollView.movement == UIScrollView.Movement.Vertical)
        {
            // This is the count of whole cells visible. For example, a height of 400 with a
            // cellHeight of 100 gives 4.
            num = Mathf.RoundToInt(panel.height / grid.cellHeight);
        }
        else if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            num = Mathf.RoundToInt(panel.width / grid.cellWidth);
        }

        scrollView.onMomentumMove = null;
        panel.onClipMove = null;
        // When all the data fits and the scroll view does not disable dragging itself, momentum
        // springs the panel back to lastPos.
        if (!scrollView.disableDragIfFits && childCount <= num)
        {
            lastPos = panel.transform.localPosition;
            scrollView.onMomentumMove = () => { };
            scrollView.onMomentumMove = () =>
            {
                SpringPanel.Begin(panel.gameObject, lastPos, 13f).strength = 8f;
            };
        }

        if (childCount > num + 1)
        {
            // Only num + 1 entries are created and reused. For example, 50 data items with 4
            // visible cells gives 5 entries.
            childCount = num + 1;
            panel.onClipMove = (UIPanel uiPanel) =>
            {
                Vector3 offset = lastPos - panel.transform.localPosition;
                float val = (offset.y != 0 ? offset.y : offset.x);

                if (scrollView.movement == UIScrollView.Movement.Vertical)
                {
                    // Movement back past the starting position is ignored on both axes. Only
                    // scrolling forward into the data refills entries.
                    if (val > 0)
                    {
                        return;
                    }
                    val = -val;
                }
                else
                {
                    if (val < 0)
                    {
                        return;
                    }
                }

                int index;

                if (scrollView.movement == UIScrollView.Movement.Vertical)
                {
                    // This is the first data index in the window. For example, a value of 250 with
                    // a cellHeight of 100 gives index 2, so the entries show data items 2 to 6.
                    index = Mathf.FloorToInt(val / grid.cellHeight);
                }
                else
                {
                    index = Mathf.FloorToInt(val / grid.cellWidth);
                }

                if (index == lastIndex)
                {
                    return;
                }
                // The window stops at the end of the data. With 50 items and 5 entries, the
                // largest index is 45.
                if (index + childCount > datas.Count)
                {
                    return;
                }
                lastIndex = index;

                for (int i = index; i < childCount + index; i++)
                {
                    // Entry k always shows data item index + k, and FillItem moves it to that
                    // item's cell.
                    scrollItems[i - index].FillItem(datas, i);
                }
            };
        }

        for (int i = 0; i < childCount; i++)
        {
            GameObject child = NGUITools.AddChild(grid.gameObject, templateItem);
            child.SetActive(true);
            T item = child.AddComponent<T>();
            item.grid = grid;
            item.FindItem();
            item.FillItem(datas, i);
            scrollItems.Add(item);
        }

        lastPos = panel.transform.localPosition;

        grid.Reposition();
    }
}
