/*
 * Shows the test-ad popup for either ad type. It looks the popup up by name, hands the caller's
 * callback to the Ad inside it, starts a five-second countdown under a type-specific title, and
 * wires the popup button to hide the popup and report the result.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.Events;


public class PseduoAd : Singleton<PseduoAd>
{
    private Ad m_ad;
    public void PlayAd(AdType _adType ,RewardVideoComplete adcallBack)
    {
        UIPopup ad = UIPopup.GetPopup(adTest);
        ad.Show();
        m_ad = ad.GetComponentInChildren<Ad>(true);
        m_ad.setCallBack(adcallBack);
        switch (_adType)
        {
            case AdType.Interstitial:
            m_ad.countDown = 5;
            System.TimeSpan tss= System.TimeSpan.FromSeconds(m_ad.countDown);
            ad.Data.SetLabelsTexts("插屏广告", $"{tss.ToString(@"hh\:mm\:ss")}");
                break;
            case AdType.RewardAd:
            m_ad.countDown = 5;
            System.TimeSpan ts = System.TimeSpan.FromSeconds(m_ad.countDown);
            ad.Data.SetLabelsTexts("奖励视频广告", $"{ts.ToString(@"hh\:mm\:ss")}");
                break;
        }
        // The button reads m_ad only when pressed, so it acts on the Ad from the most recent
        // PlayAd call.
        ad.Data.SetButtonsCallbacks(delegate
        {
            ad.Hide();
            m_ad.Close();
        });
        
    }

    public enum AdType
    {
        Interstitial,
        RewardAd
    }

    private string adTest = "adtest";
}
