// Stands in for NGUI's widgets (UIRect, UIWidget, UISprite with this game's red, UILabel, UITexture, UIAtlas, UIFont): values are kept, nothing is drawn.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    float mAlpha = 1f;

    public virtual float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    public Texture mainTexture;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public bool isVisible
    {
        get { return color.a > 0.001f && enabled && gameObject.activeInHierarchy; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public void MarkAsChanged() { }

    public void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
    public UIAtlas atlas;
    // This game's grey-out value of the sprite's shader.
    public float red;

    [System.NonSerialized] UISpriteData mData;

    // Without atlas art the sprite's data is the size the sprite first had.
    public UISpriteData GetAtlasSprite()
    {
        if (mData == null)
        {
            mData = new UISpriteData();
            mData.width = width;
            mData.height = height;
        }
        return mData;
    }
}

public class UISpriteData
{
    public int width;
    public int height;
}

public class UITexture : UIBasicSprite
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }
