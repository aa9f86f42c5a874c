/*
 * Game state that plays the scene transition, loads GameScene while the screen is black, and
 * starts the paper box game when the transition finishes.
 */
using SortBook;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Trans2GameState : IState
{
    public void Enter()
    {
        // loadScene is passed as the fully black action and loadingBook as the finished action.
        SceneTransition.Instance.PlayTransition(loadScene, loadingBook);
    }

    void loadScene()
    {
        SceneManager.LoadScene("GameScene");

    }

    void loadingBook()
    {
        PaperBox.Instance.StartGame();
    }

    public void Exit()
    {
    }

    public void Update()
    {
    }
}
