using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SortBook.Tests
{
    /// <summary>A test that runs the game from its start: the scenes and prefabs the start registers, driven frame by frame.</summary>
    public abstract class Game : World
    {
        protected Game()
        {
            SortBook.Start.Program.Register();
        }

        protected string Log => File.Exists(Path.Combine(DataFolder, "Player.log")) ? File.ReadAllText(Path.Combine(DataFolder, "Player.log")) : "";

        protected string Prefs => File.ReadAllText(Path.Combine(DataFolder, "playerprefs.json"));

        /// <summary>Writes a save as a earlier run would have left it, before the game starts (closed minutesAway ago).</summary>
        protected void SavedGame(int day, int money, bool tutorialDone = true, int level = 1, double minutesAway = 0)
        {
            string data = "{\"CurDay\":" + day + ",\"CurDayLevel\":" + level + ",\"Money\":" + money + ",\"FinishTut\":" + Json(tutorialDone)
                          + ",\"FinishUpgradeTut\":" + Json(tutorialDone) + ",\"RwdDecorationIDs\":[]}";
            File.WriteAllText(Path.Combine(DataFolder, "playerprefs.json"), System.Text.Json.JsonSerializer.Serialize(new System.Collections.Generic.Dictionary<string, object>
            {
                ["PLAYER_DATA"] = data,
                ["offLine_Time_Stamp"] = System.DateTime.Now.AddMinutes(-minutesAway).ToString(System.Globalization.CultureInfo.InvariantCulture),
                ["TimeChecker::LoginTime"] = System.DateTime.Now.DayOfYear,
            }));
            Host.Player.Reset();
            SortBook.Start.Program.Register();
        }

        static string Json(bool b) => b ? "true" : "false";

        /// <summary>Starts from the Loading scene and runs until MainScene is up and the fade has ended.</summary>
        protected void Boot(bool realTime = false)
        {
            SceneManager.LoadScene("Loading");
            for (int i = 0; i < 600 && !(SceneManager.GetActiveScene().name == "MainScene" && SceneTransition.Instance.FadeOutEnd()); i++)
                Host.Player.Wait(Host.Player.FrameTime, realTime);
        }

        protected static string Screen => Host.Player.Look();

        protected static string TextOf(string objectName)
            => GameObject.Find(objectName)?.GetComponent<UnityEngine.UI.Text>()?.text ?? GameObject.Find(objectName)?.GetComponent<TMPro.TextMeshPro>()?.text;
    }
}
