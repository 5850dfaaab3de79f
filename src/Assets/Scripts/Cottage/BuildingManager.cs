/*
 * Keeps a list of town buildings and finds them by element type. The static instance is assigned
 * in Start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 建筑物的管理
/// </summary>
public class BuildingManager : MonoBehaviour {

	private static BuildingManager m_instance = null;

	public List<TownBuilding> TownBuildingList = new List<TownBuilding>();

	public static BuildingManager GetSingleton()
	{
		return m_instance;
	}

	void Start()
	{
		m_instance = this;
	}

	public TownBuilding GetBuildingByType(TownElementType type)
	{
		// Returns the first match in list order, or null.
		for (int i = 0; i < TownBuildingList.Count; ++ i)
		{
			if (TownBuildingList[i].mElementType == type)
				return TownBuildingList[i];
		}
		return null;
	}
	
	public void AddBuilding(TownBuilding build)
	{
		// Adding the same instance twice keeps one entry.
		if (!TownBuildingList.Contains(build))
			TownBuildingList.Add(build);
	}

	public void Clear()
	{
		TownBuildingList.Clear();
	}
	
	void Destroy()
	{
		m_instance = null;
		TownBuildingList = null;
	}
}
