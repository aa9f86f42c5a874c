/*
 * Runs a mail reward popup that the player opens in one click and claims in a second. Awake wires
 * the popup's only button to give up the reward and fills the message and a title formatted with a
 * random name. Start hides the ad icon and close object when opening is free, which is the first
 * time or when ads are removed. OnClickAdOpenRwd first opens the package, either free or after a
 * rewarded video, through opened(), which sets hasOpen. A later click then delivers the money
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using Doozy.Engine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class PopupGovRwd : MonoBehaviour
{
    [SerializeField] EventRwdMsg eventRwdMsgs;
    [SerializeField] Text msgText;
    [SerializeField] Text titleOpen;
    [SerializeField] Text titleClose;
    [SerializeField] Sprite yellow;
    [SerializeField] Image getRwdImage;
    [SerializeField] GameObject close;
    [SerializeField] GameObject open;
    [SerializeField] GameObject adIcon;
    [SerializeField] UIPopup uiPopup;
    [SerializeField] GameObject closeObj;
    [SerializeField] ParticleSystem uiEffect;
    /// <summary>
    /// Set only by opened(), so a second click on the same button claims the reward instead of
    /// opening it again.
    /// </summary>
    bool hasOpen = false;
    /// <summary>
    /// Guards against delivering the reward twice if the button is clicked again while the popup
    /// hides.
    /// </summary>
    bool hasDeliverRwd = false;
    int openMoney;
    void Awake()
    {
        // The popup's button is the give-up path: it hides the popup, forfeits the reward, shows
        // the next-day button and refreshes the UI.
        uiPopup.Data.SetButtonsCallbacks(new UnityAction[] { () => {uiPopup.Hide();
                DayAccount.Instance.GiveUpGovRwd();
                SortBook.UIRoot.Instance.ShowNextDayBtn();
                SortBook.UIRoot.Instance.UpdateUIData(); } });
        msgText.text = eventRwdMsgs.GetGovMsg().ToString();
        string titleStr = I2.Loc.LocalizationManager.GetTermTranslation("label_messageTitle2");
        // The integer Random.Range excludes its upper bound, so the index lies between 0 and
        // Count-1, and the name list must hold at least one entry.
        int nameIndex = Random.Range(0, PeopleNameSet.Instance._Names.Count);
        string nameStr = PeopleNameSet.Instance._Names[nameIndex].ToString();
        // Both titles use the same random name, so the closed and opened states show the same
        // sender.
        titleOpen.text = string.Format(titleStr, nameStr);
        titleClose.text = string.Format(titleStr, nameStr);
        
    }
    private void Start()
    {
        if (SaveData.IfFirstTimeGetGovRwd() || SaveData.playerData.RemoveAd)
        {
            adIcon.SetActive(false);
            closeObj.SetActive(false);
        }
    }
    void opened()
    {
        hasOpen = true;
        open.SetActive(true);
        close.SetActive(false);
        getRwdImage.sprite = yellow;
        openMoney = Context.GetGovRwd();
        uiPopup.Data.SetLabelsTexts(new string[] { openMoney.ToString() });
        closeObj.SetActive(false);
        adIcon.SetActive(false);
        open.transform.DOPunchScale(Vector3.one, 0.4f, 4, 0.5f);
    }
    public void OnClickAdOpenRwd()
    {
        Debug.Log("OnClickAdOpenRwd");
        if (hasOpen && !hasDeliverRwd)
        {
            hasDeliverRwd = true;
            uiPopup.Hide();
            SortBook.UIRoot.Instance.ShowNextDayBtn();
            DayAccount.Instance.GetGovRwd();
            PopUp.ShowRollingMoney(openMoney, false);
            SortBook.UIRoot.Instance.UpdateUIData();
            return;
        }
        // The first-time path skips the ad and records its use only after opening, so it is free
        // exactly once.
        if (SaveData.IfFirstTimeGetGovRwd())
        {
            EventPush.PushEvent("tutorial_step_govRwd");
            openPackage();
            SaveData.UsedFirstGetGov();
            return;
        }
        if (SaveData.playerData.RemoveAd)
        {
            openPackage();
            return;
        }
        EventPush.PushEvent("Click_Ad_Mail_Rwd");
        if (Mediation.IsRewardVideoVisible())
            Mediation.ShowRewardVideo(openPackage);
        else
            PopUp.ShowTips(I2.Loc.LocalizationManager.GetTermTranslation("AdNotPrepared"));
    }
    /// <summary>
    /// Callback for the rewarded video. It opens the package only when the video finished, and only
    /// this path records a watched ad.
    /// </summary>
    void openPackage(bool adFinish)
    {
        if (adFinish)
        {
            EventPush.PushEvent("Ad_Mail_Rwd_Success");
            AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v3);
            opened();
            uiEffect.Play();
            SaveData.WatchedAd();
        }
    }
    void openPackage()
    {
        AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v3);
        opened();
        uiEffect.Play();
    }
}
