/*
 * Game state that plays the scene transition, loads MainScene while the screen is black, and
 * switches the main loop to MainSceneState once the transition ends.
 */
using SortBook;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Trans2MainState : IState
{
    public void Enter()
    {
        // The state change waits for the finished callback, so MainSceneState starts after the new
        // scene is loaded.
        SceneTransition.Instance.PlayTransition(loadScene, setMainSceneState);
    }

    void loadScene()
    {
        SceneManager.LoadScene("MainScene");
    }

    void setMainSceneState()
    {
        SortBook.GameMainLoop.Instance.ChangeToState(new MainSceneState());
    }
    public void Exit()
    {
    }

    public void Update()
    {
    }
}
