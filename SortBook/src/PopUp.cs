/*
 * Static helpers for Doozy popups. Show fetches a popup by the enum name and either shows it at
 * once or queues it, depending on its AddToPopupQueue setting. Normal bubbles are kept one at a
 * time through curBubble, and the rolling-money popup is remembered so it can be hidden later. The
 * extension method finds a UI controller component anywhere under a popup.
 */
using Doozy.Engine;
using Doozy.Engine.UI;
using System;
using UnityEngine;
public class PopUp : MonoBehaviour
{
    static UIPopup curBubble;
    static UIPopup rollingMoney;
    public static UIPopup Show(PopUpType _type)
    {
        var _p = UIPopup.GetPopup(_type.ToString());
        // Popups that are not set to queue are shown directly; the others go through the manager's
        // queue.
        if (!_p.AddToPopupQueue){
            _p.Show(false);
        }
        else
        {
            UIPopupManager.ShowPopup(_p, _p.AddToPopupQueue, false);
        }
        return _p;

    }

    internal static void ShowTips(string message)
    {
        // The tip prefab is loaded from Resources and needs a PopUpTipsUI component.
        var go = UnityEngine.Object.Instantiate(Resources.Load("GameTips/Tip")) as GameObject;
        go.GetComponent<PopUpTipsUI>().setMessage( message);

    }

    static void setCurBubble(UIPopup _p)
    {
        curBubble = _p;
    }

    static UIPopup getBubblePop()
    {
        return curBubble;
    }

    static bool existBubble()
    {
        return curBubble != null;
    }
    internal static UIPopup ShowNormalBubble(DialogType type, float close, int dir)
    {
        // Hiding the previous bubble first keeps at most one normal bubble open.
        if(existBubble()) getBubblePop().Hide(false);
        var p = Show(PopUpType.Bubble);
        setCurBubble(p);

     string content = DialogContentSet.Instance.GetContent(type);
        PopUIBubble ui = p.GetUIController<PopUIBubble>();
        Vector3 pos = BubbleMgr.GetBubblePos(ui.GetContentParent(), dir);
        // The bubble hides itself close seconds after it is shown.
        p.AutoHideAfterShow = true;
        p.AutoHideAfterShowDelay = close;
        // A dir of -1 mirrors the bubble; the position comes from BubbleMgr for that direction.
        ui.Init(content, p, pos, dir == -1);
        return p;
    }

    internal static UIPopup ShowRollingMoney(int added, bool close = false)
    {
        UIPopup _pop = UIPopup.GetPopup(PopUpType.RollingMoney.ToString());
        // The popup is stored so HideRollingMoney can close it later.
        rollingMoney = _pop;
        _pop.Show(false);
        _pop.GetUIController<PlayerAsset>().RollingMoney(added, close);
        return _pop;
    }

    public static void HideRollingMoney()
    {
       // Does nothing if the rolling-money popup has never been shown.
       rollingMoney?.Hide(false);
    }
}


public static class UIPopExtension
{
    public static T GetUIController<T>(this UIPopup pop)
    {
        // 获取组件
        return pop.GetComponentInChildren<T>(true);
    }
}
