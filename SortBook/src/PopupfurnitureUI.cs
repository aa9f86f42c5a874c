/*
 * Runs the furniture-reward popup; its own button callback declines the reward. OnClickAdRwd first
 * opens the box: for free on the first furniture reward or when ads are removed, otherwise after a
 * completed reward video. The next press hides the popup, asks UpgradeScenery to place the reward
 * furniture with a return to the account view, and records the reward through DayAccount. Awake
 * fills in the message and a title built from a random person name.
 */
using UnityEngine;
using Doozy.Engine.UI;
using I2.Loc;
using UnityEngine.UI;
using DG.Tweening;
using SortBook;
using System;
using static GameEvents;

public class PopupfurnitureUI : MonoBehaviour
{

    [SerializeField] EventRwdMsg eventRwdMsgs;
    [SerializeField] Text msgText,title;
    [SerializeField] Sprite yellow;
    [SerializeField] Image getRwdImage;


    
    [SerializeField] GameObject close, open;
    [SerializeField] GameObject adIcon;
    [SerializeField] UIPopup uiPopup;

    [SerializeField] GameObject closeObj;

    [SerializeField] ParticleSystem uiEffect;
    

    bool hasOpen;
    bool hasDeliver = false;

    private void Awake()
    {
        uiPopup.Data.SetButtonsCallbacks(()=> { 
            uiPopup.Hide(false);
            SortBook.UIRoot.Instance.ShowNextDayBtn();
            DayAccount.Instance.GiveUpUpgradeRwd();//不收下家具；收下家具的邏輯在跳轉到家具升級的地方
        }) ;

        
        msgText.text = eventRwdMsgs.GetFurnitrueMsg().ToString();

        string title_Template = LocalizationManager.GetTermTranslation("label_boxTitle");
        int ranIdx = UnityEngine.Random.Range(0, PeopleNameSet.Instance._Names.Count);
        string ranResult = PeopleNameSet.Instance._Names[ranIdx];
        title.text = string.Format(title_Template, ranResult);
    }

    private void Start()
    {
        // The free cases hide the ad icon and the close control up front, matching the branches in
        // OnClickAdRwd that open without a video.
        if (SaveData.IfFirstTimeGetFurniture() || SaveData.playerData.RemoveAd)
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

        closeObj.SetActive(false);
        adIcon.SetActive(false);

        open.transform.DOPunchScale(Vector3.one, 0.4f, 4, 0.5f);
    }


    public void OnClickAdRwd()
    {
        Debug.Log("OnClickAdRwd_家具");
        // hasDeliver limits delivery to the one press after opening.
        if (hasOpen && !hasDeliver)
        {
            hasDeliver = true;
            uiPopup.Hide(false);
            UpgradeScenery.Instance.UpgradeRwdDeco(back2AccountView);
            SortBook.UIRoot.Instance.ShowNextDayBtn();
            DayAccount.Instance.GetUpgradeRwd();
            return;
        }




        if (SaveData.IfFirstTimeGetFurniture())
        {
            EventPush.PushEvent("tutorial_step_furniture");
            openPackage();
            // Marked as used only after opening, so the free first-time path is taken once and
            // later furniture popups fall through to the remove-ads or video checks.
            SaveData.UsedFirstGetFurniture();
            return;
            
        }

        if (SaveData.playerData.RemoveAd)
        {
            openPackage();
            return;
        }
        EventPush.PushEvent("Click_Ad_FurnitureRwd");
        if (Mediation.IsRewardVideoVisible())
            Mediation.ShowRewardVideo(openPackage);
        else
            PopUp.ShowTips(I2.Loc.LocalizationManager.GetTermTranslation("AdNotPrepared"));
    }

    void back2AccountView()
    {
        DayAccount.Instance.Back2AccountView();
    }


    /// <summary>
    /// Reward-video callback that does nothing unless the video completed, so the player can press
    /// again. Only this path counts a watched ad and logs the success event.
    /// </summary>
    private void openPackage(bool adFinish)
    {
        if (adFinish)
        {
            EventPush.PushEvent("Ad_FurnitureRwd_Success");
            AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v3);
            opened();
            uiEffect.Play();

            SaveData.WatchedAd();
        }
    }

    private void openPackage()
    {
        AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v3);
        opened();
        uiEffect.Play();
    }
}
