/*
 * Day-end summary popup. Init fills the localized title with the day number, shows the day's total
 * money and remembers it in curMoney. Refresh counts the label up from that value to the current
 * total over 0.8 seconds. ShowAnim defers setting the container animator's "Show" flag until the
 * view's show animation finishes, and the listener removes itself after one call.
 */
using UnityEngine;
using Doozy.Engine.UI;
using Doozy.Engine.Progress;

using I2.Loc;
using DG.Tweening;
using Doozy.Engine;


public class DayAccountUI : MonoBehaviour
{
    [SerializeField] private UnityEngine.UI.Text title;
    [SerializeField] private UnityEngine.UI.Text money;
    [SerializeField] private GameObject _roleBacklight;
    [SerializeField] private GameObject nextDay;
    [SerializeField] private UIView _pop;
    private Animator _containerAnim;
    private int curMoney = 0;
    private void Awake()
    {
        _pop = GetComponent<UIView>();
        // Takes the animator from the first animator event on the show behavior's finish, so at
        // least one must be configured there.
        _containerAnim = _pop.ShowBehavior.OnFinished.AnimatorEvents[0].Animator;
    }

    internal void Init(int day)
    {
        string tiTleText =  LocalizationManager.GetTranslation("title_dayAccounting");
        string finalText = string.Format(tiTleText, day);

        title.text = finalText;
        curMoney = Context.DayTotalMoney;
        money.text = Context.DayTotalMoney.ToString();
    }

    public void hideLight()
    {
        _roleBacklight.SetActive(false);
    }

    public void OnClickNextDay()
    {
        DayAccount.Instance.Set2NextDay();
        SortBook.UIRoot.Instance.Transit2MainUI(null);
        PopUp.HideRollingMoney();
    }
    public void ShowNextDay()
    {
        nextDay.SetActive(true);
    }

    internal void Refresh()
    {
        int _starting = curMoney;

        DOTween.To(() => _starting, x => _starting = x,
Context.DayTotalMoney, 0.8f)
            .OnUpdate(() => { money.text = _starting.ToString(); });
    }

    internal void ShowAnim()
    {
        _pop.ShowBehavior.OnFinished.Event.AddListener(showAnim);
    }
    void showAnim()
    {
        _containerAnim.SetBool("Show", true);
        _pop.ShowBehavior.OnFinished.Event.RemoveListener(showAnim);
    }
}
