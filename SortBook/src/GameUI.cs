/*
 * Level header that shows the localized how-to-play text from the level's first book UI data,
 * formatted with the first pending person name, and refreshes the star rating. RefreshLevelInfo
 * runs on Start and reads CurPeopleNames[0], so that list needs an entry. It also plays the tip's
 * show and hide clips.
 */
using Doozy.Engine.UI;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    [SerializeField] private Text info;
    [SerializeField] StarUICtr _star;
    [SerializeField] private Animation how2PlayTips;

    public static GameUI Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RefreshLevelInfo();
    }

    public void RefreshLevelInfo()
    {
        Level _level = Context.GetCurLevel();
        string _UIInfo = I2.Loc.LocalizationManager.GetTranslation(_level.bookUIData[0].how2Play.mTerm);
        info.text = string.Format(_UIInfo, Context.CurPeopleNames[0]);
        _star.Refesh();
    }

    public void ShowHow2PlayAnim()
    {
        how2PlayTips.Play("how2PlayTipsShow");
    }
    public void HideHow2PlayAnim()
    {
        how2PlayTips.Play("how2PlayTipsHide");
    }
}
