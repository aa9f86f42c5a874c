/*
 * Handles paid decoration upgrades through a singleton set in Awake. Upgrade prices the current
 * decoration from sceneryUI, deducts the money and advances the decoration. A coroutine then
 * switches to the upgrade view, fires OnUpgrage, has the desk role speak, waits nextStep seconds
 * and invokes the caller's return callback. Reward decorations play the same sequence at no cost.
 * The static helpers read Instance, so they need Awake to have run.
 */
using System;
using UnityEngine;

public class UpgradeScenery : MonoBehaviour
{
    [SerializeField] private SceneryUI sceneryUI;
    public Action OnUpgrage;
    float nextStep= 2.5f;
    bool upgradeAnimaEnd;

    public static UpgradeScenery Instance;
    private void Awake()
    {
        Instance = this;
    }

    public void Upgrade(Action back2RecentView)
    {
        // The tutorial event is pushed only while the tutorial is unfinished, but the upgrade step
        // is marked done either way, even when money is short.
        if (!Tutorial.IfFinishTut())
            EventPush.PushEvent("tutorial_step_upgrade");
        Tutorial.FinishUpgrade();

        var cost = GetCost();
        if (SaveData.playerData.EnoughMoney(cost))
        {
            // The label is the decoration amount read before the deduction and UpgradeDeco run.
            EventPush.PushEventWithLabel("upgrade_with_level", SaveData.playerData.DecorationAmount.ToString());
            AudioPlayer.instance.PlayUpgrade();
            SaveData.playerData.DeductMoney(cost);
            SaveData.playerData.UpgradeDeco();
            StartCoroutine(playUpgradeAnima(back2RecentView));
        }
        else
        {
            // Short on money: nothing is deducted and the return callback is never invoked.
            DeskRole.Instance.Talk(DialogType.MoneyNotEnough);
        }
    }

    internal string GetName()
    {
        return sceneryUI.CurDecoInfo().name.ToString();
    }

    /// <summary>
    /// No cost check, because reward decorations are free.
    /// </summary>
    public void UpgradeRwdDeco(Action back2RecentView)
    {
        SaveData.playerData.UpgradeRwdDeco();
        StartCoroutine(playUpgradeAnima(back2RecentView));
    }

    public int GetCost()
    {
        return sceneryUI.CurDecoInfo().cost;
    }

    public bool CanUpgrade()
    {
        var cost = GetCost();
        return SaveData.playerData.EnoughMoney(cost);
    }

    System.Collections.IEnumerator playUpgradeAnima(Action back2RecentView)
    {
        SortBook.UIRoot.Instance.Switch2UpgradeView();
        upgradeObj();
        upgradeAnimaEndCall();
        if (curUpgradeRole())
            DeskRole.Instance.Talk(DialogType.UpgradeRoleEnd);
        else
            DeskRole.Instance.Talk(DialogType.upgradeEnd);
        AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v5);
        // Waits 2.5 seconds by default before returning to the previous view. The callback may be
        // null.
        yield return new WaitForSeconds(nextStep);
        back2RecentView?.Invoke();
        upgradeAnimaEnd = false;
    }

    bool curUpgradeRole()
    {
        return sceneryUI.CurUpgradeIsRole();
    }
    void upgradeObj()
    {
        OnUpgrage?.Invoke();
    }
    void upgradeAnimaEndCall()
    {
        upgradeAnimaEnd = true;
    }

    internal static bool NoneEventUpgradeRwd()
    {
        var noDeliverEventRwd = NoCanDeliverEventRwd();
        // True when every reward furniture item has been given out (count equals amount) or when
        // no event reward can currently be delivered.
        return Instance.sceneryUI.FurnitureRwdCount() == SaveData.playerData.RwdDecorationAmount || noDeliverEventRwd;
    }
    static bool NoCanDeliverEventRwd()
    {
        return !Instance.sceneryUI.HasCanDeliverEventRwd();
    }
    internal static bool NoneBuyFurniture()
    {
        // True when the purchased decoration amount has reached the number of buyable furniture
        // items.
        return Instance.sceneryUI.FurnitureBuyCount() == SaveData.playerData.DecorationAmount;
    }
}
