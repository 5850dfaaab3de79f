// Stand-in for 2D Toolkit (tk2d): sprites, sprite animator and camera that keep the values they are given.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public string spriteName;

    public void SetSprite(string name)
    {
        spriteName = name;
    }

    public void MakePixelPerfect()
    {
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimator : MonoBehaviour
{
}

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1f;

    public Camera ScreenCamera
    {
        get
        {
            Camera camera = GetComponent<Camera>();
            return camera != null ? camera : gameObject.AddComponent<Camera>();
        }
    }

    // The screen's extents in camera space
    public Rect ScreenExtents
    {
        get
        {
            Vector3 min = ScreenCamera.ViewportToWorldPoint(Vector3.zero) - transform.position;
            Vector3 max = ScreenCamera.ViewportToWorldPoint(Vector3.one) - transform.position;
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }
    }
}
