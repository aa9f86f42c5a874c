/*
 * These tests fake the end of a day by marking the day's last level passed and reloading
 * MainScene. They then click through the reward popups the main scene raises for that day, and
 * check the money, the saved prefs, the active graph node and the next day's layout. WaitFor steps
 * frames until a named object appears.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>The day summary after a day's last level, its reward popups, and the next day.</summary>
    public class DayTests : Game
    {
        /// <summary>Passes the day's last level as the level scene does, and returns to the main scene.</summary>
        void EndDay(int day, int money, int dayTotal)
        {
            SavedGame(day, money);
            Boot();
            // Setting the current level to the day's level count and then passing it leaves the
            // day complete, as the level scene would.
            SaveData.playerData.CurDayLevel = LevelManager.Instance.CurDayLevelCount();
            SaveData.PassCurDayLevel();
            Context.DayTotalMoney = dayTotal;
            SceneManager.LoadScene("MainScene");
            Host.Player.Wait(1);
        }

        static GameObject WaitFor(string name, float seconds = 15)
        {
            // The loop runs one frame at a time, for up to `seconds` of game time, and stops as
            // soon as the object exists. It gives null if the object never appears, which then
            // fails the caller's Assert.NotNull.
            for (float t = 0; t < seconds && GameObject.Find(name) == null; t += Host.Player.FrameTime) Host.Player.Frame();
            return GameObject.Find(name);
        }

        [Fact]
        public void DayTwoEndsWithTheSummaryAndTheMailRewardWhoseClaimAddsMoney()
        {
            EndDay(2, 100, 77);
            Assert.Equal("Day 2 Done", TextOf("Title"));
            Assert.Equal("77", TextOf("DayMoney"));
            Assert.NotNull(WaitFor("shiZhengJiangLi(Clone)"));
            // The first Open shows the amount and the second one, below, claims it.
            Host.Player.Click("Open");
            int shown = int.Parse(TextOf("Amount"));
            // The amount must lie in a 50-wide band that starts at sz_0_10 × difficulty +
            // sz_1_200. With values of 10, 3 and 200 that band would be 230 to 279.
            int least = VariabelSet.Instance.sz_0_10 * Context.CurDayDifficulty() + VariabelSet.Instance.sz_1_200;
            Assert.InRange(shown, least, least + 49);
            Host.Player.Click("Open");
            Assert.Equal(100 + shown, SaveData.playerData.Money);
            Assert.NotNull(WaitFor("NextDay"));
            Host.Player.Click("NextDay");
            // After NextDay, the main screen's money text must show the claimed total.
            Assert.Equal((100 + shown).ToString(), TextOf("Canvas/PlayerAsset/Money"));
        }

        [Fact]
        public void DayThreeEndsWithTheFurnitureGiftWhichUnlocksTheNextRewardFurniture()
        {
            EndDay(3, 100, 50);
            Assert.NotNull(WaitFor("juanJiaJu(Clone)"));
            // The clock furniture must be missing until the gift is claimed.
            Assert.Null(GameObject.Find("Clock"));
            Host.Player.Click("Open");
            Host.Player.Click("Open");
            Host.Player.Wait(3);
            Assert.NotNull(GameObject.Find("Clock"));
            Assert.True(SaveData.playerData.IfUnlockedFurniture(101));
            Host.Player.Quit();
            Assert.Contains("\\\"RwdDecorationIDs\\\":[101]", Prefs);
            // The graph is expected to stay on the DayAccount node after the gift.
            Assert.Equal("DayAccount", UnityEngine.Object.FindObjectOfType<Doozy.Engine.Nody.GraphController>().CurrentNodeName);

            // As in SavedGame, Register follows Reset so the scenes exist again. The second boot
            // then has to load furniture 101 from the saved prefs and show its sprite.
            Host.Player.Reset();
            SortBook.Start.Program.Register();
            Boot();
            Assert.Contains("Shop/Clock/Skin: sprite Clock", Screen);
        }

        [Fact]
        public void NextDayResetsTheDayTotalAndLaysOutTheNewDaysCustomers()
        {
            EndDay(1, 0, 40);
            // Clearing this flag makes the new day show the upgrade tutorial mask, which the
            // Upgrade click at the end must remove.
            SaveData.playerData.FinishUpgradeTut = false;
            Assert.NotNull(WaitFor("NextDay", 5));
            // Day 1 gives neither the mail reward nor the furniture gift.
            Assert.Null(GameObject.Find("shiZhengJiangLi(Clone)"));
            Assert.Null(GameObject.Find("juanJiaJu(Clone)"));
            Assert.Contains("clicked", Host.Player.Click("NextDay"));
            Host.Player.Wait(4);
            Assert.Equal(0, Context.DayTotalMoney);
            // The new day must start at day 2, level 1, with the day total back at 0.
            Assert.Equal((2, 1), (SaveData.playerData.CurDay, SaveData.playerData.CurDayLevel));
            Assert.Equal(LevelEntities.Instance.GetBigLevel(2).levels.Count,
                UnityEngine.Object.FindObjectOfType<DeskBookMgr>().GetComponentsInChildren<DeskBook>().Length);
            Assert.Equal("MainUI", UnityEngine.Object.FindObjectOfType<Doozy.Engine.Nody.GraphController>().CurrentNodeName);

            Assert.NotNull(GameObject.Find("TutorialMask"));
            Host.Player.Click("Upgrade");
            Assert.Null(GameObject.Find("TutorialMask"));
        }

        [Fact]
        public void TheTutorialRunsFromTheFirstBubbleToFinishedAcrossBothScenes()
        {
            // No SavedGame runs here, so the tutorial is not yet done and the first bubble must
            // show its localized term.
            Boot();
            Host.Player.Wait(0.5f);
            Assert.Equal(I2.Loc.LocalizationManager.GetTermTranslation(Resources.Load<TutorialDialogSet>("ConfigSets/TutorialDialogSet").dialog[0].mTerm),
                TextOf("Message"));
            // The test allows up to 30 seconds of game time for the tutorial to finish, and it
            // must then end in GameScene.
            for (float t = 0; t < 30 && !SaveData.playerData.FinishTut; t += Host.Player.FrameTime) Host.Player.Frame();
            Assert.True(SaveData.playerData.FinishTut);
            Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        }
    }
}
