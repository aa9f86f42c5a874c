/*
 * Maps Animator state names to PaperBox entry handlers: entering Open, Close, tapeIn, tapeMoving
 * or boxOutView calls the matching OnEnter method on the PaperBox beside the Animator.
 */
using UnityEngine;

public class PaperBoxBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var paperBox = animator.GetComponent<PaperBox>();
        // Names must match the controller's states exactly; any other state does nothing.
        if(stateInfo.IsName("Open"))
        {
            paperBox.OnEnterOpen();
        }

        if(stateInfo.IsName("Close"))
        {
            paperBox.OnEnterCloseBox();
        }

        if(stateInfo.IsName("tapeIn"))
        {
            paperBox.OnEnterTapIn();
        }

        if(stateInfo.IsName("tapeMoving"))
        {
            paperBox.OnEnterTapMove();
        }
        if(stateInfo.IsName("boxOutView"))
        {
            paperBox.OnEnterOutView();
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       
    }
}
