/*
 * Fills a hero card or preview from a hero template: name, level, quality border, hp bar width,
 * description, talent icons, and either an icon sprite or a live Spine model. Init takes owned
 * hero data and overwrites the template's level, border and talents with the hero's own values.
 * InitbyTemplateId and InitByTemplate show only the template defaults. The model path instantiates
 * a prefab under modelAnchor, and LateUpdate keeps its material on a UI shader with a render queue
 * one above the parent panel's starting queue. Talent rows are pooled in talentinfos and grown as
 * needed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHeroInfo : MonoBehaviour
{
    public UISprite backborder;
    public UILabel name;
    public UISprite icon;
    public UILabel curLv;
    public UISprite hp;
    public Quality quality;
    public bool showModel;
    public Transform modelAnchor;
    public List<UIProperty> talentinfos;
    public UIGrid talentGrid;
    public GameObject talentObj;

    public ParentType parenttype;

    public UILabel desc;

    /// <summary>
    /// Found in Awake; LateUpdate reads its startingRenderQueue, so a model needs a parent UIPanel.
    /// </summary>
    UIPanel parent;
    UISpriteData hpData;
    MeshRenderer meshRender;
    UNetPkg.HeroTemplate curHero;

    
    void Awake()
    {
        parent = GetComponentInParent<UIPanel>();
    }
    public void Init(HeroData data)
    {
        // The template pass writes level 1 plus the template's border and talents; the lines after
        // it replace those with this hero's values.
        InitbyTemplateId(data.templateid);
        curLv.text = data.level.ToString();
        backborder.spriteName = UIUtility.GetBackBoardByQuality(parenttype, data.mQuality);
        UpdateTalent(data.talent);
    }

    public void InitbyTemplateId(int templateid)
    {
        UNetPkg.HeroTemplate hero = ProxyManager.heroDataProxy.GetTemplateById(templateid);
        InitByTemplate(hero);
    }

    public void InitByTemplate(UNetPkg.HeroTemplate hero)
    {
        if (showModel)
        {
            CreateModel(hero);
        }
        else
        {
            icon.spriteName = hero.Icon;
        }
        name.text = Utility.GetString((TEXT_DEFINES.ID)int.Parse(hero.Name));
        if (curLv != null)
        {
            curLv.text = "1";
        }
        if (hp != null)
        {
            // The atlas sprite data is fetched once and reused, so the bar width always scales
            // from the atlas size: a 10-pixel sprite with hp 3 becomes 30 wide and keeps its
            // height.
            if (hpData == null)
            {
                hpData = hp.GetAtlasSprite();
            }
            hp.SetDimensions(hpData.width * hero.hp, hpData.height);
        }
        backborder.spriteName = UIUtility.GetBackBoardByQuality(parenttype, (Quality)hero.Star);
        string p = hero.Passive;
        List<int> talent = new List<int>();
        // Passive is parsed into a list of talent ids.
        Utility.ParseStringToInt(p, ref talent);
        UpdateTalent(talent);
        quality = (Quality)hero.Star;

        if (desc != null)
        {
            string[] infos = hero.Desc.Split(',');
            // Desc must be a single numeric text id; int.Parse throws on anything else.
            desc.text = Utility.GetString((TEXT_DEFINES.ID)int.Parse(hero.Desc));
        }
    }

    void CreateModel(UNetPkg.HeroTemplate template)
    {
        // The same template keeps the existing model. A different template first destroys the
        // parent object of the old mesh renderer and clears both references, and only then is the
        // new model created.
        if (curHero != null)
        {
            if (curHero == template)
            {
                return;
            }
            else
            {
                Destroy(meshRender.transform.parent.gameObject);
                curHero = null;
                meshRender = null;
            }
        }
        // The prefab is loaded from Resources/Actor/Player/ using the template's Resources name.
        GameObject obj = Instantiate(Resources.Load("Actor/Player/" + template.Resources)) as GameObject;
        obj.transform.SetParent(modelAnchor);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localEulerAngles = Vector3.zero;
        // Layer 5 is Unity's default UI layer.
        UIUtility.UpdateLayer(obj, 5, true);
        Hero h = obj.GetComponent<Hero>();
        meshRender = h.GetSkeletonAnimation().GetComponent<MeshRenderer>();
        curHero = template;
    }

    void LateUpdate()
    {
        // Checked every frame, so any material whose shader name lacks UI is switched to
        // Spine/UISkeleton.
        if (meshRender != null && !meshRender.material.shader.name.Contains("UI"))
        {
            meshRender.material.shader = Shader.Find("Spine/UISkeleton");
        }
        if (showModel && meshRender != null)
            meshRender.material.renderQueue = parent.startingRenderQueue + 1;
    }

    /// <summary>
    /// Existing rows are reused: the first talents.Count rows are shown and filled, extra rows are
    /// hidden, and new rows are cloned from talentObj only when there are more talents than rows.
    /// Example: 3 rows and 5 talents fill 3 rows and add 2; 3 rows and 1 talent fill 1 row and hide
    /// 2.
    /// </summary>
    void UpdateTalent(List<TalentInfor> talents)
    {
        if (talentGrid == null)
        {
            return;
        }
        for (int i = 0; i < talentinfos.Count; i++)
        {
            if (i < talents.Count)
            {
                talentinfos[i].gameObject.SetActive(true);
                talentinfos[i].SetTalent(talents[i]);
            }
            else
            {
                talentinfos[i].gameObject.SetActive(false);
            }
        }
        for (int i = talentinfos.Count; i < talents.Count; i++)
        {
            GameObject obj = GameObject.Instantiate(talentObj);
            obj.transform.SetParent(talentGrid.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            UIProperty pro = obj.GetComponent<UIProperty>();
            pro.SetTalent(talents[i]);
            talentinfos.Add(pro);
        }

        // Asks the grid to lay out the rows again on its next update.
        talentGrid.repositionNow = true;
    }

    /// <summary>
    /// Same pooling as the TalentInfor overload, but fed with raw talent ids.
    /// </summary>
    void UpdateTalent(List<int> talents)
    {
        if (talentGrid == null)
        {
            return;
        }
        for (int i = 0; i < talentinfos.Count; i++)
        {
            if (i < talents.Count)
            {
                talentinfos[i].gameObject.SetActive(true);
                talentinfos[i].SetTalent(talents[i]);
            }
            else
            {
                talentinfos[i].gameObject.SetActive(false);
            }
        }
        for (int i = talentinfos.Count; i < talents.Count; i++)
        {
            GameObject obj = GameObject.Instantiate(talentObj);
            obj.transform.SetParent(talentGrid.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            UIProperty pro = obj.GetComponent<UIProperty>();
            pro.SetTalent(talents[i]);
            talentinfos.Add(pro);
        }

        talentGrid.repositionNow = true;
    }
}
