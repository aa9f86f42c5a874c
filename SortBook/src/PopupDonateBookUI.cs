/*
 * Runs a two-step reward popup. The first press of the ad button plays a reward video and, once
 * the video completes, switches the box to its opened look. The next press closes the popup, shows
 * the next-day button and makes DeskRole speak. The popup's own button callback runs the same
 * close sequence without the box being opened.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public class PopupDonateBookUI  : MonoBehaviour
{
    [SerializeField] Sprite yellow;
    [SerializeField] Image getRwdImage;
    [SerializeField] GameObject close, open;
    [SerializeField] GameObject hasGotObj, adGot;






    bool hasOpen;
    bool hasDeliver = false;

    [SerializeField] UIPopup uiPopup;

    private void Awake()
    {
        uiPopup.Data.SetButtonsCallbacks(() =>
        {
            uiPopup.Hide(false);
            DeskRole.Instance.Talk(DialogType.endEventDialog);//玩家看完獎勵後，角色講話
            SortBook.UIRoot.Instance.ShowNextDayBtn();
        });
    }

    void hidePopup()
    {
        uiPopup.Hide(false);
    }

    void opened()
    {
        hasOpen = true;
        open.SetActive(true);
        close.SetActive(false);
        adGot.SetActive(false);
        hasGotObj.SetActive(true);
        getRwdImage.sprite = yellow;
    }


    public void OnClickAdGetBook()
    {
        // hasDeliver makes the close sequence run only once, even if the button is pressed again.
        if(hasOpen && !hasDeliver)
        {
            hasDeliver = true;
            uiPopup.Hide(false);
            SortBook.UIRoot.Instance.ShowNextDayBtn();
            DeskRole.Instance.Talk(DialogType.endEventDialog);
            return;
        }
        if (Mediation.IsRewardVideoVisible())
            Mediation.ShowRewardVideo(openPackage);
        else
            PopUp.ShowTips(I2.Loc.LocalizationManager.GetTermTranslation("AdNotPrepared"));
    }

    private void openPackage(bool adFinish)
    {
        if (adFinish)
        {
            opened();
        }
    }
}
