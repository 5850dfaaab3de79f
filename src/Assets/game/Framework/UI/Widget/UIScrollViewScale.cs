/*
 * For each active child of a table inside a scroll view, computes a factor from -1 to 1 from the
 * child's horizontal distance to the view centre. It sends that factor to the child as an
 * OnUIScrollViewScale message, but only when the rounded value changes. LateUpdate reruns this
 * while the scroll view moves. It repositions the table every third moving frame and once more
 * after the scroll view stops. Every fifth moving frame, when the view is not being dragged, it
 * re-centres on the centred child.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollViewScale : MonoBehaviour {
    public UITable itemTable;
    public UIScrollView scrollView;
    public UICenterOnChild centerOnChild;

    bool m_inited = false;

    float viewWidth;
    float scaleX;
    float prePosX;

    Transform scrollViewTran;
    Transform itemTableTran;

    long m_frameCounter = 0;

    /// <summary>
    /// Last factor sent to each child, kept in thousandths, so that smaller changes send no
    /// message.
    /// </summary>
    Dictionary<Transform, int> m_factors;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        if (m_inited == false)
        {
            scrollViewTran = scrollView.transform;
            itemTableTran = itemTable.transform;

            m_inited = true;

            m_factors = new Dictionary<Transform, int>();
        }
    }

    void Start ()
    {
        UIPanel panel = scrollView.GetComponent<UIPanel>();
        // Half the panel width, the distance from the centre to an edge, against which child
        // positions are measured.
        viewWidth = panel.GetViewSize().x / 2;

        // Converts table-local offsets into scroll-view units; for example, a table scale of 0.5
        // under a view scale of 1 gives 0.5.
        scaleX = itemTableTran.lossyScale.x / scrollViewTran.lossyScale.x;

        UpdateScale(true);
    }
    
    void LateUpdate ()
    {
        if (!itemTable.gameObject.activeInHierarchy)
        {
            return;
        }

        // Movement since the last UpdateScale; 0.01 or less counts as standing still.
        float offset = Mathf.Abs(prePosX - scrollViewTran.localPosition.x);

        if (offset > 0.01f)
        {
            m_frameCounter++;

            UpdateScale(m_frameCounter % 3 == 0);

            if (scrollView.isDragging == false
                && m_frameCounter % 5 == 0)
            {
                if (centerOnChild != null
                    && centerOnChild.centeredObject != null)
                {
                    centerOnChild.CenterOn(centerOnChild.centeredObject.transform);
                }
            }
        }
        else
        {
            // A nonzero counter means movement has just stopped: one last reposition, then reset.
            if (m_frameCounter != 0)
            {
                m_frameCounter = 0;
                UpdateScale(true);
            }
        }
    }

    private void UpdateScale(bool bReposition)
    {
        Transform item;
        float posX = scrollViewTran.localPosition.x + itemTableTran.localPosition.x * scaleX;
        float itempos = 0.0f;
        float factor = 0.0f;

        for (int i = 0, imax = itemTableTran.childCount; i < imax; ++i)
        {
            item = itemTableTran.GetChild(i);

            if (!item.gameObject.activeInHierarchy)
            {
                continue;
            }

            itempos = item.localPosition.x * scaleX + posX;

            // Example with viewWidth 400: a child at 200 gets 0.5, and a child at -600 is clamped
            // to -1.
            if (itempos > viewWidth)
            {
                factor = 1.0f;
            }
            else if (itempos < -viewWidth)
            {
                factor = -1.0f;
            }
            else
            {
                factor = itempos / viewWidth;
            }

            UpdateItem(item, factor);
        }

        prePosX = scrollViewTran.localPosition.x;

        if (bReposition)
        {
            itemTable.Reposition();
        }
    }

    private void UpdateItem(Transform item, float factor)
    {
        // cal factor
        int factorInt = (int)(factor * 1000);

        bool bDirty = false;

        if (!m_factors.ContainsKey(item))
        {
            bDirty = true;
            m_factors.Add(item, factorInt);
        }
        else if (factorInt != m_factors[item])
        {
            bDirty = true;

            m_factors[item] = factorInt;
        }

        // call function
        if (bDirty)
        {
            // The unrounded factor is sent, and children without a handler are skipped without
            // error.
            item.gameObject.SendMessage("OnUIScrollViewScale", factor, SendMessageOptions.DontRequireReceiver);
        }
    }
}
