// Stand-in for Doozy UI Manager's UI components (Doozy.Engine.UI), written from the game's calls: popups made from the
// prefabs registered under "Popups/<name>" (shown, hidden = destroyed, auto-hidden, queued one at a time), views that
// show and hide (raising their show behaviour's OnFinished a moment after showing), and buttons whose click actions
// run only while OnClick.Enabled is true. Nothing is animated or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Doozy.Engine;
using UnityEngine;
using UnityEngine.Events;

namespace Doozy.Engine.UI
{
    // An animator reached by a UI action; when TriggerName is set, the action sets that trigger.
    [Serializable]
    public class AnimatorEvent
    {
        public Animator Animator;
        public string TriggerName;
    }

    // A method called by name on an object when the action runs. Unlike a listener added to Event, it survives
    // Instantiate: a target inside a cloned prefab points at the clone.
    [Serializable]
    public class UIActionCall
    {
        public UnityEngine.Object Target;
        public string MethodName;
    }

    // What a button click or a view's show start/finish does: the Event's listeners, the named calls, the animator events.
    [Serializable]
    public class UIAction
    {
        [NonSerialized] public UnityEvent Event = new UnityEvent();
        public List<AnimatorEvent> AnimatorEvents = new List<AnimatorEvent>();
        public List<UIActionCall> Calls = new List<UIActionCall>();

        public void AddCall(UnityEngine.Object target, string methodName)
            => Calls.Add(new UIActionCall { Target = target, MethodName = methodName });

        public void Invoke()
        {
            foreach (AnimatorEvent a in AnimatorEvents.ToList())
                if (a != null && a.Animator != null && !string.IsNullOrEmpty(a.TriggerName)) a.Animator.SetTrigger(a.TriggerName);
            foreach (UIActionCall call in Calls.ToList())
            {
                if (call == null || call.Target == null || string.IsNullOrEmpty(call.MethodName)) continue;
                if (call.Target is GameObject go)
                    foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Messages.Send(mb, call.MethodName);
                else Messages.Send(call.Target, call.MethodName);
            }
            Event?.Invoke();
        }
    }

    [Serializable]
    public class UIButtonBehavior
    {
        public bool Enabled = true;
        public UIAction OnTrigger = new UIAction();
    }

    public class UIButton : MonoBehaviour
    {
        public UIButtonBehavior OnClick = new UIButtonBehavior();

        // Presses the button: runs its click actions, unless OnClick.Enabled is false or the button is gone or disabled.
        public bool Click()
        {
            if (this == null || !enabled || OnClick == null || !OnClick.Enabled) return false;
            OnClick.OnTrigger.Invoke();
            return true;
        }
    }

    [Serializable]
    public class UIViewBehavior
    {
        // Seconds from Show to OnFinished (the show animation's length).
        public float Duration = 0.5f;
        public UIAction OnStart = new UIAction();
        public UIAction OnFinished = new UIAction();
    }

    public class UIView : MonoBehaviour
    {
        public UIViewBehavior ShowBehavior = new UIViewBehavior();
        // Hidden views are deactivated, so their texts and buttons are off the screen.
        public bool DisableGameObjectWhenHidden = true;

        [NonSerialized] bool hidden, shown;
        [NonSerialized] DoozyClock.Handle finishing;

        public bool IsVisible => this != null && !hidden && gameObject.activeInHierarchy;
        public bool IsShowing => finishing != null && !finishing.cancelled && IsVisible;

        public void Show(bool instantAction = false)
        {
            if (this == null) return;
            if (shown && !hidden && gameObject.activeSelf) return;
            hidden = false;
            shown = true;
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            finishing?.Cancel();
            ShowBehavior.OnStart.Invoke();
            DoozyClock.Handle handle = null;
            handle = finishing = DoozyClock.Schedule(this, instantAction ? 0f : ShowBehavior.Duration, () =>
            {
                if (finishing == handle) finishing = null;
                ShowBehavior.OnFinished.Invoke();
            });
        }

        public void Hide(bool instantAction = false)
        {
            if (this == null || hidden) return;
            hidden = true;
            shown = false;
            finishing?.Cancel();
            finishing = null;
            if (DisableGameObjectWhenHidden) gameObject.SetActive(false);
        }
    }

    // The popup's content: its label objects (each with a Text or TextMeshPro) and its buttons, in order.
    [Serializable]
    public class UIPopupContentReferences
    {
        public List<GameObject> Labels = new List<GameObject>();
        public List<UIButton> Buttons = new List<UIButton>();

        public void SetLabelsTexts(params string[] labels)
        {
            if (labels == null) return;
            for (int i = 0; i < labels.Length && i < Labels.Count; i++)
            {
                GameObject label = Labels[i];
                if (label == null) continue;
                UnityEngine.UI.Text text = label.GetComponent<UnityEngine.UI.Text>();
                if (text != null)
                {
                    text.text = labels[i];
                    continue;
                }
                TMPro.TextMeshPro tmp = label.GetComponent<TMPro.TextMeshPro>();
                if (tmp != null) tmp.text = labels[i];
            }
        }

        public void SetButtonsCallbacks(params UnityAction[] callbacks)
        {
            if (callbacks == null) return;
            for (int i = 0; i < callbacks.Length && i < Buttons.Count; i++)
            {
                UIButton button = Buttons[i];
                if (button == null) continue;
                UnityEvent e = button.OnClick.OnTrigger.Event ?? (button.OnClick.OnTrigger.Event = new UnityEvent());
                e.RemoveAllListeners();
                if (callbacks[i] != null) e.AddListener(callbacks[i]);
            }
        }
    }

