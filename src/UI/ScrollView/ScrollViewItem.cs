/*
 * Base component for entries in a recycled scroll list. Setting grid caches the owning scroll
 * view's movement axis. FillItem records which data index the entry shows and places it at that
 * index times the cell size along the axis.
 */
using System.Collections;
using UnityEngine;

public class ScrollViewItem : MonoBehaviour
{
    IList _datas;
    int _index;
    UIScrollView.Movement _moveType;
    UIScrollView _scrollView;

    protected UIGrid _grid;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    public IList datas { get { return _datas; } }

    public int index { get { return _index; } }

    public UIGrid grid
    {
        get { return _grid; }
        set
        {
            _grid = value;
            // The grid's parent must carry the UIScrollView.
            _scrollView = _grid.transform.parent.GetComponent<UIScrollView>();
            _moveType = _scrollView.movement;
        }
    }

    /// <summary>
    /// ScrollViewTool calls this once, after grid is set and before the first FillItem.
    /// </summary>
    public virtual void FindItem()
    {
    }

    public virtual void FillItem(IList datas, int index)
    {
        _datas = datas;
        _index = index;
        if (_moveType == UIScrollView.Movement.Horizontal)
        {
            transform.localPosition = new Vector3(_grid.cellWidth * index, 0, 0);
        }
        else if (_moveType == UIScrollView.Movement.Vertical)
        {
            // Vertical entries go downward. For example, a cellHeight of 80 at index 3 gives y =
            // -240.
            transform.localPosition = new Vector3(0, - _grid.cellHeight * index, 0);
        }
    }
}
