/*
 * Persistent UI root that survives scene loads. It opens the main panel in Awake, then opens the
 * battle control panel and fits the UIPanel size in Start. It also toggles the loading object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    private static UIManager _instance;

    public GameObject uiLoading;

	public static UIManager GetSingleton()
	{
		return _instance;
	}

	public static bool IsInitialized()
	{
		return _instance != null;
	}

    void Awake()
    {
        _instance = this;
        // Because the object persists across scenes, _instance stays valid until OnDestroy clears
        // it.
        DontDestroyOnLoad(gameObject);
        UIPanelManager.Instance.OpenUI("UIMain");
    }

    void Start()
	{
        UIPanelManager.Instance.OpenUI("UIBattleControl");
        CameraAdapter.AdjustUIPanelSize(GetComponent<UIPanel>());
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void ShowLoading(bool show)
    {
        uiLoading.SetActive(show);
    }

    public   void OpenDailyRewardUI(){
    }
}
