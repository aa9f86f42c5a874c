/*
 * Drives the settings panel. Music, sound and vibration are each stored as 0 or 1 in SaveData.
 * Every click handler flips its stored value, resets the audio player for the audio options, then
 * calls InitSettingUI. InitSettingUI redraws all toggle sprites, label colours and the language
 * name from the saved values, so the panel never keeps its own state. The language button cycles
 * through the localization manager's languages, and restore purchase turns on ad removal when it
 * succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSetting : MonoBehaviour
{
    [SerializeField] Sprite open;
    [SerializeField] Sprite close;

    [SerializeField] Button music;
    [SerializeField] Button sound;
    [SerializeField] Button vibrate;

    [SerializeField] Text musicOpenText;
    [SerializeField] Text musicCloseText;
    [SerializeField] Text soundOpenText;
    [SerializeField] Text soundCloseText;
    [SerializeField] Text vibrateOpenText;
    [SerializeField] Text vibrateCloseText;
    [SerializeField] Text languageText;
    [SerializeField]Text verison;
    /// <summary>
    /// Hex colour strings, converted with HexToColor each time the UI is redrawn.
    /// </summary>
    [SerializeField] string openColor;
    [SerializeField] string closeColor;

    void Start()
    {
        InitSettingUI();
        verison.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("label_version")
            , Application.version);
    }
    void InitSettingUI()
    {
        languageText.text = I2.Loc.LocalizationManager.CurrentLanguage;
        // Any stored value other than 1 shows the close sprite.
        music.image.sprite = SaveData.GetMusicV() == 1 ? open : close;
        sound.image.sprite = SaveData.GetSoundV() == 1 ? open : close;
        vibrate.image.sprite = SaveData.GetVibrateV() == 1 ? open : close;
        // The open label is tinted only when the value is 1 and the close label only when it is 0.
        // Any other value leaves both white.
        musicOpenText.color = SaveData.GetMusicV() == 1 ? openColor.HexToColor() : Color.white;
        musicCloseText.color = SaveData.GetMusicV() == 0 ? closeColor.HexToColor() : Color.white;
        soundOpenText.color = SaveData.GetSoundV() == 1 ? openColor.HexToColor() : Color.white;
        soundCloseText.color = SaveData.GetSoundV() == 0 ? closeColor.HexToColor() : Color.white;
        vibrateOpenText.color = SaveData.GetVibrateV() == 1 ? openColor.HexToColor() : Color.white;
        vibrateCloseText.color = SaveData.GetVibrateV() == 0 ? closeColor.HexToColor() : Color.white;
    }

    public void OnClickRestorePurchase()
    {
        SortBook.UIRoot.Instance.SetActiveLoading(true);
        IAP.RestorePurchase(restoreSuccess);
    }
    void restoreSuccess(bool result)
    {
        // A failed restore changes nothing.
        if (result) {
            SaveData.playerData.RemoveAd = true;
            SortBook.UIRoot.Instance.UpdateUIData();
        }
    }
    public void OnClickMusic()
    {
        // Toggles 1 to 0 and any other value to 1. The audio player is reset after the new value
        // is saved.
        SaveData.SetMusicV(SaveData.GetMusicV() == 1 ? 0 : 1);
        AudioPlayer.instance.ReSet();
        InitSettingUI();
    }
    public void OnClickSound()
    {
        SaveData.SetSoundV(SaveData.GetSoundV() == 1 ? 0 : 1);
        AudioPlayer.instance.ReSet();
        InitSettingUI();
    }
    public void OnClickVibrate()
    {
        SaveData.SetVibrateV(SaveData.GetVibrateV() == 1 ? 0 : 1);
        InitSettingUI();
    }
    public void OnClickChangeLanguage()
    {
        var languages = I2.Loc.LocalizationManager.GetAllLanguages();

        // Moves to the next language after the current one and wraps at the end. With [English,
        // French, German] and German current, index 3 equals Count and becomes 0, so English is
        // chosen. If the current language is not in the list, nothing changes.
        for (int i = 0; i < languages.Count; i++)
        {
            if (languages[i] == I2.Loc.LocalizationManager.CurrentLanguage)
            {
                int index = i + 1;
                if (index == languages.Count) index = 0;
                I2.Loc.LocalizationManager.CurrentLanguage = languages[index];
                break;
            }
        }
        // Redraws so the label shows the newly selected language.
        InitSettingUI();
        
    }
    /// <summary>
    /// Opens a fixed store page through PlatformFunction.
    /// </summary>
    public void OnClickMoreGame()
    {
        PlatformFunction.OpenURL("https://apps.apple.com/cn/developer/galnero-games/id1479005281");
    }
}
