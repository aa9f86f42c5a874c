// Stand-in for the phone's screen and finger on Unity UI: `click` presses a button by its object's name, and `look`
// lists what the renderer would show (texts, sprites and UI images, upside down when turned, buttons, collider centres
// in screen pixels) instead of drawing it.
using System;
using System.Linq;
using System.Text;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Player
    {
        // Presses the active button whose object is named so: a Unity UI Button's onClick or a Doozy UIButton's callbacks.
        // Where popups hold buttons of that name, the finger meets the one drawn on top: the popup shown last.
        public static string Click(string name)
        {
            var named = Engine.Roots().SelectMany(r => r.Walk(false)).Where(g => g.name == name).ToList();
            foreach (GameObject go in named.Where(InPopup).Reverse().Concat(named.Where(g => !InPopup(g))).ToList())
            {
                UIButton doozy = go.GetComponent<UIButton>();
                UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
                if (doozy == null && button == null) continue;
                if (!Pressable(doozy, button)) return $"refused: button {name} is disabled";
                try
                {
                    button?.onClick.Invoke();
                    doozy?.Click();
                }
                catch (Exception e)
                {
                    Debug.LogException(e); // as Unity's event system does, the exception is logged and the app goes on
                }
                Frame();
                return $"clicked {name}";
            }
            return $"refused: no active button {name}";
        }

        public static string Look()
        {
            Camera cam = Camera.main;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("scene " + SceneManager.GetActiveScene().name);
            foreach (GameObject go in Engine.Roots().SelectMany(r => r.Walk(false)))
            {
                var parts = new System.Collections.Generic.List<string>();
                foreach (Component c in go.components)
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    switch (c)
                    {
                        case UnityEngine.UI.Text t when t.text != "": parts.Add("text \"" + Flat(t.text) + "\""); break;
                        case TMPro.TextMeshPro tm when tm.text != "": parts.Add("text \"" + Flat(tm.text) + "\""); break;
                        case SpriteRenderer sr when sr.sprite != null: parts.Add("sprite " + sr.sprite.name + Turned(go)); break;
                        case UnityEngine.UI.Image image when image.sprite != null: parts.Add("sprite " + image.sprite.name + Turned(go)); break;
                        case BoxCollider box when cam != null:
                            Vector3 p = cam.WorldToScreenPoint(box.transform.TransformPoint(box.center));
                            parts.Add($"at {p.x:F0} {p.y:F0}");
                            break;
                    }
                }
                UIButton doozy = go.GetComponent<UIButton>();
                UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
                if (doozy != null || button != null) parts.Insert(0, Pressable(doozy, button) ? "button" : "button (disabled)");
                if (parts.Count > 0) sb.AppendLine("  " + PathOf(go) + ": " + string.Join(", ", parts));
            }
            return sb.ToString();
        }

        static bool InPopup(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<UIPopup>() != null) return true;
            return false;
        }

        static bool Pressable(UIButton doozy, UnityEngine.UI.Button button)
            => (doozy == null || doozy.enabled && doozy.OnClick.Enabled) && (button == null || button.enabled && button.interactable);

        // A sprite whose object is turned by 180 degrees is drawn upside down.
        static string Turned(GameObject go) => (go.transform.rotation * Vector3.up).y < -0.9f ? " upside down" : "";

        static string Flat(string text) => text.Replace("\r", "").Replace("\n", "\\n");
    }
}
