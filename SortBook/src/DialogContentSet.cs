/*
 * Stores the localized lines for the speech bubbles, one list per dialog kind, in a lazily loaded
 * asset. GetContent maps a DialogType to its list and returns one line at random as localized
 * text.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
/// <summary>
/// 负责气泡弹窗內容
/// </summary>
[CreateAssetMenu(fileName = "DialogContentSet", menuName = "ConfigSets/DialogContentSet")]
public class DialogContentSet : ScriptableObject
{

    public static DialogContentSet Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<DialogContentSet>("ConfigSets/DialogContentSet");
            }
            return _instance;
        }
    }
    private static DialogContentSet _instance;

    /// <summary>
    /// No DialogType case in GetContent picks this list, so it is never read through that method.
    /// </summary>
    public List<LocalizedString> content;//气泡
    [Header("额外奖励。。。。。")]
    public List<LocalizedString> accountDialog1;//结算1 额外奖励
    [Header("有包裹")]
    public List<LocalizedString> accountDialog2; //结算2    小费
    [Header("结语")]
    public List<LocalizedString> endDialog;//结语
    [Header("新的一天")]
    public List<LocalizedString> startNewDayDialog;//新开始
    [Header("进入升级界面气泡内容")]
    public List<LocalizedString> enterUpgrade;
    [Header("升级完成气泡内容")]
    public List<LocalizedString> upgradeEnd;
    [Header("升级人物完成气泡内容")]
    public List<LocalizedString> upgradeRoleEnd;
    [Header("金币不足气泡内容")]
    public List<LocalizedString> MoneyNotEnough;

    [Header("放弃领取奖励气泡内容")]
    public List<LocalizedString> GiveUpRwd;

    [Header("人物idle动作时气泡内容")]
    public List<LocalizedString> IdleContent;

    [Header("升级教程气泡内容")]
    public List<LocalizedString> UpgradeTut;
    
    /// <summary>
    /// Gives the text of a random line for dialogType, so repeated calls with the same type may
    /// give different lines.
    /// </summary>
    public string GetContent(DialogType dialogType)
    {
        // This stays null for any DialogType without a case below, and then the Count read on
        // targetDialog throws a NullReferenceException, so callers must pass a listed type.
        List<LocalizedString> targetDialog=null;
        switch (dialogType)
        {
            // account1 and account2 map to the two account lists that DayAccountBehaviour shows in
            // bubble1 and bubble2.
            case DialogType.account1:
                targetDialog = accountDialog1;
                break;
            case DialogType.account2:
                targetDialog = accountDialog2;
                break;
            case DialogType.startNewDay:
                targetDialog = startNewDayDialog;
                break;
            case DialogType.endEventDialog:
                targetDialog = endDialog;
                break;
            case DialogType.upgradeEnd:
                targetDialog = upgradeEnd;
                break;
            case DialogType.enterUpgrade:
                targetDialog = enterUpgrade;
                break;
            case DialogType.MoneyNotEnough:
                targetDialog = MoneyNotEnough;
                break;
            case DialogType.GiveUpRwd:
                targetDialog = GiveUpRwd;
                break;
            case DialogType.IdleContent:
                targetDialog = IdleContent;
                break;
            case DialogType.upgradeTut:
                targetDialog = UpgradeTut;
                break;
            case DialogType.UpgradeRoleEnd:
                targetDialog = upgradeRoleEnd;
                break;

        }
        // Random.Range excludes the upper bound, so a list of 3 gives an index of 0..2. Each list
        // must have at least one entry, since an empty list gives Range(0, 0), which returns 0,
        // and indexing then throws.
        int _r = Random.Range(0, targetDialog.Count);
        // ToString on a LocalizedString returns its translation for the current language.
        return targetDialog[_r].ToString();
    }
}
