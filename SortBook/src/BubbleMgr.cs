/*
 * Keeps a queue of pending bubble factories and the bubble now on screen: Dequeue hides the
 * current bubble and shows the next queued one, if any. GetBubblePos turns a point beside the desk
 * character into local coordinates of a given RectTransform.
 */
using System.Collections;
using System.Collections.Generic;
using Doozy.Engine.UI;
using UnityEngine;


public class BubbleMgr : Singleton<BubbleMgr>
{
     private UIPopup curBubble;
    private bool ExsitBubble()
    {
        return getCurBubble() != null;
    }
    private UIPopup getCurBubble()
    {
        return curBubble;
    }

    private void setCurBubble(UIPopup _pop)
    {
        curBubble = _pop;
    }

    private Queue<PopBubble> showBubbles;
    public void EnQueue(PopBubble showBubble)
    {
        if(showBubbles == null)
        {
            showBubbles = new Queue<PopBubble>();
        }
        showBubbles.Enqueue(showBubble);
    }


    public void Dequeue()
    {
        if(ExsitBubble())
        {
            getCurBubble().Hide(false);
        }
        // EnQueue must have run at least once, since it creates the queue; with an empty queue,
        // the hidden bubble stays recorded as current.
        if(showBubbles.Count > 0)
        {
            var target = showBubbles.Dequeue();
            var bubblePop = target.Invoke();
            setCurBubble(bubblePop);
        }
    }

    public static Vector3 GetBubblePos(RectTransform p, int dir)
    {
        Vector2 nearPos = Vector2.zero;
        var manObj = GameObject.FindObjectOfType<DeskRole>();
        var sceneCamera = SortBook.UIRoot.Instance.UICam;

        if(manObj && sceneCamera)
        {
            Vector2 targetObjScreenPos = Vector2.zero;
            // A dir of 1 uses the right-hand point and any other value uses the left; if the
            // character or the UI camera is missing, the result is the zero vector.
            if(dir == 1)
            {
                targetObjScreenPos = manObj.ScreenPosRight();

            }
            else
            {
                targetObjScreenPos = manObj.ScreenPosLeft();

            }
            RectTransformUtility.ScreenPointToLocalPointInRectangle(p,targetObjScreenPos,sceneCamera,out nearPos);
        }

        return new Vector3(nearPos.x, nearPos.y, 0);
    }
}
