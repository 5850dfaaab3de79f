/*
 * Lists heroes in a popup: Init instantiates one copy of the Item template per hero id under the
 * grid, initializes and activates it, then asks the grid to lay them out.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWeekHero : UIPanelBase {

	public const string UIName = "UIPopup_weekhero";
	
	public UIButton back;
	public UIGrid Grid; 
	public GameObject Item;
	
	public static UIWeekHero _instance;
	
	public List<UIWeekHeroItem> WeekHeroItems=new List<UIWeekHeroItem>();

	public UIWeekHero()
	{
	}
	public static UIWeekHero GetSingleton()
	{
		return _instance;
	}

	public static bool IsInitialized()
	{
		return _instance != null;
	}

	public void CreateHeroItem(int heroId)
	{
		var temp = GameObject.Instantiate<GameObject>(Item);
		temp.transform.SetParent(Grid.transform);
		temp.transform.localScale = Vector3.one;
		temp.transform.localPosition = Vector3.zero;
		
		var item = temp.GetComponent<UIWeekHeroItem>();
		
		item.Init(heroId);

		temp.SetActive(true);
		WeekHeroItems.Add(item);
    }


    void Awake()
	{
		_instance = this;
	}

	public void Init(List<int> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			CreateHeroItem(list[i]);
		}

		Grid.repositionNow = true;
	}

	public override string GetUIName()
	{
		return UIName;
	}

	void OnDestroy()
	{
	}

	void Start()
	{
		EventDelegate.Add(back.onClick, onClose);
	}

	private void onBack(GameObject obj)
	{
		Close();
	}

	private void onClose()
	{
		Close();
	}

	/// <summary>
	/// Every created item is destroyed and the list cleared before closing, so a later Init starts
	/// from an empty grid.
	/// </summary>
	private void Close()
	{
		for (int i = 0; i < WeekHeroItems.Count; i++)
		{
			Destroy(WeekHeroItems[i].gameObject);
		}
		WeekHeroItems.Clear();
		UIPanelManager.Instance.CloseUI(UIName);
	}

}
