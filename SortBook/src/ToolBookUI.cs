/*
 * Tool book view that, after the base setup, colors its optional top and bottom renderers with the
 * ToolBookInfo top color, shows the info's icon and uses the book's Number as its mark index.
 */
using UnityEngine;
using SortBook;

public class ToolBookUI :BookUI
{
    [SerializeField] private SpriteRenderer toolIcon;
    [SerializeField] private SpriteRenderer topColor;
    [SerializeField] private SpriteRenderer bottomColor;

    public override void Init(Book _data, Grid grid)
    {
        base.Init(_data, grid);
        ToolBookInfo _info= (ToolBookInfo)_data.uiInfo;

        // The color renderers are skipped when unassigned; toolIcon has no such check.
        if (topColor!=null)
            topColor.color = _info.topColor;

        if (bottomColor != null)
            bottomColor.color = _info.topColor;

        toolIcon.sprite = _info.icon;
    }

    public override int SetMarkIndex()
    {
        return data.Number;
    }
}
