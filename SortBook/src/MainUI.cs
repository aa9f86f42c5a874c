/*
 * Drives the main-menu screen. It shows or hides the remove-ads and furniture-upgrade buttons,
 * fills in the next upgrade's cost and name from UpgradeScenery, and sets the animator's
 * CoinEnough flag when enabled or refreshed. The start handlers switch the main loop to
 * Trans2GameState before loading level data. Buying remove-ads shows a loading overlay until the
 * IAP callback saves the flag and refreshes the UI. Init may show the offline-reward popup once
 * per app run after the tutorial is done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Doozy.Engine.UI;
using SortBook;
using DG.Tweening;
using Sirenix.OdinInspector;

public class MainUI : MonoBehaviour
{
    [SerializeField] GameObject removeAd;
    [SerializeField] GameObject upgradeBtn;

    [SerializeField] Animator upgrade;

    [SerializeField] Button startBtn;

    bool started;
    [SerializeField]
    private Text UpgradeCost, furnitureName;
    [SerializeField] SceneryUI sceneryUI;
    [SerializeField] UIView uiView;

    public void Init()
    {
        started = true;
        removeAd.SetActive(!SaveData.playerData.RemoveAd);
        upgradeBtn.SetActive(!UpgradeScenery.NoneBuyFurniture());

        UpgradeCost.text = "$" + UpgradeScenery.Instance.GetCost().ToString();
        furnitureName.text = UpgradeScenery.Instance.GetName();

        checkShowOffline();
    }
    void OnApplicationFocus(bool focusStatus)
    {
    }

    public void Refresh()
    {
        removeAd.SetActive(!SaveData.playerData.RemoveAd);
       
        bool canUpgrade = UpgradeScenery.Instance.CanUpgrade();
        upgrade.SetBool("CoinEnough",canUpgrade);

        upgradeBtn.SetActive(!UpgradeScenery.NoneBuyFurniture());
        UpgradeCost.text = "$" + UpgradeScenery.Instance.GetCost().ToString();
        furnitureName.text = UpgradeScenery.Instance.GetName();

        
    }

    private void OnEnable()
    {
        bool canUpgrade = UpgradeScenery.Instance.CanUpgrade();
        upgrade.SetBool("CoinEnough", canUpgrade);

        
    }

    


    public void OnClickStartGame()
    {
        GameMainLoop.Instance.ChangeToState(new Trans2GameState());
        
        Context.LoadLevelData();

        AudioPlayer.instance.PlayStartGame();

        EventPush.PushEventWithLabel("Click_StartGame", SaveData.playerData.CurDay.ToString());
    }

    public void OnClickUpgradeScenery()
    {
        sceneryUI.OnClickUpgrade();

    }

    public void EnterGame()
    {
        GameMainLoop.Instance.ChangeToState(new Trans2GameState());
        Context.LoadLevelData();
    }

    public void OnClickRemoveAD()
    {
        UIRoot.Instance.SetActiveLoading(true);
        IAP.BuyRemoveAd(buyRemoveAD);
        EventPush.PushEvent("Click_RemoveAd");

    }

    public void OnclickSetting()
    {
        PopUp.Show(PopUpType.Setting);
    }

    public void OnClickShowRank()
    {
        GameCenter.OpenLeaderboard();
    }

    void buyRemoveAD()
    {
        SaveData.playerData.RemoveAd = true;
        UIRoot.Instance.UpdateUIData();
        UIRoot.Instance.SetActiveLoading(false);
    }

    internal void SetStartBtnInterActive(bool active)
    {
        // Toggles whether the Doozy UIButton on startBtn runs its click action; startBtn must
        // carry that component.
        startBtn.GetComponent<Doozy.Engine.UI.UIButton>().OnClick.Enabled = active;
        
    }


    private void OnGUI()
    {

        
    }

    private void back2MainView()
    {
        UIRoot.Instance.Switch2MainView();

        
    }

    /// <summary>
    /// Static, so it outlives any single MainUI instance and limits the offline check to once per
    /// app run.
    /// </summary>
    public static bool hasCheckedIfShowOfflinePop = false;
    public void checkShowOffline()
    {
        // Before the tutorial is finished the flag stays false, so a later Init tries again.
        if (!SaveData.playerData.IfFinishedTut() || hasCheckedIfShowOfflinePop)
        {
            return;
        }

        if (IfShowOffLine())
        {
            PopUp.Show(PopUpType.OfflineRwd);
        }

        hasCheckedIfShowOfflinePop = true;
    }

    bool IfShowOffLine()
    {
        int showMinute = VariabelSet.Instance.ShowOfflineMinutes;
        // The local ShowOfflineMinutes is passed as the default for the remote OfflineMinTime
        // value.
        int min = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.OfflineMinTime, showMinute);
        // Parsing with the invariant culture keeps the result the same on any device locale.
        // Example: a stamp of 10:00 and min 30 give 10:30, so the popup shows if real time is
        // 10:30 or later.
        DateTime dateTime = Convert.ToDateTime(SaveData.OffLineTimeStamp, System.Globalization.CultureInfo.InvariantCulture);

        DateTime showOfflineTime = dateTime.AddMinutes(min);

        //下次開啟的當下時間，要大於離線後加上離線最低限制時間
        //如果不夠就代表遊戲關閉時間還不夠久，不用彈出離線領取獎勵畫面
        return TimeValidator.Instance.GetRealTime().Ticks - showOfflineTime.Ticks >= 0;
    }
}
