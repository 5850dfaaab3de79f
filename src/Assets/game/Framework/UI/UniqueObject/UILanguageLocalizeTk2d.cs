/*
 * Sets the tk2dSprite on this object to the sprite name looked up by id and makes it
 * pixel-perfect, on Start and on each later re-enable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UILanguageLocalizeTk2d : MonoBehaviour
{
    [HideInInspector]
    public tk2dSprite Sprite;

    public TEXT_DEFINES.ID id = TEXT_DEFINES.ID.UI_text_1;
    /// <summary>
    /// Keeps OnEnable from localizing until Start has fetched the sprite.
    /// </summary>
    bool mStarted;
    
    void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize();
        }
    }

    void Start()
    {
        Sprite = GetComponent<tk2dSprite>();

        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {

        if (Sprite != null)
        {   
            string sprite = Utility.GetString(id);  

            Sprite.SetSprite(sprite);
            Sprite.MakePixelPerfect();
        }
    }  
}
