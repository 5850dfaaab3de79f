// Stands in for NGUI's layout helpers (UIGrid, UITable, UIScrollView, UICenterOnChild, SpringPanel, SpringPosition): they keep values, nothing is laid out or dragged; a scroll view's scroll moves it by cells of its grid.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
    }
}

public class UITable : MonoBehaviour
{
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public float scrollWheelFactor = 0.25f;
    public bool disableDragIfFits;
    public OnDragNotification onMomentumMove;

    public bool isDragging
    {
        get { return false; }
    }

    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;

    [System.NonSerialized] int mCell;

    public void ResetPosition()
    {
        mCell = 0;
        UpdateScrollbars();
    }

    // A scroll wheel turn moves the view one cell of its grid towards delta's side (no momentum), within the grid
    public void Scroll(float delta)
    {
        UIGrid grid = GetComponentInChildren<UIGrid>();
        if (grid == null || delta == 0f) return;
        mCell = Mathf.Clamp(mCell + (delta > 0f ? 1 : -1), 0, Mathf.Max(0, grid.transform.childCount - 1));
        UpdateScrollbars();
    }

    // The scroll bar of the movement shows the view's place: 0 at the first cell, 1 at the last
    void UpdateScrollbars()
    {
        UIGrid grid = GetComponentInChildren<UIGrid>();
        float amount = grid == null || grid.transform.childCount < 2 ? 0f : mCell / (float)(grid.transform.childCount - 1);
        UIProgressBar bar = movement == Movement.Vertical ? verticalScrollBar : horizontalScrollBar;
        if (bar != null) bar.value = amount;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    [System.NonSerialized] GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}

// Springs straight to its target.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        go.transform.localPosition = pos;
        return sp;
    }
}

public class SpringPosition : MonoBehaviour { }
