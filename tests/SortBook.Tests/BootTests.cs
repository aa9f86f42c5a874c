/*
 * These tests boot from the Loading scene through Game.Boot, usually after SavedGame has written a
 * save, and then check the active scene, the player data, the on-screen texts, Player.log and the
 * saved prefs file. Some tests change process-wide state (the culture, an environment variable)
 * and restore it in finally.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>The boot into the main screen, the resumed save, saving, the clock and remote settings.</summary>
    public class BootTests : Game
    {
        [Fact]
        public void BootLoadsTheSaveAndFadesIntoTheMainScene()
        {
            Boot();
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            Assert.True(GameMainLoop.Instance.Initialized);
            Assert.Equal(1, SaveData.playerData.CurDay);
            Assert.Contains("Authentication failed", Log);
        }

        [Fact]
        public void TheMainScreenShowsAResumedSavesDayMoneyAndCustomers()
        {
            SavedGame(day: 2, money: 350);
            Boot();
            Host.Player.Wait(3);
            Assert.Equal("350", TextOf("Money"));
            Assert.Contains("2", TextOf("Day"));
            int customers = LevelEntities.Instance.GetBigLevel(2).levels.Count;
            var shown = UnityEngine.Object.FindObjectOfType<DeskBookMgr>().GetComponentsInChildren<DeskBook>().ToList();
            // One desk book is expected for each level of day 2.
            Assert.Equal(customers, shown.Count);
            Assert.All(shown, d => Assert.False(string.IsNullOrEmpty(d.GetComponentInChildren<TMPro.TextMeshPro>().text)));
            Assert.Contains("MainView/Start: button\n", Screen.Replace("\r", ""));
        }

        [Fact]
        public void TheSaveIsWrittenOnPauseAndOnQuit()
        {
            SavedGame(day: 3, money: 10);
            Boot();
            SaveData.playerData.AddMoney(90);
            Host.Player.Pause(true);
            // Player data is saved as a JSON string inside the prefs JSON, so its quotes appear
            // escaped. Here 10 + 90 = 100 must be saved on pause, and after 5 more, 105 on quit.
            Assert.Contains("\\\"Money\\\":100", Prefs);
            SaveData.playerData.AddMoney(5);
            Host.Player.Quit();
            Assert.Contains("\\\"Money\\\":105", Prefs);
            Assert.Contains("offLine_Time_Stamp", Prefs);
        }

        [Fact]
        public void TheExitTimeSavedInOneRegionReadsAlikeInAnother()
        {
            CultureInfo region = CultureInfo.CurrentCulture;
            try
            {
                // The stamp is written under en-US and read back under th-TH, whose default
                // calendar is the Thai Buddhist one with years 543 higher. A culture-dependent
                // parse would misread the exit time, but the reward for quitting just now must
                // stay within 0 to 1.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                SavedGame(day: 2, money: 100);
                Boot();
                Host.Player.Quit();
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                Assert.InRange(Context.calcuOfflineRwd(), 0, 1);
            }
            finally { CultureInfo.CurrentCulture = region; }
        }

        [Fact]
        public void TheClockCheckFindsTheTimeServersOffset()
        {
            // The skew is 600, and the measured offset must land within 2 of it.
            Environment.SetEnvironmentVariable("TIME_SERVER_SKEW", "600");
            try
            {
                // realTime makes Boot wait in wall-clock time, because the WWW request runs on a
                // thread-pool task and not on frames.
                Boot(realTime: true);
                Assert.InRange(TimeValidator.Instance.TimeOffset, 598, 602);
            }
            finally { Environment.SetEnvironmentVariable("TIME_SERVER_SKEW", null); }
        }

        [Fact]
        public void ARemoteSettingChangesTheCombineReward()
        {
            int difficulty = Context.GetDifficulty(BookModel.ziDian, 1, 10);
            Assert.Equal(VariabelSet.Instance.combime * difficulty, Context.NewCombineRwd());
            File.WriteAllText(Path.Combine(DataFolder, "remote-settings.json"), "{\"CombineModulus\": 7}");
            // After the reset, the settings are read again from the new file, so the expected
            // reward uses 7 in place of combime: with a difficulty of 3 it would be 21.
            Host.Player.Reset();
            Assert.Equal(7 * difficulty, Context.NewCombineRwd());
        }
    }
}
