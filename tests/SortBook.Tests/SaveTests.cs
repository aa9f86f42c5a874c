/*
 * Drives SaveData against PlayerPrefs: default values on a first load, values surviving Save,
 * Quit, Reset and Load, and the sound, music and vibration switches. LevelProgressTests registers
 * its own level and book-model resources, so passing levels and building days past the configured
 * ones run on known data. It also clears the static day cache in Context before and after each
 * test. ClockTests registers a VariabelSet with a known reward speed and cap, then checks the
 * new-day test, the fallback when no time server answers, and the offline reward since the saved
 * stamp.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>The player's save in PlayerPrefs, and the switches kept beside it.</summary>
    public class SaveDataTests : World
    {
        [Fact]
        public void AFirstLoadStartsAtDayOneLevelOneWithNothing()
        {
            SaveData.Load();
            Assert.Equal((1, 1, 0, 0), (SaveData.playerData.CurDay, SaveData.playerData.CurDayLevel, SaveData.playerData.Money,
                SaveData.playerData.RwdDecorationAmount));
            // The list of rewarded decoration ids starts as an empty list, not null.
            Assert.NotNull(SaveData.playerData.RwdDecorationIDs);
            Assert.Empty(SaveData.playerData.RwdDecorationIDs);
            Assert.False(SaveData.playerData.FinishTut);
        }

        [Fact]
        public void WhatSaveWroteComesBackOnTheNextLoadAfterARestart()
        {
            SaveData.Load();
            SaveData.playerData.AddMoney(250);
            SaveData.playerData.CurDay = 3;
            // SaveRwdDeco marks one decoration id as unlocked, and the check on id 8 below shows
            // that only that id is unlocked.
            SaveData.playerData.SaveRwdDeco(7);
            SaveData.playerData.FinishTut = true;
            SaveData.Save();
            // Quit and Reset drop the in-memory state, so the next Load can see only what Save
            // wrote.
            Host.Player.Quit();
            Host.Player.Reset();

            SaveData.Load();
            Assert.Equal((3, 250, true), (SaveData.playerData.CurDay, SaveData.playerData.GetMoney(), SaveData.playerData.FinishTut));
            Assert.True(SaveData.playerData.IfUnlockedFurniture(7));
            Assert.False(SaveData.playerData.IfUnlockedFurniture(8));
        }

        [Fact]
        public void SoundMusicAndVibrationDefaultToOnAndKeepWhatIsSet()
        {
            // With nothing stored, each getter returns 1, and setting two of them to 0 leaves
            // music at its default.
            Assert.Equal((1, 1, 1), (SaveData.GetSoundV(), SaveData.GetMusicV(), SaveData.GetVibrateV()));
            SaveData.SetSoundV(0);
            SaveData.SetVibrateV(0);
            Assert.Equal((0, 1, 0), (SaveData.GetSoundV(), SaveData.GetMusicV(), SaveData.GetVibrateV()));
        }
    }

    /// <summary>Days and levels from test data: passing levels, and the random days past the configured ones.</summary>
    public class LevelProgressTests : World
    {
        /// <summary>
        /// Two configured days: day 1 with three levels and day 2 with two, each level given only a
        /// TotalAmount.
        /// </summary>
        const string Days = "{\"BigLevels\":[{\"levels\":[{\"TotalAmount\":10},{\"TotalAmount\":12},{\"TotalAmount\":14}]},"
                            + "{\"levels\":[{\"TotalAmount\":10},{\"TotalAmount\":12}]}]}";

        /// <summary>
        /// Context holds the current day in this private static field, and clearing it by
        /// reflection keeps one test's day from leaking into the next.
        /// </summary>
        static readonly FieldInfo cachedDay = typeof(Context).GetField("CurDayData", BindingFlags.Static | BindingFlags.NonPublic);

        static LevelEntities Configured()
        {
            LevelEntities levels = ScriptableObject.CreateInstance<LevelEntities>();
            JsonUtility.FromJsonOverwrite(Days, levels);
            return levels;
        }

        public LevelProgressTests()
        {
            Host.Player.RegisterResource("ConfigSets/LevelEntities", Configured());

            BookUIDataSet set = ScriptableObject.CreateInstance<BookUIDataSet>();
            set.data = new List<BookUIData>();
            // Eight book entries, some models listed twice, each allowed 6 to 16 books, for the
            // random days to draw from.
            foreach (BookModel model in new[] { BookModel.xiaoShuo, BookModel.xiaoShuo, BookModel.manHua, BookModel.manHua,
                         BookModel.diTu, BookModel.ziDian, BookModel.gongJu, BookModel.waiWen })
            {
                BookUIData d = ScriptableObject.CreateInstance<BookUIData>();
                d.bookModel = model;
                d.MinCount = 6;
                d.MaxCount = 16;
                set.data.Add(d);
            }
            Host.Player.RegisterResource("ConfigSets/BookUIDataSet", set);

            new GameObject("GameMainLoop").AddComponent<GameMainLoop>().gameObject.AddComponent<LevelManager>();
            cachedDay.SetValue(null, null);
            SaveData.Load();
        }

        public override void Dispose()
        {
            cachedDay.SetValue(null, null);
            base.Dispose();
        }

        [Fact]
        public void PassingALevelMovesToTheNextAndPastTheDaysLastToTheNextDay()
        {
            // Starting at level 2 of day 1's three levels, one pass gives level 3. A second pass
            // runs past the last level into day 2, level 1, which DayAccountChecker then reports
            // as a passed day.
            SaveData.playerData.CurDayLevel = 2;
            SaveData.PassCurDayLevel();
            Assert.Equal((1, 3), (SaveData.playerData.CurDay, SaveData.playerData.CurDayLevel));
            Assert.False(DayAccountChecker.IfPassingDay());

            SaveData.PassCurDayLevel();
            Assert.Equal((2, 1), (SaveData.playerData.CurDay, SaveData.playerData.CurDayLevel));
            Assert.True(DayAccountChecker.IfPassingDay());
            DayAccountChecker.SetPassed();
        }

        /// <summary>
        /// Flattens a day into one string of index, amount, direction and book models per level, so
        /// two days built separately can be compared by value.
        /// </summary>
        static string Describe(BigLevel day)
            => string.Join(";", day.levels.Select(l => $"{l.index}:{l.TotalAmount}:{l.Reversed}:{string.Join(",", l.bookUIData.Select(b => b.bookModel))}"));

        [Fact]
        public void ADayPastTheConfiguredOnesIsRandomButTheSameForTheSameSavedSeed()
        {
            // Day 2 is still configured, so it comes back with its two levels.
            Assert.Equal(2, LevelEntities.Instance.GetBigLevel(2).levels.Count);

            // Random days are seeded from RANDOM_SEED in PlayerPrefs, and Configured builds a
            // fresh LevelEntities, so the repeat comes from a second instance.
            PlayerPrefs.SetInt("RANDOM_SEED", 1234);
            string first = Describe(LevelEntities.Instance.GetBigLevel(5));
            string again = Describe(Configured().GetBigLevel(5));
            PlayerPrefs.SetInt("RANDOM_SEED", 98765);
            string other = Describe(Configured().GetBigLevel(5));

            Assert.Equal(first, again);
            Assert.NotEqual(first, other);
            // Day 5 lies past the configured days and gets between three and five levels.
            Assert.InRange(LevelEntities.Instance.GetBigLevel(5).levels.Count, 3, 5);
        }
    }

    /// <summary>The clock checks: a new day, and the offline reward since the saved stamp.</summary>
    public class ClockTests : World
    {
        public ClockTests()
        {
            TimeValidator.Init();
            VariabelSet vars = ScriptableObject.CreateInstance<VariabelSet>();
            // A speed of 0.5 per second and a cap of 1000 make the reward easy to trace: 600
            // seconds gives 300.
            vars.OfflineRwdSpeed = 0.5f;
            vars.MaxOfflineRwd = 1000;
            Host.Player.RegisterResource("ConfigSets/VariabelSet", vars);
        }

        [Fact]
        public void IsNewDayIsTrueOnceOnANewDayThenFalse()
        {
            // Yesterday's day of year counts as a new day, and a second call on the same day
            // returns false.
            TimeChecker.LoginTime = TimeValidator.Instance.GetRealTime().DayOfYear - 1;
            Assert.True(TimeChecker.IsNewDay());
            Assert.False(TimeChecker.IsNewDay());
            TimeChecker.LoginTime = TimeValidator.Instance.GetRealTime().DayOfYear % 366 + 1; // a later day of last year
            Assert.True(TimeChecker.IsNewDay());
        }

        [Fact]
        public void WhenNoServerAnswersInTimeTimeBasedActionsRunAtOnce()
        {
            Host.Player.Frame(2f); // the check's one-second budget runs out in its first frame
            bool ran = false;
            // Once the check has given up, TimeBasedAction runs the action straight away instead
            // of holding it.
            TimeValidator.Instance.TimeBasedAction(() => ran = true);
            Assert.True(ran);
        }

        [Fact]
        public void OfflineRewardIsSecondsTimesSpeedCappedAndZeroForAFutureStamp()
        {
            DateTime now = TimeValidator.Instance.GetRealTime();
            SaveData.OffLineTimeStamp = now.AddSeconds(-600).ToString(CultureInfo.InvariantCulture);
            // 600 seconds at 0.5 gives 300, with one more allowed for the clock moving during the
            // call. Three hours give 5400, which the cap cuts to 1000. A stamp an hour ahead gives
            // 0, not a negative reward.
            Assert.InRange(Context.calcuOfflineRwd(), 300, 301);
            SaveData.OffLineTimeStamp = now.AddHours(-3).ToString(CultureInfo.InvariantCulture);
            Assert.Equal(1000, Context.calcuOfflineRwd());
            SaveData.OffLineTimeStamp = now.AddHours(1).ToString(CultureInfo.InvariantCulture);
            Assert.Equal(0, Context.calcuOfflineRwd());
        }
    }
}
