// Stand-in for the Unity player's outside world: the command loop that plays the person holding the phone (touches,
// buttons, keys, focus, native messages) and the `look` command that stands in for the renderer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Player
    {
        // Runs the command loop from the given scene: one command a line, each answered on the output.
        public static void Run(TextReader input, TextWriter output, string firstScene)
        {
            SceneManager.LoadScene(firstScene);
            Frame();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                if (Command(line, output, true)) return;
            }
            Command("quit", output, true);
        }

        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // Carries out one command; true when it was quit. `paced` runs waits in real time at the target frame rate.
        public static bool Command(string line, TextWriter output, bool paced = false)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w[0])
                {
                    case "wait":
                        float seconds = Num(w[1]);
                        Wait(seconds, paced);
                        output.WriteLine($"waited {seconds.ToString(CultureInfo.InvariantCulture)} s");
                        return false;
                    case "tap":
                        Tap(Num(w[1]), Num(w[2]));
                        output.WriteLine($"tapped {w[1]} {w[2]}");
                        return false;
                    case "drag":
                        Drag(Num(w[1]), Num(w[2]), Num(w[3]), Num(w[4]));
                        output.WriteLine($"dragged {w[1]} {w[2]} to {w[3]} {w[4]}");
                        return false;
                    case "click":
                        output.WriteLine(Click(string.Join(" ", w.Skip(1))));
                        return false;
                    case "key":
                        if (!Enum.TryParse(w[1], true, out KeyCode key)) { output.WriteLine($"refused: no key {w[1]}"); return false; }
                        Key(key);
                        output.WriteLine($"pressed key {key}");
                        return false;
                    case "focus":
                        Focus(w[1] == "on");
                        output.WriteLine($"focus {w[1]}");
                        return false;
                    case "pause":
                        Pause(w[1] == "on");
                        output.WriteLine($"pause {w[1]}");
                        return false;
                    case "look":
                        output.Write(Look());
                        return false;
                    case "send":
                        output.WriteLine(Send(w[1], w[2], string.Join(" ", w.Skip(3))));
                        return false;
                    case "quit":
                        Quit();
                        output.WriteLine("quit");
                        return true;
                    default:
                        output.WriteLine($"refused: unknown command {w[0]}");
                        return false;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                output.WriteLine($"refused: {line} ({e.Message})");
                return false;
            }
        }

        // Runs the frames of the given time; in real time, paced at the target frame rate, when asked.
        public static void Wait(float seconds, bool realTime)
        {
            if (!realTime)
            {
                Wait(seconds);
                return;
            }
            // A targetFrameRate of 0 or below counts as 1 in this stub, so each paced frame then
            // lasts a second, unlike Unity, which treats its default of -1 as the platform's own
            // frame rate.
            float frame = 1f / Math.Max(1, Application.targetFrameRate);
            Stopwatch clock = Stopwatch.StartNew();
            for (float t = 0; t < seconds - 1e-4f; t += frame)
            {
                Frame(frame);
                int ahead = (int)((t + frame) * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
        }

        static void SetTouch(TouchPhase phase, Vector2 position, Vector2 delta)
        {
            Input.touches.Clear();
            Input.touches.Add(new Touch { phase = phase, position = position, deltaPosition = delta });
            Input.mousePosition = position;
        }

        static void Release()
        {
            Input.touches.Clear();
            Input.mouseDown = false;
        }

        public static void Tap(float x, float y)
        {
            SetTouch(TouchPhase.Began, new Vector2(x, y), Vector2.zero);
            Input.mouseDown = true;
            Frame();
            Input.mouseDown = false;
            SetTouch(TouchPhase.Ended, new Vector2(x, y), Vector2.zero);
            Frame();
            Release();
        }

        public static void Drag(float x1, float y1, float x2, float y2, int steps = 12)
        {
            Vector2 from = new Vector2(x1, y1), step = (new Vector2(x2, y2) - from) / steps;
            SetTouch(TouchPhase.Began, from, Vector2.zero);
            Input.mouseDown = true;
            Frame();
            Input.mouseDown = false;
            for (int i = 1; i <= steps; i++)
            {
                SetTouch(TouchPhase.Moved, from + step * i, step);
                Frame();
            }
            SetTouch(TouchPhase.Ended, new Vector2(x2, y2), Vector2.zero);
            Frame();
            Release();
        }

        public static void Key(KeyCode key)
        {
            Input.keysDown.Add(key);
            Frame();
            Input.keysDown.Clear();
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Engine.ActiveBehaviours()) Messages.Send(mb, message, args);
        }

        public static void Focus(bool on) { Broadcast("OnApplicationFocus", on); Frame(); }
        // A phone writes PlayerPrefs out when the app goes to the background, as Unity does there.
        public static void Pause(bool on)
        {
            Broadcast("OnApplicationPause", on);
            if (on) PlayerPrefs.Save();
            Frame();
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // What Unity's UnitySendMessage does for a native plug-in: the named method of the object's scripts gets the text
        // (a method without a parameter ignores it, as SendMessage allows).
        public static string Send(string objectName, string method, string text)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) return $"refused: no active object {objectName}";
            int called = 0;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (Messages.Has(mb, method, 1)) { Messages.Send(mb, method, text); called++; }
                else if (Messages.Has(mb, method, 0)) { Messages.Send(mb, method); called++; }
            if (called == 0) return $"refused: {objectName} has no method {method}";
            Frame();
            return $"sent {method}({text}) to {objectName}";
        }

        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            return path;
        }
    }
}
