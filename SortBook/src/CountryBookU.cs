/*
 * Book view that, after the base setup, shows the MapBookInfo icon taken from the book's uiInfo.
 */
using UnityEngine;
using SortBook;

public class CountryBookU : BookUI
{
    [SerializeField] private SpriteRenderer icon;
    public override void Init(Book _data, Grid grid)
    {
        base.Init(_data, grid);
        MapBookInfo mapBook = (MapBookInfo)_data.uiInfo;
        icon.sprite = mapBook.icon;
    }
}
