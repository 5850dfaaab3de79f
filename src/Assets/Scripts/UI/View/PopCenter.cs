/*
 * Keeps one scene-wide instance that spawns and reuses floating popups placed over actors in UI
 * space. PopText first looks for an inactive pooled item of the same type. If none is found, it
 * instantiates one from one of three prefabs chosen by type, parents it under the anchor and adds
 * it to the pool. In both cases the item is placed above the actor by converting a world point to
 * screen space, centering it on the screen and multiplying by the UI scale. Clear and OnDestroy
 * destroy every pooled object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopCenter : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so GetSingleton returns null outside that span;
    /// IsInitialized lets callers check first.
    /// </summary>
    static PopCenter _instance = null;

    public GameObject popObj;
    public GameObject popItem;
    public GameObject popJudgeResult;
    public Transform  mAnchor;

    /// <summary>
    /// Holds every popup created, active or not; an entry can be reused only once its isActivate is
    /// false again.
    /// </summary>
    List<PopItem> mPopPool;

    public Transform ground;

    public static PopCenter GetSingleton()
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
        mPopPool = new List<PopItem>();
    }

    // Use this for initialization
    void Start()
    {
    }

    public void SetGround()
    {
        float scale = CameraAdapter.mUIScale;
        Vector3 point2 = Camera.main.WorldToScreenPoint(ScenseManager.GetSingleton().mHeroStartPoint.position + new Vector3(0, 0, 0));

        // Centering example: on a 1920-wide screen a point at x 1200 is 240 right of center, and
        // at UI scale 0.5 it becomes local x 120.
        ground.localPosition = new Vector3((point2.x - Screen.width * 0.5f) * scale, (point2.y - Screen.height * 0.5f) * scale, ScenseManager.GetSingleton().mHeroStartPoint.position.z);
    }

    public void Clear()
    {
        for (int i = 0; i < mPopPool.Count; ++i)
        {
            Destroy(mPopPool[i].gameObject);
            mPopPool[i] = null;
        }

        mPopPool.Clear();
    }

    void OnDestroy()
    {
        _instance = null;

        for (int i = 0; i < mPopPool.Count; ++i)
        {
            Destroy(mPopPool[i].gameObject);
            mPopPool[i] = null;
        }

        mPopPool.Clear();
    }

    public void PopText(PopType type, string text, Actor act, float offset = 0, int size = 0, int val = 0)
    {
        PopItem item = null;
        for (int i = 0; i < mPopPool.Count; ++i)
        {
            // Reuse requires a matching type, because different types come from different prefabs.
            if (!mPopPool[i].isActivate && mPopPool[i].mPopType == type)
            {
                item = mPopPool[i];
                break;
            }
        }

        if (act == null)
        {
            act = OperateManager.GetSingleton().GetHero();
        }

        if (item == null)
        {
            GameObject popGb;

            // Good, Perfect and Perfect2 use the judge-result prefab, Item uses popItem, and every
            // other type uses popObj.
            if (type == PopType.Good || type == PopType.Perfect || type == PopType.Perfect2)
            {
                popGb = Instantiate(popJudgeResult) as GameObject;
            }
            else
            {
                popGb = Instantiate(type == PopType.Item ? popItem : popObj) as GameObject;
            }

            item = popGb.GetComponent<PopItem>();

            if (size != 0)
                item.SetSize(size);

            float scale = CameraAdapter.mUIScale;
            Vector3 point2 = Camera.main.WorldToScreenPoint(act.mCachedTransform.position + new Vector3(0, act.GetHeight(), 0));
            // The parent is set before localPosition so that the computed offset is relative to
            // the anchor.
            item.transform.parent = mAnchor;

            item.transform.localPosition = new Vector3((point2.x - Screen.width * 0.5f) * scale, (point2.y - Screen.height * 0.5f) * scale + offset, ScenseManager.GetSingleton().mHeroStartPoint.position.z);
            // Reparenting can change the scale, so it is reset to one.
            item.transform.localScale = Vector3.one;

            mPopPool.Add(item);
        }
        else
        {
            if (size != 0)
                item.SetSize(size);

            float scale = CameraAdapter.mUIScale;
            Vector3 point2 = Camera.main.WorldToScreenPoint(act.mCachedTransform.position + new Vector3(0, act.GetHeight(), 0));
            item.transform.localPosition = new Vector3((point2.x - Screen.width * 0.5f) * scale, (point2.y - Screen.height * 0.5f) * scale + offset, ScenseManager.GetSingleton().mHeroStartPoint.position.z);
        }

        item.gameObject.SetActive(true);
        if (type == PopType.Item)
        {
            // Only Item popups receive the value and the actor; all other types get 0 and null.
            item.PopText(type, val, act);
        }
        else
        {
            item.PopText(type, 0, null);
        }
    }

    public void HidePopItem(PopItem item)
    {
		item.Hide ();
    }
}
