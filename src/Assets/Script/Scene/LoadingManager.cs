/*
 * Tracks the loading steps in progress and runs each as a coroutine. A Load method creates a step
 * on a new GameObject and passes it to AddLoading; a completed step handed to NotifyLoadingFinish
 * is destroyed and removed, and LoadingFinished turns true once none remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingManager : MonoBehaviour
{

    private static LoadingManager _instance;

    private List<BasicLoading> mCurrentLoadings;

    public static LoadingManager GetSingleton()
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
        mCurrentLoadings = new List<BasicLoading>();
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void NotifyLoadingFinish(BasicLoading _loading)
    {
        if (mCurrentLoadings.Contains(_loading))
        {
            int index = mCurrentLoadings.IndexOf(_loading);
            mCurrentLoadings[index].DestroyLoading();
            mCurrentLoadings[index] = null;
            mCurrentLoadings.RemoveAt(index);
        }
    }
  
    public bool LoadingFinished()
    {
        return mCurrentLoadings.Count == 0;
    }

    public IEnumerator AddLoading(BasicLoading loadingstep, bool showLoading)
    {
        // The step object is kept across scene changes, and it is added to the list before its
        // coroutine starts so LoadingFinished reports false meanwhile.
        DontDestroyOnLoad(loadingstep.gameObject);
        loadingstep.mLoadingState = LoadingState.LoadingState_Loading_Start;
        loadingstep.mHasLoadingBar = showLoading;
        mCurrentLoadings.Add(loadingstep);
        yield return StartCoroutine(loadingstep.StartLoading());

    }

    public void EndLoading()
    {
        // Iterating from the end keeps the remaining indices valid if FinishLoading removes its
        // entry from the list.
        for (int i = mCurrentLoadings.Count - 1; i >= 0; i--)
        {
            mCurrentLoadings[i].FinishLoading();
        }
    }

    //Battle
    public void LoadBattle(bool showProcess)
    {
        StartCoroutine(AddLoading(new GameObject("FightingLoading", typeof(FightingLoading)).GetComponent<FightingLoading>(), showProcess));
    }

    //Town  
    public void LoadTown(bool showProcess)
    {
        StartCoroutine(AddLoading(new GameObject("GameLoading", typeof(GameLoading)).GetComponent<GameLoading>(), showProcess));
    }

    //Battle back
    public void LoadBattleBack(bool showProcess)
    {
        StartCoroutine(AddLoading(new GameObject("BattleBackLoading", typeof(BattleBackLoading)).GetComponent<BattleBackLoading>(), showProcess));
    }

}
