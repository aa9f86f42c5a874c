/*
 * Loads the SDK sample scenes, sends native callbacks through Host.Player.Send, then reads the
 * scene's log text or the APSDK events that report failures. The other tests build the book-info
 * and country data objects and the HookMaster serialization wrappers by hand, then check their
 * lookups and JSON round trips without loading a scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HookMaster;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>The SDK test scenes with native callbacks sent through the host, and the library classes no scene loads.</summary>
    public class SdkTests : Game
    {
        static void Open(string scene)
        {
            SceneManager.LoadScene(scene);
            // The short wait gives the loaded scene a frame to run its startup code before a test
            // clicks or reads anything.
            Host.Player.Wait(0.1f);
        }

        [Fact]
        public void ThePubTestScenesButtonsAndNativeCallbacksReachItsLog()
        {
            Open("APSDK_LaunchScene");
            Assert.Contains("APSDK init using appID: YOUR_APP_ID, channelID: test_ad", TextOf("Log"));
            // Click returns a description of what it did, which is asserted alongside the log.
            Assert.Equal("clicked PubTest", Host.Player.Click("PubTest"));
            Host.Player.Wait(0.1f);
            Host.Player.Click("showChannelID");
            // The payload is split at '#', with the order id first and the IAP id second, as the
            // log line below shows.
            Assert.Equal("sent csPaySuccess(order1#iap1) to APSDKServiceDelegate", Host.Player.Send("APSDKServiceDelegate", "csPaySuccess", "order1#iap1"));
            Assert.Equal("channelID:test_ad\npaySuccess: iapID: iap1, orderID: order1\n", TextOf("Log"));
        }

        [Fact]
        public void TheNativeAdFailsToLoadOffAndroidAndShowOnlyTriesToLoadAgain()
        {
            var failed = new List<(string slot, string reason)>();
            Action<string, string> onFail = (slot, reason) => failed.Add((slot, reason));
            // The handler is subscribed before the scene loads, so a load the scene starts itself
            // is counted, and removed in finally, so later tests keep no handler.
            ElvoTro.APSDK.nativeADLoadFail += onFail;
            try
            {
                Open("APSDK_ADTestScene");
                Host.Player.Click("Show");
            }
            finally { ElvoTro.APSDK.nativeADLoadFail -= onFail; }
            // Two failures are expected, the scene's own load and the reload that Show starts, and
            // both report the same slot and reason.
            Assert.Equal(2, failed.Count);
            Assert.All(failed, f => Assert.Equal(("placeholder-nativead", "unsupported runtime platform for APSDK plugin"), f));
            Assert.False(GameObject.Find("NativeContainer").GetComponent<UnityEngine.UI.Image>().enabled);
        }

        [Fact]
        public void TheSplashIsAskedForTheConfiguredSlot()
        {
            Mediation.GetProjectConfig("MediaConfig");
            string slot = null;
            ElvoTro.APSDK.splashPresentFail += (s, reason) => slot = s;
            Mediation.ShowSplash();
            Assert.Equal("placeholder-slot-id-splash", slot);
        }

        [Fact]
        public void BookInfoLooksUpNamesAndTitlesByLengthAndLiteratureByInitial()
        {
            BookInfoEntities info = ScriptableObject.CreateInstance<BookInfoEntities>();
            info.Entities = new List<BookInfoEntity> { new BookInfoEntity { Name = "Ann", Title = "Fog" }, new BookInfoEntity { Name = "Bo", Title = "Rain" },
                new BookInfoEntity { Name = "Cyd", Title = "Sun" } };
            info.Literature = new List<BookInfoEntity> { new BookInfoEntity { Name = "Mara", Title = "Tides" }, new BookInfoEntity { Name = "cole", Title = "Ash" } };
            info.ProcessRawData();
            // Two calls must yield both three-letter names, so they are sorted before the
            // comparison.
            Assert.Equal(new[] { "Ann", "Cyd" }, new[] { info.GetNameByCount(3), info.GetNameByCount(3) }.OrderBy(n => n));
            Assert.Equal("Bo", info.GetNameByCount(2));
            Assert.Equal("Rain", info.GetTitleByCount(4));
            // Literature is indexed by initial letter minus 'A': 'M' - 'A' is 12 for Mara,
            // lower-case cole still lands on 2, and no entry starts with A, so 0 gives null.
            Assert.Equal("Mara", info.GetNameByID('M' - 'A'));
            Assert.Equal("cole", info.GetNameByID(2));
            Assert.Null(info.GetNameByID(0));
            Assert.Contains(info.GetTitleRandom(), new[] { "Tides", "Ash" });
        }

        [Fact]
        public void SortedCountriesAreDistinctAndOrderedByAreaLargestFirst()
        {
            CountryEntities countries = ScriptableObject.CreateInstance<CountryEntities>();
            countries.Entities = new[] { ("Chad", 1284), ("Peru", 1285), ("Fiji", 18), ("Oman", 310), ("Mali", 1240) }
                .Select(c => new CountryEntity { Name = c.Item1, Area = c.Item2 }).ToList();
            List<CountryEntity> picked = countries.GetSortedCountries(4);
            Assert.Equal(4, picked.Select(c => c.Name).Distinct().Count());
            Assert.Equal(picked.Select(c => c.Area).OrderByDescending(a => a), picked.Select(c => c.Area));
            // When all five are asked for, the order follows area: Peru 1285, Chad 1284, Mali
            // 1240, Oman 310, Fiji 18.
            Assert.Equal(new[] { "Peru", "Chad", "Mali", "Oman", "Fiji" }, countries.GetSortedCountries(5).Select(c => c.Name));
        }

        [Fact]
        public void HookMasterWrappersRoundTripThroughJsonUtility()
        {
            var prices = new Dictionary<string, int> { ["lamp"] = 100, ["rug"] = 800 };
            string json = JsonUtility.ToJson(new Serialization<string, int>(prices));
            // The wrapper writes keys and values as two parallel arrays.
            Assert.Equal("{\"keys\":[\"lamp\",\"rug\"],\"values\":[100,800]}", json);
            Assert.Equal(prices, JsonUtility.FromJson<Serialization<string, int>>(json).ToDictionary());
            // With two keys and one value, only the pair that lines up is kept, giving a single
            // entry.
            Assert.Single(JsonUtility.FromJson<Serialization<string, int>>("{\"keys\":[\"a\",\"b\"],\"values\":[1]}").ToDictionary());

            var books = new List<BookInfoEntity> { new BookInfoEntity { Name = "Ann", Title = "Fog" }, new BookInfoEntity { Name = "Bo" } };
            List<BookInfoEntity> back = JsonUtility.FromJson<Serialization<BookInfoEntity>>(JsonUtility.ToJson(new Serialization<BookInfoEntity>(books))).ToList();
            // JsonUtility writes a null string as empty, so Bo's missing title comes back as an
            // empty string.
            Assert.Equal(new[] { ("Ann", "Fog"), ("Bo", "") }, back.Select(b => (b.Name, b.Title)));
        }
    }
}
