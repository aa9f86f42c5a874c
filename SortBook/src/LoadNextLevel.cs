/*
 * Game state that loads the next level's data, refreshes the level info UI, and then immediately
 * switches the main loop to the LoadingBook state.
 */
using SortBook;
using UnityEngine;


public class LoadNextLevel : IState
{
    public void Enter()
    {
       change2NextLevelData();
        // Changing state inside Enter means the machine runs Exit on this state and then enters
        // LoadingBook before this call returns.
        GameMainLoop.Instance.ChangeToState(new LoadingBook());

    }

    void change2NextLevelData()
    {
        Context.LoadLevelData();
        GameUI.Instance.RefreshLevelInfo();
    }

    void clearBooks()
    {
        BookCaseManager.Instance.ClearBooks();
    }
    public void Exit()
    {
    }

    public void Update()
    {
    }
}
