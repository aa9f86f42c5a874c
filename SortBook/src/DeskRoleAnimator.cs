/*
 * Animator state behaviour for the desk character. On entry it plays the state's Spine clip and
 * draws a random idle variant for IdlesEntry; once the tutorial is done, entering idle_2 to idle_4
 * also opens a 2.5-second speech bubble. On update it times idle_1 and feeds the elapsed idle time
 * into animEnd.
 */
using UnityEngine;

public class DeskRoleAnimator : StateMachineBehaviour
{
    public bool hasAnim = true;
    public string animName;
    public bool loop;
    private float t;

    private float idleAnimt;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        idleAnimt  = 0;
        t = 0;

        var skeletonAnimation = animator.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        if(hasAnim)
        {
            skeletonAnimation.state.SetAnimation(0, animName, loop);
        }

        if(stateInfo.IsTag("IdlesEntry"))
        {
            // Integer Random.Range excludes the maximum, so randomAnim is 0, 1 or 2.
            var anim = Random.Range(0,3);
            animator.SetInteger("randomAnim", anim);
        }


        if(SaveData.playerData.FinishTut)
        {
            if(stateInfo.IsName("idle_2") || stateInfo.IsName("idle_3") || stateInfo.IsName("idle_4"))
            {
                // Picks the bubble side, -1 or 1, with equal chance.
                var dir = Random.Range(0,2);
                if( dir == 0 )
                {
                    dir = -1;
                }
                else
                {
                    dir = 1;
                }
                PopUp.ShowNormalBubble(DialogType.IdleContent, 2.5f, dir);
                // PlayManIdleVoiceRate works as a percentage: the draw runs from 0 to 99, so a
                // rate of 30 plays the voice 30% of the time.
                if(Random.Range(0, 100) < VariabelSet.Instance.PlayManIdleVoiceRate)
                {
                    AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v4);
                }
            }
        }

        
        
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(stateInfo.IsName("idle_1"))
        {
            t += Time.deltaTime;
            // The threshold is drawn again every frame, so the trigger can fire once t passes 5
            // seconds and always fires by the time t passes 10.
            if(t > Random.Range(5f,10f))
            {
                animator.SetTrigger("Idles");
                t = 0;
            }
        }

        if(stateInfo.IsTag("idle_2") || stateInfo.IsTag("idle_3") || stateInfo.IsTag("idle_4"))
        {
            idleAnimt += Time.deltaTime;
            animator.SetFloat("animEnd", idleAnimt);
        }
    }
}
