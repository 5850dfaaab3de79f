/*
 * Shows a tip marker when any configured tip type has a count above zero. The check runs again on
 * each enable or on an explicit RefreshView call.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFuncTip : MonoBehaviour
{
    public GameObject mTipObj;
    public List<FuncTipType> mTipTypes;
    UITweener tweener;

    void Awake()
    {
        tweener = GetComponent<UITweener>();
    }

    void OnEnable()
    {
        RefreshView();
    }

    public void RefreshView()
    {
        int tipCount = 0;

        for (int i=0; i < mTipTypes.Count; i++)
        {
            // Counts are summed across every listed type, so one nonzero type is enough: counts 0
            // and 2 total 2 and show the marker.
            tipCount += ProxyManager.funcTipsDataProxy.GetTipCount(mTipTypes[i]);
        }

        Activate(tipCount > 0);
    }

    public void Activate(bool activate)
    {
        mTipObj.SetActive(activate);

        // The tweener is optional; without one the marker is only toggled.
        if (activate && tweener != null)
        {
            tweener.PlayForward();
            tweener.ResetToBeginning();
        }
    }
}
