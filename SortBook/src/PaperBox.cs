/*
 * Coordinates packing through its Animator. Public methods set triggers, PaperBoxBehaviour calls
 * the OnEnter methods as named states are entered, and Spine completion callbacks from Box and Tap
 * call TapeIn, TapeIdle and PackEnd. Taping is armed only from TapeIdle until PackEnd, while the
 * gesture detector is active. PackEnd switches the game to accounting, and MoveOut either runs the
 * caller's callback or resets the box and brings it back in.
 */
using SortBook;
using UnityEngine;

public class PaperBox : MonoBehaviour
{
    private Animator m_animator;
    public Box box;
    public Tap tap;

    /// <summary>
    /// Set in Awake, so Box and Tap call whichever PaperBox woke most recently.
    /// </summary>
    public static PaperBox Instance;
    private bool tapeReadyMoving;
    [SerializeField]
    private GameObject gestureDetector;
    private System.Action moveOutCallBack;

    private void Awake() {
        Instance = this;    
        m_animator = GetComponent<Animator>();
    }

    public void StartPack()
    {
        m_animator.SetTrigger("Pack");

        box.SetLayer(10);        
    }

    internal void OnEnterOpen()
    {
        GameMainLoop.Instance.ChangeToState(new LoadNextLevel());
    }

    public void TapeIn()
    {
        m_animator.SetTrigger("closeAnimEnd");
    }

    public void TapeIdle()
    {
        m_animator.SetTrigger("tapeInEnd");
        tap.PlayIdle();
        tapeReadyMoving = true;
        gestureDetector.SetActive(true);
    }

    internal void StartGame()
    {
        m_animator.SetTrigger("startGame");
    }



    public void TapeMoving()
    {
        AudioPlayer.instance.PlayTap();
        Debug.Log("<color=red>====TapeMoving====</color>");
        // The tape sound plays on every gesture, but the animation advances only after TapeIdle
        // has armed it.
        if(tapeReadyMoving)
        {
            m_animator.SetTrigger("tapeMoving");
        }
    }

    public void PackEnd()
    {
        m_animator.SetTrigger("PackEnd");
        gestureDetector.SetActive(false);
        tapeReadyMoving = false;
        GameMainLoop.Instance.ChangeToState(new AccountingState());
        
    }

    public void MoveOut(System.Action moveOutEndCallBack = null)
    {
        // Always overwritten, so MoveOut() with no argument clears an earlier callback, and the
        // out-of-view state then takes the reset path.
        moveOutCallBack = moveOutEndCallBack;
        m_animator.SetTrigger("moveOut");
    }

    public void MoveIn()
    {
        
        m_animator.SetTrigger("newGame");
    }

    internal void OnEnterCloseBox()
    {
        box.PlayClose();
    }

    public void OnEnterTapIn()
    {
        BookCaseManager.Instance.ClearBooks();
        tap.PlayIn();
    }

    public void OnEnterTapMove()
    {
        tap.PlayMoving();
    }

    public void OnEnterOutView()
    {
        if(moveOutCallBack != null)
        {
            moveOutCallBack();
        }
        else
        {
            box.SetLayer(0);
            box.SetAsOpen();
            MoveIn();
        }
        
        
    }

    internal void HideBox()
    {
        gameObject.SetActive(false);    
    }
}
