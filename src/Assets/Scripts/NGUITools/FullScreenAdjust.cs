/*
 * Each time the object is enabled, resizes the attached UISprite to fill the screen in UIRoot
 * units plus a fixed margin, then sizes any BoxCollider to match the sprite.
 */
using UnityEngine;

public class FullScreenAdjust : MonoBehaviour
{
    public bool AdjustWidth = true;
    public bool AdjustHeight = true;

    public int OffsetWidth = 50;
    public int OffsetHeight = 50;

    // Use this for initialization
    void Start()
    {
        
    }

    void OnEnable()
    {
        UIRoot uiRoot = UIPanelManager.Instance.Root;
        if (uiRoot != null)
        {
            // Converts pixels to UI units by the root's active height, so height always equals
            // activeHeight; e.g. activeHeight 640 on a 1280x720 screen gives width
            // ceil(1137.8)=1138.
            float scale = (float)uiRoot.activeHeight / Screen.height;
            int height = Mathf.CeilToInt(Screen.height * scale);
            int width = Mathf.CeilToInt(Screen.width * scale);

            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                if (AdjustWidth)
                {
                    sprite.width = width + OffsetWidth;
                }
                if (AdjustHeight)
                {
                    sprite.height = height + OffsetHeight;
                }

            }
            BoxCollider collider = GetComponent<BoxCollider>();
            if (collider != null && sprite != null)
            {
                collider.size = new Vector3(sprite.width, sprite.height);
            }
        }
    }
}
