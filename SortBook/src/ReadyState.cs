/*
 * State whose entry starts the ready sequence, which switches straight to GamingState.
 */
using UnityEngine;

public class ReadyState : IState
{
    public void Enter()
    {
        ComboEffectCtr.Instance.PlayReady();
    }

    public void Exit()
    {
       
    }

    public void Update()
    {

    }
}
