/*
 * State whose entry only asks BookCaseManager to generate the books.
 */
using UnityEngine;
using SortBook;

public class LoadingBook : IState
{
    public void Enter()
    {
        BookCaseManager.Instance.GenBooks();
    }

    public void Exit()
    {
     
    }

    public void Update()
    {
     
    }
}
