/*
 * Animator state behaviour that, on entering a state with hasAnim set, plays the configured Spine
 * animation on track 0 through the Tap on the same GameObject.
 */
using UnityEngine;

public class TapBehaviour : StateMachineBehaviour
{
    public string anim;
    public bool loop;
    public bool hasAnim;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(hasAnim)
        {
            animator.GetComponent<Tap>().OnEnterState(0, anim, loop);
        }
    }
}
