/*
 * Boots the game from a save built by SavedGame, clicks named objects through Host.Player, and
 * checks SaveData.playerData, the GraphController node and the texts on screen. The settings test
 * boots twice, with Quit, Reset and Program.Register in between, so the second run can read only
 * what the first run stored. The offline tests set the minutes away, which decide whether the
 * reward popup opens and how large the reward is.
 */
using System.Linq;
using Doozy.Engine.Nody;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>The main screen's buttons: upgrade, settings, remove ads, offline reward, the test ad.</summary>
    public class MainScreenTests : Game
    {
        public MainScreenTests()
        {
            // The flag is static, so without this reset a value set by an earlier test in the same
            // process would carry into this one.
            MainUI.hasCheckedIfShowOfflinePop = false; // as a fresh start of the app has it
        }

        public override void Dispose()
        {
            // Paid is static too, so clearing it here makes every test start with billing unpaid.
            BillingStandIn.Paid = false;
            base.Dispose();
        }

        [Fact]
        public void AnUpgradeTakesThePriceAndShowsTheNextOneAndTooLittleMoneyIsRefused()
        {
            SavedGame(day: 2, money: 150);
            Boot();
            Host.Player.Click("Upgrade");
            // A balance of 150 less a first upgrade costing 100 leaves 50, and the decoration
            // count rises to one.
            Assert.Equal((50, 1), (SaveData.playerData.GetMoney(), SaveData.playerData.DecorationAmount));
            Assert.Equal("UpgradeView", Object.FindObjectOfType<GraphController>().CurrentNodeName);
            Assert.Contains("Shop/Lamp/Skin: sprite Lamp", Screen);
            Host.Player.Wait(3);
            Assert.Equal(("$200", "Apron"), (TextOf("UpgradeCost"), TextOf("FurnitureName")));

            Host.Player.Click("Upgrade");
            // With 50 left against a next cost of 200, the click changes nothing, and a speech
            // bubble answers instead.
            Assert.Equal((50, 1), (SaveData.playerData.GetMoney(), SaveData.playerData.DecorationAmount));
            string said = Object.FindObjectOfType<PopUIBubble>().GetComponentInChildren<UnityEngine.UI.Text>().text;
            // Either of two translated lines may appear, so the text is matched against the
            // translations of both keys.
            Assert.Contains(said, new[] { "Dialog/MoneyNotEnough_1", "Dialog/MoneyNotEnough_2" }.Select(t => I2.Loc.LocalizationManager.GetTranslation(t)));
        }

        [Fact]
        public void ASettingsSwitchAndTheLanguageAreKeptForTheNextStart()
        {
            SavedGame(day: 2, money: 0);
            Boot();
            Host.Player.Click("Setting");
            Host.Player.Click("Music");
            Host.Player.Click("Language");
            Assert.Equal("switch_off", Switch("Music"));
            // Turning music off also sets the mixer's MusicVolume parameter to -80.
            Assert.True(Object.FindObjectOfType<AudioPlayer>().audioMixer.GetFloat("MusicVolume", out float volume) && volume == -80);
            Host.Player.Quit();

            Host.Player.Reset();
            SortBook.Start.Program.Register();
            Boot();
            Host.Player.Click("Setting");
            Assert.Equal(("switch_off", "switch_on", "Chinese"), (Switch("Music"), Switch("Sound"), TextOf("LanguageName")));
            Assert.Equal("第2天", TextOf("Day"));
        }

        [Fact]
        public void RemoveAdsAndRestoreStayUnpaidUnlessTheBillingIsPaid()
        {
            SavedGame(day: 2, money: 0);
            Boot();
            Host.Player.Click("RemoveAd");
            Assert.Null(GameObject.Find("Canvas/Loading"));
            Host.Player.Click("Setting");
            Host.Player.Click("Restore");
            Assert.Null(GameObject.Find("Canvas/Loading"));
            Assert.False(SaveData.playerData.RemoveAd);
            Assert.Contains("MainView/RemoveAd: button", Screen);

            BillingStandIn.Paid = true;
            Host.Player.Click("RemoveAd");
            Assert.True(SaveData.playerData.RemoveAd);
            Assert.DoesNotContain("RemoveAd", Screen);
            // Clearing the flag by hand lets Restore show that it sets the flag again while
            // billing is paid.
            SaveData.playerData.RemoveAd = false;
            Host.Player.Click("Restore");
            Assert.True(SaveData.playerData.RemoveAd);
        }

        [Fact]
        public void TheOfflineRewardIsClaimedThroughTheTestAdAfterItsCountdown()
        {
            SavedGame(day: 2, money: 150, minutesAway: 120);
            Boot();
            int reward = int.Parse(TextOf("Amount").TrimStart('$', ' '));
            // 120 minutes away is 7200 seconds, and the range leaves room for the seconds between
            // writing the stamp and reading the label.
            Assert.InRange(reward, 360, 362);
            Host.Player.Click("Claim");
            // Six seconds lets the ad's countdown finish before Close, while the one-second wait
            // in ClosingTheTestAdEarlyGivesNothing earns nothing.
            Host.Player.Wait(6);
            Host.Player.Click("Close");
            Host.Player.Wait(3);
            Assert.Equal(150 + reward, SaveData.playerData.GetMoney());
            Assert.Equal((150 + reward).ToString(), TextOf("Money"));
            Assert.DoesNotContain("OfflineRwd", Screen);
        }

        [Fact]
        public void TheOfflineRewardWaitsForTheMinimumTime()
        {
            // One minute under ShowOfflineMinutes is the longest absence that must still keep the
            // popup closed.
            SavedGame(day: 2, money: 150, minutesAway: VariabelSet.Instance.ShowOfflineMinutes - 1);
            Boot();
            Assert.DoesNotContain("OfflineRwd", Screen);
        }

        [Fact]
        public void ClosingTheTestAdEarlyGivesNothing()
        {
            SavedGame(day: 2, money: 150, minutesAway: 120);
            Boot();
            Host.Player.Click("Claim");
            Host.Player.Wait(1);
            Host.Player.Click("Close");
            Host.Player.Wait(3);
            Assert.Equal(150, SaveData.playerData.GetMoney());
            Assert.DoesNotContain("adtest", Screen);
            Assert.Contains("OfflineRwd(Clone)/Claim: button", Screen);
        }

        /// <summary>
        /// Returns the sprite name of the settings button with that name, such as switch_on or
        /// switch_off; Single throws unless exactly one button matches.
        /// </summary>
        static string Switch(string name)
            => Object.FindObjectOfType<PopupSetting>().GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name == name).image.sprite.name;
    }
}
