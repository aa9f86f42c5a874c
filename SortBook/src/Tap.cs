/*
 * Plays the tape's Spine animations and Animator triggers. Finishing the swap-in animation arms
 * taping through PaperBox.TapeIdle, and finishing the swap animation ends packing through PackEnd
 * and then fires finish.
 */
using UnityEngine;

public class Tap : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation spineAnim;
    private readonly string swapInAnim = "animation1";
    private readonly string swapAnim = "animation3";

    private Animator m_animator;

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    internal void OnEnterState(int trackIndex, string anim, bool loop)
    {
         // Only animation1 and animation3 get completion handlers; any other clip just plays.
         if(anim == swapInAnim)
        {
            spineAnim.AnimationState.SetAnimation(trackIndex, anim, loop).Complete += swapInEnd;
        }
        else if(anim == swapAnim)
        {
            spineAnim.AnimationState.SetAnimation(trackIndex, anim, loop).Complete += swapEnd;
        }
        else
        {
            spineAnim.AnimationState.SetAnimation(trackIndex, anim, loop);
        }
    }

    private void swapEnd(Spine.TrackEntry trackEntry)
    {
        // PackEnd runs before the finish trigger, so the game has already switched to accounting
        // when the tape's Animator is told to finish.
        PaperBox.Instance.PackEnd();
        sealFinish();
    }

    private void swapInEnd(Spine.TrackEntry trackEntry)
    {
        PaperBox.Instance.TapeIdle();
    }

    internal void PlayIn()
    {
        m_animator.SetTrigger("swapIn");
    }

    public void PlayIdle()
    {
        m_animator.SetTrigger("swapInAnimEnd");
    }

    public void PlayMoving()
    {
        m_animator.SetTrigger("swap");
    }

    private void sealFinish()
    {
        m_animator.SetTrigger("finish");
    }
}
