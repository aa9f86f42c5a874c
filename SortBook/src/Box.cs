/*
 * Drives the box's Spine animation and its Animator triggers; when the close animation finishes,
 * it tells PaperBox to move on to the tape step.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation spineAnim;
    private Animator m_animator;
    private readonly string close = "animation2";

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    internal void OnEnterState(int trackIndex, string anim, bool loop)
    {
        // Only the close animation listens for completion, and that completion is what advances
        // packing.
        if(anim == close)
        {
            spineAnim.AnimationState.SetAnimation(trackIndex, anim, loop).Complete += boxCloseAnimEnd;
        }
        else
        {
            spineAnim.AnimationState.SetAnimation(trackIndex, anim, loop);
        }
    }

    internal void SetLayer(int sortingOrder)
    {
        // The renderer's sorting order decides whether the box draws over other sprites; PaperBox
        // sets 10 while packing and 0 when it resets.
        spineAnim.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }

    private void boxCloseAnimEnd(Spine.TrackEntry trackEntry)
    {
        Debug.Log("<color=red>======boxClosedEnd==========</color>");
        PaperBox.Instance.TapeIn();
    }

    internal void PlayClose()
    {
        m_animator.SetTrigger("close");
    }

    internal void PlayOpen()
    {
        m_animator.SetTrigger("open");
    }

    internal void SetAsOpen()
    {
        m_animator.SetTrigger("open");
    }
}
