/*
 * Fills one task row from its template. The icon is white when the task is obtained and black
 * otherwise, and the description comes from a localized text id. The enemy icon is shown only for
 * type 3. The stored text and icon name feed the popup that OnBtnClick opens.
 */
using UnityEngine;
using System;
using UNetPkg;

public class UITaskItem : MonoBehaviour 
{
	public UISprite icon;

	public UILabel desc;

	public UISprite success;

	public UISprite SpriteEnemyIcon;

    string descText;

    string monsterIconName;

    public void IniteTaskItem(int taskid, bool hasGet, bool musicLevel = false)
    {
        icon.color = hasGet ? Color.white : Color.black;

		TaskTemplate template = ProxyManager.taskProxy.GetTemplateById (taskid);
        // template.Text must hold a numeric text id, since int.Parse throws on anything else.
        string str = Utility.GetString((TEXT_DEFINES.ID)(int.Parse(template.Text)));
        if(musicLevel)
        {
            // On music levels, newlines are stripped so the description reads as a single line.
            str = str.Replace("\n", string.Empty);
        }
        if(null != desc)
        {
            desc.text = str;
        }

        descText = str;
        monsterIconName = template.Icon;


        // The icon is hidden first so that a reused row from a type-3 task doesn't keep showing
        // it.
        if(null != SpriteEnemyIcon)
        {
            SpriteEnemyIcon.gameObject.SetActive(false);
        }

        if(template.Type == 3 && null != SpriteEnemyIcon)
        {
            SpriteEnemyIcon.spriteName = template.Icon;
            SpriteEnemyIcon.gameObject.SetActive(true);
        }

		if (template != null) 
		{
			switch ((Task_SubType)(template.Type)) 
			{
			case Task_SubType.LessMiss:
				break;
			default:
				break;
			}
		}
    }
    public void OnBtnClick()
    {

        Debug.Log(descText);

    
        // The icon popup is used only when the template supplied an icon name.
        if(string.IsNullOrEmpty(monsterIconName))
        {
            UIUtility.PopupConfirm(descText, null, false);
        }
        else
        {
            UIUtility.PopupConfirmWithIcon(descText, monsterIconName, null, false);
        }
    }
}
