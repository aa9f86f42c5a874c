/*
 * Minimal state machine: a state gets Enter when it becomes current, Update each tick and Exit
 * when it is replaced.
 */
using UnityEngine;

public interface IState
{
    void Enter();
    void Update();
    void Exit();
}

public class StateMachine
{
    private IState currentState;

    public void ChangeToState(IState newState)
    {
        // On the first change there is no previous state, so no Exit is called.
        if (currentState != null)
        {
            currentState.Exit();
        }

        currentState = newState;
        currentState.Enter();
    }

    public void Update()
    {
        if (currentState != null)
        {
            currentState.Update();
        }
    }
}
