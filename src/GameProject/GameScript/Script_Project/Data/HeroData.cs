/*
 * Serializable record of an owned hero. The constructor copies the max level, star, quality and
 * perfect-attack event from the hero template when one exists, then builds the talent list from
 * the template's Passive string. ExpChange adds gold to exp once GoldChange accepts it, and gains
 * one level per 100 exp up to lvMax.
 */
using System;
using System.Collections.Generic;

//a hero the player owns
[Serializable]
public class HeroData
{
    public int templateid;
    public int status;      //1 = main hero
    public int Trail;       //1 = trial hero
    public int level;
    public int lvMax;
    public int star;
    public int exp;
    public Quality mQuality;
    public string AudioEventPerfect;    //FMOD event of a perfect attack
    public List<int> talent = new List<int>();

    public HeroData(int templateid, int level)
    {
        this.templateid = templateid;
        this.level = level;
        UNetPkg.HeroTemplate template = ProxyManager.heroDataProxy.GetTemplateById(templateid);
        if (template != null)
        {
            lvMax = template.maxlevel;
            star = template.Star;
            mQuality = (Quality)template.Star;
            AudioEventPerfect = template.AudioPerfectAttack;
        }
        RefreshTalent();
    }

    //upgrade by spending gold: every 100 gold spent is one level
    public void ExpChange(int gold)
    {
        // At max level, or when GoldChange returns false, exp stays unchanged and no message is
        // posted.
        if (level >= lvMax || !ProxyManager.playerDataProxy.GoldChange(gold, string.Empty))
        {
            return;
        }
        exp += gold;
        // Example: exp 40 plus 250 gold makes 290. That is two level-ups with two LevelUp posts,
        // leaving exp at 90. At lvMax the loop stops and the leftover exp stays.
        while (exp >= 100 && level < lvMax)
        {
            exp -= 100;
            level++;
            MessageDispatcher.PostMessage(RSMessageType.LevelUp);
        }
        MessageDispatcher.PostMessage(RSMessageType.HeroExpChange);
    }

    //talents from the hero template's passive list
    public void RefreshTalent()
    {
        // Clearing first stops repeated calls from stacking talents. With no template, the list
        // stays empty.
        talent.Clear();
        UNetPkg.HeroTemplate template = ProxyManager.heroDataProxy.GetTemplateById(templateid);
        if (template != null)
        {
            Utility.ParseStringToInt(template.Passive, ref talent);
        }
    }
}
