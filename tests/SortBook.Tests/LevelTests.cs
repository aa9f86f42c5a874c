/*
 * LevelTests plays whole levels: it boots from a save, clicks Start, drags books with simulated
 * touches, packs and tapes, and checks money, save progress and ads. It reads the game's private
 * state-machine state through reflection. LevelRuleTests skips the scenes: it calls the book data
 * builders on hand-made Level objects, and runs the private win check on a hand-built shelf. Both
 * classes find objects by name and private members by field name, so renaming any of these breaks
 * the tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>A level from the main scene's Start button, sorted by touch, packed and paid.</summary>
    public class LevelTests : Game
    {
        /// <summary>
        /// The value is read from two private fields, first the loop's stateMachine and then its
        /// currentState. It is returned as object, so callers compare its type.
        /// </summary>
        internal static object State()
        {
            object machine = typeof(GameMainLoop).GetField("stateMachine", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameMainLoop.Instance);
            return typeof(StateMachine).GetField("currentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine);
        }

        /// <summary>From a save with the tutorial done, as a fresh app: the game's statics hold nothing from an earlier test.</summary>
        void StartLevel(int day, int level = 1, int amount = 0)
        {
            // These statics and private static fields would keep values from an earlier test in
            // the same process. Nulling them lets the game treat this run as a fresh app.
            Context.CombineMoney = 0;
            DayAccountChecker.SetPassed();
            typeof(SaveData).GetField("showInterstitialFlag", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(Context).GetField("CurDayData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            SavedGame(day, 100, level: level);
            Boot();
            // Changing TotalAmount after boot but before Start makes the shelf get built with that
            // many books.
            if (amount > 0) LevelEntities.Instance.GetBigLevel(day).GetLevel(level).TotalAmount = amount;
            Host.Player.Wait(3);
            // Click reports "clicked <name>" when the button took the click, so this assertion
            // also proves Start was reachable.
            Assert.Equal("clicked Start", Host.Player.Click("Start"));
            Host.Player.Wait(4);
        }

        /// <summary>
        /// The grid slot's world position is turned into the screen point that a touch must use.
        /// </summary>
        static Vector3 At(int index) => Camera.main.WorldToScreenPoint(BookCaseManager.Instance.Grids[index].position);

        /// <summary>Drags the run holding the book at index `from` left until its first book stands at index `to`.</summary>
        static void Drag(int from, int to)
        {
            Vector3 a = At(from), b = At(to);
            // The drop point is 10 pixels to the right of the target slot's screen position, and
            // the wait lets the move end before the next drag.
            Host.Player.Drag(a.x, a.y, b.x + 10, b.y);
            Host.Player.Wait(0.6f);
        }

        /// <summary>Brings each position in turn its book: the series together, each in ID order.</summary>
        static void SortShelf()
        {
            List<Book> books = BookCaseManager.Instance.Books;
            for (int p = 0; p < books.Count; p++)
            {
                // This is a selection sort. For each position p, the book with the lowest (Group,
                // ID) from p onward is found and dragged to p. For example, with B0 A1 A0, p = 0
                // picks A0 at 2 and gives A0 B0 A1, then p = 1 picks A1 at 2 and gives A0 A1 B0.
                // Indices are read again each step because the drags reorder the list.
                int q = books.IndexOf(books.Skip(p).OrderBy(b => b.Group).ThenBy(b => b.ID).First());
                if (q > p) Drag(q, p);
            }
        }

        void PackAndTape()
        {
            // The wait covers the packing before Tape, and the second wait covers the taping
            // before accounting.
            Host.Player.Wait(4);
            Assert.Equal("clicked Tape", Host.Player.Click("Tape"));
            Host.Player.Wait(3);
        }

        [Theory]
        [InlineData(1, 1, typeof(OrderBookUI))]
        [InlineData(2, 3, typeof(CountryBookU))]
        public void ALevelsShelfIsBuiltForItsBookKindAndTheGameReachesGaming(int day, int level, Type bookUI)
        {
            StartLevel(day, level);
            Level current = LevelEntities.Instance.GetBigLevel(day).GetLevel(level);
            Assert.Same(current, LevelManager.Instance.CurLevelData);
            Assert.Equal(current.TotalAmount, BookCaseManager.Instance.Books.Count);
            // Day 1 level 1 must use OrderBookUI for every book, and day 2 level 3 must use
            // CountryBookU.
            Assert.All(BooksUIManager.Instance.Books, b => Assert.IsType(bookUI, b));
            Assert.IsType<GamingState>(State());
            Assert.Contains("BooksUIManager/book0: at ", Screen);
        }

        [Theory]
        [InlineData(1, 1, 18)]
        [InlineData(3, 3, 12)]
        public void TheDatasLargestShelfStandsWithinTheScreen(int day, int level, int amount)
        {
            // The amount overrides the data so the largest shelf is built. Both edges of every
            // book, at its position plus or minus half its width, must lie within the stub's
            // 1080-pixel screen width.
            StartLevel(day, level, amount);
            Assert.Equal(amount, BooksUIManager.Instance.Books.Count);
            Assert.All(BooksUIManager.Instance.Books, b =>
            {
                Assert.InRange(Camera.main.WorldToScreenPoint(b.transform.position - Vector3.right * b.Width / 2).x, 0, 1080);
                Assert.InRange(Camera.main.WorldToScreenPoint(b.transform.position + Vector3.right * b.Width / 2).x, 0, 1080);
            });
        }

        [Fact]
        public void ADragThatJoinsARunMarksItAndPaysTheCombineReward()
        {
            StartLevel(1);
            List<Book> books = BookCaseManager.Instance.Books;
            // `first` is a book whose next ID exists and is not already on its right, and `second`
            // holds that next ID. Single throws if more than one book carries that ID.
            Book first = books.First(b => b.ID < books.Count - 1 && b.Right()?.ID != b.ID + 1), second = books.Single(b => b.ID == first.ID + 1);
            // If second lies to the right, its run is dragged to just after first. Otherwise
            // first's run is dragged onto second's slot, which pushes second to its right.
            if (first.IndexOf() < second.IndexOf()) Drag(second.IndexOf(), first.IndexOf() + 1);
            else Drag(first.IndexOf(), second.IndexOf());
            Assert.Equal(first.IndexOf() + 1, second.IndexOf());
            Assert.True(first.IfCombined() && second.IfCombined());
            Assert.NotNull(BooksUIManager.Instance.GetBookUI(first).Mark);
            // The combine money must equal the number of combined books times the per-book reward.
            // With 2 combined books and a reward of 5, that is 10.
            Assert.Equal(books.Count(b => b.IfCombined()) * Context.NewCombineRwd(), Context.CombineMoney);
            Assert.Contains("$" + Context.NewCombineRwd(), Screen);
        }

        [Fact]
        public void ASortedShelfIsPackedTapedAndAccountedThenTheNextCustomerComes()
        {
            StartLevel(1);
            SortShelf();
            // A fully sorted shelf must already have moved the game to its end animation before
            // any packing.
            Assert.IsType<GameEndAnimState>(State());
            PackAndTape();
            Assert.IsType<AccountingState>(State());
            int earned = Context.CombineMoney;
            Assert.True(earned > 0);
            // The save started with 100, so the money must be 100 plus what the combines earned,
            // and the level counter must move to 2.
            Assert.Equal(100 + earned, SaveData.playerData.Money);
            Assert.Equal(2, SaveData.playerData.CurDayLevel);
            Assert.Contains($"Finished(Clone)/Money: text \"{earned}\"", Screen);
            Assert.Equal("clicked Continue", Host.Player.Click("Continue"));
            Host.Player.Wait(4);
            Assert.Same(LevelEntities.Instance.GetBigLevel(1).GetLevel(2), LevelManager.Instance.CurLevelData);
            // The next customer, day 1 level 2, is expected to bring 9 books.
            Assert.Equal(9, BookCaseManager.Instance.Books.Count);
            Assert.IsType<GamingState>(State());
        }

        [Fact]
        public void KeyEEndsTheLevelAndDoubleAddsTheFeeAfterTheTestAd()
        {
            StartLevel(1);
            // Key E ends the level without sorting, so the test reaches the account popup at once.
            Host.Player.Key(KeyCode.E);
            PackAndTape();
            int money = SaveData.playerData.Money, fee = Context.CurLevelFee();
            Assert.Equal("clicked Double", Host.Player.Click("Double"));
            // The wait of 5.5 seconds covers the test ad before its Close button is clicked. The
            // fee must then be added exactly once more, and the Double button must be gone.
            Host.Player.Wait(5.5f);
            Assert.Equal("clicked Close", Host.Player.Click("Close"));
            Assert.Equal(money + fee, SaveData.playerData.Money);
            Assert.Null(GameObject.Find("Double"));
            Assert.DoesNotContain("rewardVideoADPresentFail", Log); // the real ad was not asked for as well
        }

        [Fact]
        public void TheAccountPopupGoesWithTheGameSceneOnMainMenu()
        {
            StartLevel(1);
            Host.Player.Key(KeyCode.E);
            PackAndTape();
            // Going back to the main menu must unload the game scene and take the Finished popup
            // with it.
            Assert.Equal("clicked MainMenu", Host.Player.Click("MainMenu"));
            Host.Player.Wait(4);
            Assert.Equal("MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.DoesNotContain("Finished(Clone)", Screen);
        }

        [Theory]
        [InlineData(1, false, false, false)]
        [InlineData(2, false, false, true)]
        [InlineData(2, false, true, false)]
        [InlineData(2, true, false, false)]
        public void TheInterstitialFollowsALevelWhenTheDayTheIntervalAndTheAdFlagAllowIt(int day, bool removeAd, bool justWatched, bool shown)
        {
            // Only the second case shows the ad: day 2, with ads not removed and no ad just
            // watched. Day 1, a removed-ad flag or a recent watch each suppress it.
            StartLevel(day);
            SaveData.playerData.RemoveAd = removeAd;
            if (justWatched) SaveData.WatchedAd();
            Host.Player.Key(KeyCode.E);
            PackAndTape();
            Host.Player.Click("Continue");
            Host.Player.Wait(2);
            Assert.Equal(shown, GameObject.Find("adtest(Clone)") != null);
        }
    }

    /// <summary>The rules a level rests on: the book data builders and the win check.</summary>
    public class LevelRuleTests : Game
    {
        /// <summary>
        /// Book data assets are loaded by file name from ConfigSets/Books.
        /// </summary>
        static BookUIData Data(string name) => Resources.Load<BookUIData>("ConfigSets/Books/" + name);

        static Level NewLevel(int total, int reversed, params string[] data)
            => new Level { bookUIData = data.Select(Data).ToList(), TotalAmount = total, Reversed = reversed };

        [Theory]
        [InlineData(typeof(FictionBookDataBuilder), 12, 2, 3, "Fiction_SeaWind", "Fiction_OldLamp")]
        [InlineData(typeof(EnBookDataBuilder), 12, 1, 3, "English_Plants", "English_Animals")]
        [InlineData(typeof(ReferenceBookDataBuilder), 10, 2, 3, "Reference_TownRecords")]
        [InlineData(typeof(DicBookDataBuilder), 10, 1, 3, "Dictionary_Words", "Dictionary_Rhymes")]
        [InlineData(typeof(MapBookDataBuilder), 12, 2, 5, "Map_Isles", "Map_Valleys")]
        [InlineData(typeof(ComicBookDataBuidder), 9, 0, 3, "Comic_SpaceCat", "Comic_RobotBoy")]
        [InlineData(typeof(ComicBookDataPxBuidder), 12, 2, 3, "ComicPx_StarShip", "ComicPx_KungFu")]
        [InlineData(typeof(JigSawBookDataBuilder), 10, 2, 10, "Jigsaw_Harbor")]
        public void EachGroupGetsItsMinimumTheTotalAndTheReversedCountAreKept(Type builder, int total, int reversed, int least, params string[] data)
        {
            // A JigSawBooksContainner object is placed in the scene before any builder runs, and
            // the same setup serves every case.
            new GameObject("JigSawBooks").AddComponent<JigSawBooksContainner>();
            Level level = NewLevel(total, reversed, data);
            // The checks are the total, the count of reversed books (Reversed == -1), one group
            // per data asset, at least `least` books per group, and IDs 0, 1, 2… in shelf order
            // within each group.
            List<Book> books = ((BookDataBuilder)Activator.CreateInstance(builder)).BuidCurLevelBookData(level);
            Assert.Equal(total, books.Count);
            Assert.Equal(reversed, books.Count(b => b.Reversed == -1));
            var groups = books.GroupBy(b => b.Group).ToList();
            Assert.Equal(data.Length, groups.Count);
            Assert.All(groups, g => Assert.True(g.Count() >= least));
            Assert.All(groups, g => Assert.Equal(Enumerable.Range(0, g.Count()), g.Select(b => b.ID)));
        }

        [Theory]
        [InlineData(typeof(AlbumBookDataBuilder), "Album_Photos", 14, new[] { 3, 3, 3, 3, 2 })]
        [InlineData(typeof(TooBookDataBuilder), "Tool_Handbooks", 13, new[] { 3, 3, 3, 4 })]
        [InlineData(typeof(TooBookDataBuilder), "Tool_Handbooks", 12, new[] { 3, 3, 3, 3 })]
        public void AlbumsAndToolsComeInThreesOfOneNumberTheRemainderJoiningTheLast(Type builder, string data, int total, int[] sizes)
        {
            Level level = NewLevel(total, 3, data);
            List<Book> books = ((BookDataBuilder)Activator.CreateInstance(builder)).BuidCurLevelBookData(level);
            // Books are grouped by Number. For albums, 14 = 4 × 3 + 2 and the 2 stand as a fifth
            // number. For tools, 13 = 4 × 3 + 1 and the extra one joins the last number, giving 3,
            // 3, 3, 4. level.Groups must equal the number count.
            Assert.Equal(sizes, books.GroupBy(b => b.Number).Select(g => g.Count()));
            Assert.All(books, b => Assert.IsType<NoneOrderedBook>(b));
            Assert.Equal(3, books.Count(b => b.Reversed == -1));
            Assert.Equal(sizes.Length, level.Groups);
        }

        /// <summary>A shelf written as books "A0 A1 B0 ...": the group letter, the ID, and an "r" for a reversed book.</summary>
        [Theory]
        [InlineData("A0 A1 A2 B0 B1 B2", true)]
        [InlineData("B0 B1 B2 A0 A1 A2", true)]
        [InlineData("A0 A1 B0 A2 B1 B2", false)]
        [InlineData("A0 A1 A2 B0 B1r B2", false)]
        [InlineData("A0 A2 A1 B0 B1 B2", false)]
        public void TheLevelIsWonWhenTheShelfHasNoMoreBreaksThanBetweenItsSeries(string shelf, bool won)
        {
            // A minimal scene is built by hand: the main loop, a LevelManager whose private lvData
            // holds a two-series level, the UI manager and the shelf manager.
            GameObject go = new GameObject("Game");
            go.AddComponent<GameMainLoop>();
            // The field is set on LevelManager.Instance, so this relies on the component just
            // added being that instance.
            go.AddComponent<LevelManager>().GetType().GetField("lvData", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(LevelManager.Instance, NewLevel(6, 0, "Fiction_SeaWind", "Fiction_OldLamp"));
            go.AddComponent<BooksUIManager>();
            BookCaseManager manager = go.AddComponent<BookCaseManager>();
            BookUI prefab = Resources.Load<BookUI>("Books/OrderBookUI");
            // Each token gives the group from its letter (A → 0, B → 1), the ID from one digit,
            // and Reversed -1 when it ends in "r". For example, "B1r" is group 1, ID 1, reversed.
            // IDs above 9 cannot be written this way.
            List<Book> books = shelf.Split(' ').Select(s => new Book
            {
                Group = s[0] - 'A', ID = s[1] - '0', Reversed = s.EndsWith("r") ? -1 : 1, m_bookSeries = BookModel.xiaoShuo, bookObj = prefab,
            }).ToList();
            typeof(BookCaseManager).GetField("books", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, books);
            // The private books list is swapped for the parsed shelf and the private CheckIfWin is
            // called. A win shows only as the state machine moving to GameEndAnimState.
            typeof(BookCaseManager).GetMethod("CheckIfWin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
            Assert.Equal(won, LevelTests.State() is GameEndAnimState);
        }
    }
}
