/*
 * A Spine-animated room item: sorting order goes through the skeleton's MeshRenderer, and skins
 * are never swapped, so its level only counts.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class UpgradeUISpine : UpgradeUIObj
{
    [SerializeField] SkeletonAnimation _a;



    public override void SetLayerOrder(int layer)
    {
        _a.GetComponent<MeshRenderer>().sortingOrder = layer;
    }

    public override void setUIStyle(int lv)
    {
    }

    public override int GetSortingOrder()
    {
        return _a.GetComponent<MeshRenderer>().sortingOrder;
    }

    
}
