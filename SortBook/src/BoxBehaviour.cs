/*
 * Animator state behaviour that, on entering a state with hasAnim set, plays the configured Spine
 * animation on track 0 through the Box on the same GameObject.
 */
using UnityEngine;

public class BoxBehaviour : StateMachineBehaviour
{
    public string anim;
    public bool loop;
    public bool hasAnim;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(hasAnim)
        {
            // The component is looked up on every state entry, and the Animator's GameObject must
            // carry a Box.
            animator.GetComponent<Box>().OnEnterState(0, anim, loop);
        }
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
