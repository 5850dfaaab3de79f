/*
 * Shows a ranking hero icon and frame, both white when owned and black otherwise.
 */
using UnityEngine;

public class UIRankHeroIconItem : MonoBehaviour 
{
    public UISprite heroIcon;
    public UISprite bg;
    public void Init(int _heroId , bool _isOwn = false)
    {
        heroIcon.color = _isOwn ? Color.white : Color.black;
        bg.color = _isOwn ? Color.white : Color.black;
        heroIcon.spriteName = ProxyManager.heroDataProxy.GetTemplateById(_heroId).NameIcon;
        // Integer division picks the frame, so hero 305 gives suffix 3.
        bg.spriteName = "ranking_list_headframe0" + _heroId / 100;
    }
}
