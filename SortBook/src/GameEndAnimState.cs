/*
 * End-of-level state. On entry it makes the books jump, passing a callback that starts the paper
 * box packing and hides the how-to-play tip. On exit it resets the combo effects.
 */
using UnityEngine;

public class GameEndAnimState : IState
{
    public void Enter()
    {
        SortBook.BooksUIManager.Instance.JumpBooks(showEndAnim);
    }
    void showEndAnim()
    {
        PaperBox.Instance.StartPack();
        GameUI.Instance.HideHow2PlayAnim();
    }
    public void Exit()
    {
        ComboEffectCtr.Instance.ResetEffect();

    }
    public void Update()
    {
    }
}
