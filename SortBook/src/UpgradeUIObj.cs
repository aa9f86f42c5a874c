/*
 * A sprite room item whose level picks a skin sprite. It is shown either by purchase order or by
 * its saved unlock state keyed by ID, and it pops in with a DOTween scale animation when levelled
 * up.
 */
using UnityEngine;
using I2.Loc;
using Doozy.Engine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class UpgradeUIObj : UpgradeThing
{
    [SerializeField]
    private bool directShow, wall_Floor;

    [SerializeField]
    private Sprite[] skinsSource;
    [SerializeField]
    private SpriteRenderer skinsRef;

    public int Cost;
    public LocalizedString Name;
    [SerializeField]
    private int ID;

    int lv;

    [SerializeField]
    bool showAnim = true;
    [Header("事件奖励：发放该奖励的最小等级")]
    [SerializeField]
    private int deliverRwdLevel;


    /// <summary>
    /// Applies the skin for the current lv before incrementing, so from lv 0 it shows skin 0 and
    /// leaves lv at 1.
    /// </summary>
    public override void InitByOrder()
    {
        setUIStyle(lv);
        gameObject.SetActive(true);
        addLv();
    }

    public override void InitByState()
    {
        if (SaveData.playerData.IfUnlockedFurniture(ID))
        {
            gameObject.SetActive(true);

        }
    }

    public override void Disable()
    {
        if (!directShow)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Increments first, so a fresh item at lv 0 shows skin 1, or the last skin if there is only
    /// one.
    /// </summary>
    public override void LevelUp()
    {
        gameObject.SetActive(true);
        addLv();
        setUIStyle(lv);
        PlayScaleOutAnim();
    }

    void addLv()
    {
        lv++;
    }

    public override int GetSortingOrder()
    {
        return skinsRef.sortingOrder;
    }

    public override int Price()
    {
        return Cost;
    }

    public override LocalizedString ObjName()
    {
        return Name;
    }

    public virtual void setUIStyle(int lv)
    {
        // With 3 skins, lv 5 clamps to index 2.
        lv = Mathf.Clamp(lv, 0, skinsSource.Length - 1);
        skinsRef.sprite = skinsSource[lv];
    }

    public override int GetDeliverRwdLevel()
    {
        return deliverRwdLevel;
    }

    public override void SaveState()
    {
        SaveData.playerData.SaveRwdDeco(ID);
    }

    public override bool Locked()
    {
        return !SaveData.playerData.IfUnlockedFurniture(ID);
    }


    public override void PlayScaleOutAnim()
    {
        var t = transform;
        float targetScale = 1;

        // Ordinary items grow from 0 to 1. Wall and floor pieces start at 1 and bounce toward 1.2,
        // and the completion callback snaps every item back to scale 1.
        if(!wall_Floor)
        {
            t.localScale = Vector3.one * 0;
        }
        else
        {
            targetScale = 1.2f;
            t.localScale = Vector3.one ;
        }


        if (!showAnim)
        {
            t.localScale = Vector3.one;
        }
        else
            t.DOScale(Vector3.one * targetScale, 0.7f).SetEase(Ease.OutElastic).OnComplete(() => { t.localScale = Vector3.one; });
    }

    public override void SetLayerOrder(int firstLayer)
    {
        skinsRef.sortingOrder = firstLayer;
    }

    public override void SetId(int id)
    {
        ID = id;
    }
}
