/*
 * Runs a loading sequence as a coroutine: it shows the loading UI, waits for the start state,
 * switches to a loading or empty scene, frees unused assets, runs the overridable resource step,
 * then hides the UI and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System;

public class BasicLoading : MonoBehaviour
{
	public LoadingState mLoadingState;
	public bool mHasLoadingBar;
	// 进度条的最大值
	public int mLoadingMax = 1;
	
	public virtual void Update ()
	{
	}
	
	public virtual void UpdateLoading ()
	{
	}

	public virtual void FinishLoading ()
	{
		Resources.UnloadUnusedAssets();
	}

	public virtual IEnumerator StartLoading ()
	{
		UIManager.GetSingleton ().ShowLoading (true);

		// Yields every frame until mLoadingState equals LoadingState_Loading_Start; nothing in
		// this method changes it.
		while (mLoadingState != LoadingState.LoadingState_Loading_Start) {
			yield return 1;
		}

		GameObject loadingObj = null;
		if (mHasLoadingBar) {
			Application.LoadLevel ("Loading");
			yield return 1;
			loadingObj = GameObject.Find ("LoadingRoot");
			// Keeps the loading bar root alive across later scene loads until it is destroyed at
			// the end.
			DontDestroyOnLoad (loadingObj);
		} else {
			Application.LoadLevel ("Empty");
			yield return 1;
		}
		
		Resources.UnloadUnusedAssets();
		yield return 1;
		System.GC.Collect();
		yield return 1;
		
		yield return StartCoroutine (LoadResource ());

		UIManager.GetSingleton ().ShowLoading (false);

		FinishLoading ();

		yield return 1;

		Destroy(gameObject);

		if (loadingObj != null) {
			Destroy(loadingObj);
			loadingObj = null;
		}
	}

	public virtual IEnumerator LoadResource ()
	{
		yield return 0;
	}

	public virtual void DestroyLoading ()
	{
		Destroy (gameObject);
	}
}
