/*
 * Holds a scene component exposed as a static singleton: Awake stores the instance, GetSingleton
 * returns it, and IsInitialized stays false until some Awake has run.
 */
using UnityEngine;

public class KTPlayManager : MonoBehaviour {

	private static KTPlayManager _instance = null;
	public KTPlayManager()
	{
	}

	public static KTPlayManager GetSingleton()
	{
		return _instance;
	}
	
	public static bool IsInitialized()
	{
		return _instance != null;
	}
	
	/// <summary>
	/// Each Awake overwrites the stored instance, so with several components the one that woke last
	/// is returned.
	/// </summary>
	void Awake()
	{
		_instance = this;
	}

	public void Show(){
	}

	public void ShareScreenshotToKT(string title, string desc){
	}

	public void ShareImageToKT(string name, string title, string desc){

		string filepath = Application.persistentDataPath + "/" + name;
	}

	public void ShareVideoToKT(string name, string title, string description){

		string filepath = Application.persistentDataPath + "/" + name;
	}

	public void ShowInterstitialNotification(string localtionId){
	}

	public void PreloadInterstitialNotification(string locationId){
	}

	public void NotificationEnabled(){
	}
	public void NotificationDisable(){
	}

	void OnDestroy() {
		Debug.Log("onDestroy");
	}
}
