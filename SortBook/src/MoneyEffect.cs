/*
 * Displays a money string as world-space text at a given position and plays its "idle" animation
 * state.
 */
using TMPro;
using UnityEngine;

public class MoneyEffect : MonoBehaviour
{
    [SerializeField] TextMeshPro _v;
    [SerializeField] Animator _animator;
    public void SetMoney(string v, Vector3 pos)
    {
        _v.text = v;
        transform.position = pos;
        _animator.Play("idle", 0);
    }
}
