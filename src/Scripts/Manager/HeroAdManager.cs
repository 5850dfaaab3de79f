/*
 * Handles a native ad toggle. SetHeroAd turns a numeric text flag into showHeroAd. When the ad is
 * on, it asks the native side through ShowAdViewByHero, but only while the guide is incomplete,
 * only once UIMap is up, and at most once as recorded in PlayerPrefs. Awake registers the instance
 * as the static singleton.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class HeroAdManager : MonoBehaviour {

	private static HeroAdManager _instance = null;

	[HideInInspector]
	public bool showHeroAd;
	public static HeroAdManager GetSingleton()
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
	}
	[DllImport("__Internal")]
	public static extern bool HeroAdAvaliable();
	[DllImport("__Internal")]
	public static extern void ShowAdViewByHero();
	void OnDestroy() {
		Debug.Log("onDestroy");
	}
	public void  SetHeroAd(string param)
	{
		int show = 0;
		DebugInfoWindow.GetInstance().TestParam = "param:" + param;
		// Empty text counts as 0 (off), and other text goes through int.Parse, which throws on
		// non-numeric text; any nonzero value, such as 2, turns the ad on.
		if(param == string.Empty)
		{
			show = 0;
		}
		else
		{
			show = int.Parse (param);
		}
		showHeroAd = show == 0 ? false:true;
		//如果功能关闭
		if(!showHeroAd )
		{
			Debug.Log("AD:CLOSE");
			return;
		}
		
		// The PopupSpAd key is set to 1 right before the native call, so every later call returns
		// here.
		int popup = PlayerPrefs.GetInt("PopupSpAd",0);
		// 弹出1次以上则不再弹出
		if(popup == 1 || !UIMap.IsInitialized())
		{
			return;
		}

		if(!PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete)
		{
			bool returnISS = HeroAdAvaliableByPlatform ();
			Debug.Log("AD_SHOW:" + returnISS);
			if( HeroAdAvaliableByPlatform())
			{
				PlayerPrefs.SetInt("PopupSpAd",1);
				ShowAdViewByHero();
			}
		}
	}
	public void ShowHeroAd()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
				DriverManager.GetSingleton().RequestUnmengParamOnlineRuntime();
			}
	}
	public bool HeroAdAvaliableByPlatform()
	{
		return false;
	}

	public void HeroADTest()
	{
		if(HeroAdAvaliableByPlatform())
		{
			ShowAdViewByHero();
		}
	}
}
