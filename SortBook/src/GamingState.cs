/*
 * Play state that shows the tutorial bubble until the tutorial is finished and shows the tip. It
 * forwards each Update to input handling and clears the combo on exit.
 */
using UnityEngine;
using SortBook;

public class GamingState : IState
{
    public void Enter()
    {
        if (!SaveData.playerData.FinishTut)
        {
            Tutorial.Instance.ShowBubble();
        }
        GameUI.Instance.ShowHow2PlayAnim();
    }

    public void Exit()
    {
        ComboEffectCtr.Instance.ClearCombo();
        ComboEffectCtr.Instance.SeAnimationIdle();
    }
    public void Update()
    {
        DetectInput.Instance.M_Update();
    }
}
