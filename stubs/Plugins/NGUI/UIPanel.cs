// Stands in for NGUI's UIPanel, UIRoot and UIAnchor: depth, clip size and render values are kept (nothing is drawn).
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public int depth;
    public int sortingOrder;
    public int startingRenderQueue = 3000;
    // Centre (x, y) and size (z, w) of the clipped area; a size of 0 = the whole screen.
    public Vector4 baseClipRegion;
    public OnClippingMoved onClipMove;

    public float width
    {
        get { return baseClipRegion.z > 0f ? baseClipRegion.z : Screen.width * ScreenScale(); }
    }

    public float height
    {
        get { return baseClipRegion.w > 0f ? baseClipRegion.w : Screen.height * ScreenScale(); }
    }

    float ScreenScale()
    {
        UIRoot root = GetComponentInParent<UIRoot>();
        return root != null ? (float)root.activeHeight / Screen.height : 1f;
    }

    public Vector2 GetViewSize()
    {
        return new Vector2(width, height);
    }

    public Vector3[] localCorners
    {
        get
        {
            float x = width * 0.5f;
            float y = height * 0.5f;
            float cx = baseClipRegion.x;
            float cy = baseClipRegion.y;
            return new Vector3[] { new Vector3(cx - x, cy - y), new Vector3(cx - x, cy + y), new Vector3(cx + x, cy + y), new Vector3(cx + x, cy - y) };
        }
    }

    public void Refresh() { }

    public void SetDirty() { }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
    }
}

public class UIAnchor : MonoBehaviour { }
