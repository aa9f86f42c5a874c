/*
 * Flies a reward coin in two legs: a tweened jump to a point 3.4 units out at a random angle, a
 * pause of about 0.3 seconds, then a move onto the target. At the end HasMovedTarget turns true so
 * callers can poll for arrival.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinRwd : MonoBehaviour
{
    public int Type;
    public bool HasMovedTarget{ get; set;}
    public void StartMove(int type, Transform target)
    {
        Type = type;
        var dir = Helper.DirFromAngle(Helper.RandomRange(0, 360)) * 3.4f;
        var jumpPoint = transform.position + (Vector3)dir;
        
        DOTween.Sequence()
            .Append(transform.DOJump(jumpPoint, 1, 1, Helper.RandomRange(0.5f, 0.9f)))
            .SetEase(DG.Tweening.Ease.OutSine)
            .AppendInterval(Helper.RandomRange(0.3f, 0.32f))
            .AppendCallback(()=>{
                move2Target(type, target);
            });
    }

    /// <summary>
    /// The target's position is read when this leg starts, so the coin does not follow a target
    /// that moves during the tween.
    /// </summary>
    private void move2Target(int type, Transform target)
    {
        transform.DOMove(target.position, Helper.RandomRange(0.2f, 0.8f)).SetEase(DG.Tweening.Ease.OutSine).OnComplete(()=>{
            HasMovedTarget = true;
        });
    }
}
