/*
 * Album-style book view that tints its color sprite with the book info's top color and uses the
 * book's Number as its mark index.
 */
using UnityEngine;
using SortBook;

public class AlbumBookUI : BookUI
{
    [SerializeField] private SpriteRenderer color;
    public override void Init(Book _data, Grid grid)
    {
        base.Init(_data, grid);
        AlbumBookInfo _info = (AlbumBookInfo)_data.uiInfo;
        color.color = _info.topColor;
    }
    public override int SetMarkIndex()
    {
        return data.Number;
    }
}
