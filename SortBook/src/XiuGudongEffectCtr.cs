/*
 * Plays one-shot Spine effects at a given position on track 0.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UIElements;

public class XiuGudongEffectCtr : MonoBehaviour
{
    [SerializeField]
    private SkeletonAnimation skeleton;

    public void PlayXiu(Vector3 pos)
    {
        // Setting the None animation, moving the object and then setting xiu replaces whatever was
        // playing, so each call restarts the effect at the new position.
        skeleton.AnimationState.SetAnimation(0, "None", false);
        transform.position = pos;
        skeleton.AnimationState.SetAnimation(0, "xiu", false);
    }
    public void PlayGudong(Vector3 pos)
    {
        // Same reset-then-play order as PlayXiu, here with the gudong animation.
        skeleton.AnimationState.SetAnimation(0, "None", false);
        transform.position = pos;
        skeleton.AnimationState.SetAnimation(0, "gudong", false);
    }
}
