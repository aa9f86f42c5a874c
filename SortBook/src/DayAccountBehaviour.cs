/*
 * Runs the steps of the end-of-day account that are tied to Animator states, acting on the state
 * name in each callback. Entering a bubble state makes DeskRole speak and plays a voice. While the
 * state lasts, two timers count down: after cd runs out a click may advance, and after autoNext
 * runs out the step advances by itself. On the first day neither advances; the next-day button is
 * shown instead. Leaving bubble2 picks either the government reward or the furniture popup.
 * Leaving accountIdle moves the game to the next day.
 */
using UnityEngine;
using SortBook;

public class DayAccountBehaviour : StateMachineBehaviour
{
    [Header("气泡最短停留时长")]
    public float CDTimePeriod=2;
    /// <summary>
    /// Seconds left before a click may advance; it is reset from CDTimePeriod on each state enter.
    /// </summary>
    private float cd;
    [Header("n秒后气泡自动关闭，进入下一步")]
    public float AutoNextStepPeriod = 4;
    /// <summary>
    /// Seconds left before the step advances by itself; it is reset from AutoNextStepPeriod on each
    /// state enter.
    /// </summary>
    private float autoNext;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Both timers restart on every state enter, so bubble1 and bubble2 each get the full
        // periods.
        cd = CDTimePeriod;
        autoNext = AutoNextStepPeriod;
        if (stateInfo.IsName("bubble1"))
        {
            DeskRole.Instance.Talk(DialogType.account1, -1);
            AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v5);
        }
            
        if (stateInfo.IsName("bubble2"))
        {
            DeskRole.Instance.Talk(DialogType.account2, -1);
            AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v4);
        }
        if (stateInfo.IsName("govRwdPop"))
        {
            PopUp.Show(PopUpType.shiZhengJiangLi);
        }
        if (stateInfo.IsName("upgradePopup"))
        {
            PopUp.Show(PopUpType.juanJiaJu);
        }
        if (stateInfo.IsName("accountIdle"))
        {
            UIRoot.Instance.Switch2AccountView();
          
        }
        if (stateInfo.IsName("GiveUpRwd"))
        {
            // Setting CloseRwd to true tells the Animator that the reward popup should close.
            animator.SetBool("CloseRwd",true);
            DeskRole.Instance.Talk(DialogType.GiveUpRwd, -1);
            AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v2);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("bubble1")|| stateInfo.IsName("bubble2"))
        {

            cd -= Time.deltaTime;
            autoNext -= Time.deltaTime;
            // This is checked each frame, and the rest of the update depends on it.
            bool firstDay = SaveData.PassDayIsFirstDay();
            // Once the minimum stay has passed, a first-day run keeps setting firstDay and showing
            // the next-day button every frame, and never reads the mouse.
            if (cd < 0)
            {
                if(firstDay)
                {
                    animator.SetBool("firstDay", firstDay);
                    UIRoot.Instance.ShowNextDayBtn();
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    animator.SetTrigger("clickNextStep");    
                }
                
            }
            // With the defaults (2 and 4 seconds), a click between 2 s and 4 s advances, and after
            // 4 s the step advances by itself.
            if (autoNext < 0)
            {
                if(firstDay)
                {
                    animator.SetBool("firstDay", firstDay);
                    UIRoot.Instance.ShowNextDayBtn();
                    // Returning here keeps the first day from firing autoNextStep, so the player
                    // must use the next-day button.
                    return;
                }
                animator.SetTrigger("autoNextStep");
            }
                
            
            
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("bubble1"))
        {
            // Closes the bubble for account1 before the next state opens its own.
            DeskRole.Instance.CloseCurDialog();
        }
        if (stateInfo.IsName("bubble2"))
        {
            //第二天检查市政额外奖励 第三天送家具。。。
            if (SaveData.PassDayIsSecondDay())
            {
                animator.SetTrigger("showGov");
            }
            else if (SaveData.PassDayIsThirdDay())
            {
                animator.SetTrigger("showFurniture");
            }
            else
            {
                
                //通过百分比随机显示 哪个
                int _r = Random.Range(0, 100);
                // The remote GovRwdRate value is read together with VariabelSet.govRate, so the
                // config value is given to the lookup as a fallback argument.
                int _rate = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.GovRwdRate, VariabelSet.Instance.govRate);
                if (_r < _rate)
                {
                    animator.SetTrigger("showGov");

                }
                else if (UpgradeScenery.NoneEventUpgradeRwd())
                {
                    animator.SetTrigger("showGov");
                }
                else
                {
                    animator.SetTrigger("showFurniture");
                }
            }



                    
        }
        if (stateInfo.IsName("accountIdle"))
        {
            // The day moves on only when the idle account state is left, not when it is entered.
            Context.NextDaySet();
        }
       
    }
}
