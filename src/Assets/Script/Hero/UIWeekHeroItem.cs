/*
 * Shows a hero's icon: Init stores the id and sets the sprite from its template, leaving the icon
 * unchanged when none is found.
 */
using UnityEngine;

public class UIWeekHeroItem : MonoBehaviour
{
    public UISprite HeroIcon;

    [HideInInspector] public int HeroId;
    
    public UITweener TweenerRotation;

    void Awake()
    {
    }

    public void Init(int heroid)
    {
        HeroId = heroid;
        var hero = ProxyManager.heroDataProxy.GetTemplateById(HeroId);
        if (hero != null)
        {
            HeroIcon.spriteName = hero.Icon;
        }
    }
}
