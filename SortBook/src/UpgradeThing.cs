/*
 * Base for room items that can be bought or given as rewards; SceneryUI works with them only
 * through these members.
 */
using UnityEngine;
using I2.Loc;
using Doozy.Engine.UI;
using DG.Tweening;
using SortBook;

public abstract class UpgradeThing : MonoBehaviour
{
    public abstract int Price();
    public abstract LocalizedString ObjName();
    public abstract void Disable();
    public abstract int GetSortingOrder();

    public virtual void InitByOrder() { }//依據訂單初始化
    public virtual void InitByState() { }//依據狀態，初始化
    public virtual void LevelUp() { }

    public virtual int GetDeliverRwdLevel() { return 0; }//取得發送給玩家獎勵的最低等級

    public virtual void SaveState() { }//存取此物件的狀態，例如：升級這個物件，則記錄下來


    /// <summary>
    /// With the default of false, reward checks that require a locked item never pick this one for
    /// delivery.
    /// </summary>
    public virtual bool Locked()
    {
        return false;
    }

    public virtual void PlayScaleOutAnim()
    {
    }

    public virtual void SetLayerOrder(int firstLayer)
    {
    }

    public virtual void SetId(int id)
    {
        
    }
}