    public class UIPopup : MonoBehaviour
    {
        public string PopupName;
        public bool AddToPopupQueue;
        public bool AutoHideAfterShow;
        public float AutoHideAfterShowDelay = 3f;
        // Seconds from Show to the end of the show animation; the auto-hide delay counts from there.
        public float ShowDuration = 0.5f;
        // Optional: the popup's visible content, kept inactive until the popup is shown (e.g. while it waits in the queue).
        public GameObject Container;
        public UIPopupContentReferences Data = new UIPopupContentReferences();

        [NonSerialized] bool visible, hidden;
        [NonSerialized] DoozyClock.Handle timer;

        public bool IsVisible => this != null && visible;

        // A new popup from the prefab registered as "Popups/<popupName>", under the PopupCanvas object if there is one;
        // not shown yet.
        public static UIPopup GetPopup(string popupName)
        {
            GameObject prefab = Resources.Load<GameObject>("Popups/" + popupName);
            if (prefab == null)
            {
                Debug.LogWarning("UIPopup: no popup prefab named " + popupName);
                return null;
            }
            GameObject canvas = GameObject.Find("PopupCanvas");
            GameObject clone = canvas != null ? UnityEngine.Object.Instantiate(prefab, canvas.transform) : UnityEngine.Object.Instantiate(prefab);
            UIPopup popup = clone.GetComponent<UIPopup>() ?? clone.GetComponentInChildren<UIPopup>(true);
            if (popup == null)
            {
                Debug.LogWarning("UIPopup: prefab " + popupName + " has no UIPopup");
                UnityEngine.Object.Destroy(clone);
                return null;
            }
            popup.PopupName = popupName;
            if (popup.Container != null) popup.Container.SetActive(false);
            return popup;
        }

        public void Show(bool instantAction = false)
        {
            if (this == null || visible || hidden) return;
            visible = true;
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            if (Container != null) Container.SetActive(true);
            timer?.Cancel();
            timer = DoozyClock.Schedule(this, instantAction ? 0f : ShowDuration, () =>
            {
                if (AutoHideAfterShow && !hidden) timer = DoozyClock.Schedule(this, AutoHideAfterShowDelay, () => Hide());
            });
        }

        // What a close button inside the popup calls by name (a call by name passes no argument).
        public void Hide() => Hide(false);

        // Hides the popup, which destroys it; the popup queue moves on to the next one.
        public void Hide(bool instantAction = false)
        {
            if (this == null || hidden) return;
            hidden = true;
            visible = false;
            timer?.Cancel();
            Destroy(gameObject);
            UIPopupManager.Forget(this);
        }

        void OnDestroy() => UIPopupManager.Forget(this);
    }

    public static class UIPopupManager
    {
        static readonly List<(UIPopup popup, bool instant)> queue = new List<(UIPopup, bool)>();
        static UIPopup current;

        // Shows the popup now, or, when it goes through the queue, once every popup queued before it has hidden.
        public static void ShowPopup(UIPopup popup, bool addToPopupQueue, bool instantAction)
        {
            if (popup == null) return;
            if (!addToPopupQueue)
            {
                popup.Show(instantAction);
                return;
            }
            queue.Add((popup, instantAction));
            if (current == null) ShowNext();
        }

        public static int QueueCount => queue.Count(q => q.popup != null);
        public static UIPopup CurrentQueuedPopup => current;

        static void ShowNext()
        {
            current = null;
            while (queue.Count > 0)
            {
                var (popup, instant) = queue[0];
                queue.RemoveAt(0);
                if (popup == null) continue;
                current = popup;
                popup.Show(instant);
                return;
            }
        }

        internal static void Forget(UIPopup popup)
        {
            queue.RemoveAll(q => ReferenceEquals(q.popup, popup));
            if (ReferenceEquals(current, popup)) ShowNext();
        }

        // Forgets the queue (for a fresh start of the host).
        internal static void Clear()
        {
            queue.Clear();
            current = null;
        }
    }
}

namespace Doozy.Engine.Nody
{
    using Doozy.Engine.UI;

    // A graph node: its name and the views shown while it is the current node.
    [Serializable]
    public class GraphNodeViews
    {
        public string NodeName;
        public List<UIView> Views = new List<UIView>();
    }

    // Doozy's graph controller reduced to its nodes' views: going to a node shows its views and hides every other view
    // the nodes list.
    public class GraphController : MonoBehaviour
    {
        public List<GraphNodeViews> Nodes = new List<GraphNodeViews>();
        // Entered at Start when no node has been entered yet (optional).
        public string StartNodeName;

        [NonSerialized] string currentNode;
        public string CurrentNodeName => currentNode;

        public GraphController AddNode(string nodeName, params UIView[] views)
        {
            GraphNodeViews node = Nodes.FirstOrDefault(n => n.NodeName == nodeName);
            if (node == null) Nodes.Add(node = new GraphNodeViews { NodeName = nodeName });
            node.Views.AddRange(views.Where(v => v != null));
            return this;
        }

        public void GoToNodeByName(string nodeName)
        {
            GraphNodeViews node = Nodes.FirstOrDefault(n => n.NodeName == nodeName);
            if (node == null)
            {
                Debug.LogWarning("GraphController: no node named " + nodeName);
                return;
            }
            currentNode = nodeName;
            foreach (UIView view in Nodes.SelectMany(n => n.Views).Distinct().ToList())
                if (view != null && !node.Views.Contains(view)) view.Hide();
            foreach (UIView view in node.Views.ToList())
                if (view != null) view.Show();
        }

        void Start()
        {
            if (currentNode == null && !string.IsNullOrEmpty(StartNodeName)) GoToNodeByName(StartNodeName);
        }
    }
}
