/*
 * Shows the level-complete screen. Init must be called before use: it wires the three popup
 * buttons (main menu, continue, double), fills the bubble text, earned money and fee labels, and
 * shows either the ad icon or the removed-ad text. Doubling adds the level fee once more to the
 * day total and the player's money, then counts the displayed money up from earned to earned plus
 * fee. It is ad-gated unless ads are removed. Continue moves the paper box out and, on the day's
 * last level, then returns to the main screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Doozy.Engine.UI;

public class PopupWinUI : MonoBehaviour
{
    [SerializeField] GameObject mainMenuBtn;
    [SerializeField] UIPopup _popup;
    [SerializeField] Text money;
    [SerializeField] Text receiver;
    [SerializeField] Animator _mAnimator;
    [SerializeField] GameObject adBtnObj;
    [SerializeField] GameObject adIcon;
    [SerializeField] GameObject removedAdText;

    bool set = false;
    internal void Init()
    {
        // Callbacks are matched to the popup's buttons by position: main menu, continue, double.
        _popup.Data.SetButtonsCallbacks(new UnityEngine.Events.UnityAction[] { backMainUI, OnclickContinue, doubleRWd });

        string content = getBubbleContent();
        string moneyStr = curLevelGetMoney();
        int fee = Context.CurLevelFee();
        string feeStr = $"$ {fee}";
        var name = Context.CurPeopleNames[0];
        receiver.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("label_receiver"), name);
        _popup.Data.SetLabelsTexts(new string[] { content, moneyStr, feeStr });
        // On the day's last level the main menu button is hidden, so the player leaves through
        // Continue, which returns to the main screen after the box moves out.
        if (DayAccountChecker.IfPassingDay()) {
            mainMenuBtn.SetActive(false);
        }
        adIcon.SetActive(!SaveData.playerData.RemoveAd);
        removedAdText.SetActive(SaveData.playerData.RemoveAd);
    }
    void Update()
    {
        
    }
    string curLevelGetMoney()
    {
        return Context.CurLevelGetMoney().ToString();
    }
    string getBubbleContent()
    {
        Level curLevel = Context.GetCurLevel();
        // Picks a random bubble from the level's book data, which must not be empty.
        int bubbleIndex = UnityEngine.Random.Range(0, curLevel.bookUIData.Count);
        return curLevel.bookUIData[bubbleIndex].accountBubble.ToString();
    }
    void backMainUI()
    {
        SortBook.GameMainLoop.Instance.ChangeToState(new Trans2MainState());
        SortBook.GameMainLoop.SetFromScene(SortBook.GameMainLoop.Scene.Game);
    }
    void doubleRWd()
    {
        EventPush.PushEvent("Click_Ad_AccountRwd");
        // If no video is ready, nothing happens and no tip is shown.
        if (!SaveData.playerData.RemoveAd){
            if (Mediation.IsRewardVideoVisible())
                Mediation.ShowRewardVideo(getDouble);
        }
        else
        {
            getDouble();
        }
    }
    void getDouble(bool finish)
    {
        if (finish)
        {

            EventPush.PushEvent("Ad_AccountRwd_Success");
            // Hiding the button makes the bonus claimable only once per screen.
            adBtnObj.SetActive(false);
            int change = Context.CurLevelGetMoney();
                // Example: with 120 earned and a fee of 50, the day total and the player's money
                // each rise by 50, and the label counts from 120 to 170 over 0.8 seconds.
                Context.DayTotalMoney += Context.CurLevelFee();
                SaveData.playerData.AddMoney(Context.CurLevelFee());
            DG.Tweening.DOTween.To(() => change,
                x => change = x, Context.CurLevelGetMoney() + Context.CurLevelFee(), 0.8f)
                .OnUpdate(() => { money.text = change.ToString(); });
            // Only the ad path records a watched ad.
            SaveData.WatchedAd();
        }
    }
    private void getDouble()
    {
        adBtnObj.SetActive(false);
        int change = Context.CurLevelGetMoney();
        Context.DayTotalMoney += Context.CurLevelFee();
        SaveData.playerData.AddMoney(Context.CurLevelFee());
        DG.Tweening.DOTween.To(() => change,
            x => change = x, Context.CurLevelGetMoney() + Context.CurLevelFee(), 0.8f)
            .OnUpdate(() => { money.text = change.ToString(); });
    }
    void OnclickContinue()
    {
        // Only the last level of the day passes a callback, so after the box moves out it switches
        // to the main screen and then hides the box.
        if (lastLevelOfDay())
        {
            _popup.Hide();
            PaperBox.Instance.MoveOut(back2Main);
        }
        else
        {
            _popup.Hide();
            PaperBox.Instance.MoveOut(null);
        }
    }
    void disableBox()
    {
        PaperBox.Instance.HideBox();
    }
    void back2Main()
    {
        backMainUI();
        disableBox();
    }
    bool lastLevelOfDay()
    {
        return DayAccountChecker.IfPassingDay();
    }
}
