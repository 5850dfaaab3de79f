/*
 * Spawns pooled beat markers on a progress track. Each call reuses an inactive item or
 * instantiates a new one, puts it at the start point, sends it toward the end point over a given
 * or default duration, and registers it with BeatManager. Clear deactivates every pooled item so
 * later calls can reuse them.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;


public class UIBeatpProgress : MonoBehaviour
{
    public GameObject mBeatItem;

    public Transform mStartPoint;

    public Transform mWarnningPoint;

    public Transform mEndPoint;

    /// <summary>
    /// Holds every item ever created. Entries are never removed, so its size equals the peak number
    /// of items active at once.
    /// </summary>
    List<GameObject> mItemPool;

    void Awake()
    {
        mItemPool = new List<GameObject>();
    }

    public void CreateBeatItem(Monster monster, float time)
    {
        GameObject item = FindItemAvailable();
        if(item == null)
        {
            item = (GameObject)Instantiate(mBeatItem);
            item.transform.parent = this.transform;
            item.transform.localScale = Vector3.one;
            mItemPool.Add(item);
        }
        item.SetActive(true);
        // Scale and position are reset on every call, reused items included, so nothing from an
        // earlier run carries over.
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = mStartPoint.localPosition;
        UIBeatItem beatItem = item.GetComponent<UIBeatItem>();
        beatItem.SetBeatType(monster);
        // A negative time falls back to the scene's monster move delta; for example, -1 uses the
        // ScenseManager value, while 0 or more is passed through.
        if(time < 0)
        {
            beatItem.HOTMove(mEndPoint, ScenseManager.GetSingleton().mMonsterMoveDelta);
        }
        else
        {
            beatItem.HOTMove(mEndPoint, time);
        }
        BeatManager.GetSingleton().AddBeat(beatItem);
    }

    GameObject FindItemAvailable()
    {
        for(int i = 0; i < mItemPool.Count; ++i)
        {
            // An item counts as free once it is inactive, which is what Clear produces.
            if(!mItemPool[i].gameObject.activeInHierarchy)
            {
                return mItemPool[i];
            }
        }
        return null;
    }

    public void Clear()
    {
        for(int i = 0; i < mItemPool.Count; ++i)
        {
            mItemPool[i].gameObject.SetActive(false);
        }
    }
}
