/*
 * Runs the end-of-level accounting. On entry it clears the book UI state, marks the game passed
 * and shows the win popup, then credits the level's money to both the day total and the saved
 * player money. On exit it moves to the next level, drops the name that was just served and may
 * show an interstitial ad.
 */
using UnityEngine;
using SortBook;

public class AccountingState : IState
{
    public void Enter()
    {
        BooksUIManager.Instance.ClearBooksVariable();
        BookCaseManager.Instance.PassGame();

        PopUp.Show(PopUpType.Finished).GetUIController<PopupWinUI>().Init();

        if (DayAccountChecker.IfPassingDay())
        {
            PeopleNameSet.Instance.ClearVariable();
        }

        int gotMoney = Context.CurLevelGetMoney();
        Context.DayTotalMoney += gotMoney;
        SaveData.playerData.AddMoney(gotMoney);
    }
    public void Exit()
    {
        Context.NextLevelSet();
        Context.CurPeopleNames.RemoveAt(0);

        if (Mediation.IsInterstitialVisible(Mediation.config.Slot_ID_Interstitial_1) && SaveData.IfCanShowInterstitialAd() && !SaveData.playerData.RemoveAd&& SaveData.playerData.CurDay >= VariabelSet.Instance.ShowInterstitialDay)
        {
            Mediation.ShowInterstitial(Mediation.config.Slot_ID_Interstitial_1);
            SaveData.WatchedAd();
        }
    }
    public void Update()
    {

    }
}
