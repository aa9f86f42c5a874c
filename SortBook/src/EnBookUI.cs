/*
 * Book view that adds nothing to the base BookUI setup.
 */
using UnityEngine;
using SortBook;
using TMPro;

public class EnBookUI : BookUI
{
    public override void Init(Book _data, Grid grid)
    {
        base.Init(_data, grid);
    }
}
