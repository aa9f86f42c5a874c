/*
 * Offers offline earnings. Start computes the reward once, shows it as "$ N" and wires the popup's
 * two buttons to claim and close. Claiming is immediate when ads are removed and otherwise goes
 * through a rewarded video. Both claim paths hide the popup, play a voice line, roll the cached
 * amount into money and refresh the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupOfflineRwd : MonoBehaviour
{
    [SerializeField]Doozy.Engine.UI.UIPopup m_pop;
    /// <summary>
    /// Cached at Start so the amount delivered is the one displayed.
    /// </summary>
    int rwd;
    void Start()
    {
        int moneyRwd = Context.calcuOfflineRwd();
        rwd = moneyRwd;
        string str = "$ " + moneyRwd.ToString();
        m_pop.Data.SetLabelsTexts(new string[] { str });
        m_pop.Data.SetButtonsCallbacks(new UnityEngine.Events.UnityAction[] { getRwd,close});
    }
    void getRwd()
    {
        if (SaveData.playerData.RemoveAd) {
            getRwdNoAD();
            return;
        }
        
        EventPush.PushEvent("Click_Ad_OfflineRwd");
        if (Mediation.IsRewardVideoVisible())
            Mediation.ShowRewardVideo(getRwd, null);
        else
            PopUp.ShowTips(I2.Loc.LocalizationManager.GetTermTranslation("AdNotPrepared"));
    }
    void getRwd(bool adFinish)
    {
        // An unfinished video does nothing, so the popup stays open and the player can try again.
        if (adFinish)
        {
            EventPush.PushEvent("Ad_OfflineRwd_Success");
            m_pop.Hide();
            AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v3);
            PopUp.ShowRollingMoney(rwd, true);
            SortBook.UIRoot.Instance.UpdateUIData();
        }
    }
    void getRwdNoAD()
    {
        m_pop.Hide();
        AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v3);
        PopUp.ShowRollingMoney(rwd, true);
        SortBook.UIRoot.Instance.UpdateUIData();
    }
    void close()
    {
        m_pop.Hide();
    }
    void Update()
    {
        
    }
}
