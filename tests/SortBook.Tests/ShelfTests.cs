/*
 * Puts a hand-built list of books onto a BookCaseManager through its private books field, picks up
 * the run at an index and reads that run back from the OnFindChoosedGroup event. The run tests
 * show which neighbours join a run. The drag tests first pick a run up, then ask the manager for
 * the nearest run on one side, which both returns that run and reorders the shelf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>Runs of books on the shelf that BookCaseManager holds, and the reordering a drag past a neighbour makes.</summary>
    public class ShelfTests : World
    {
        readonly BookCaseManager manager;
        List<Book> pickedUp;

        public ShelfTests()
        {
            manager = new GameObject("BookCase").AddComponent<BookCaseManager>();
            // PickUpGroup reports the run through this event, and PickUp reads it straight after
            // the call.
            manager.OnFindChoosedGroup += (group, chosen) => pickedUp = group;
        }

        /// <summary>
        /// By default a book stands upright (reversed 1), in group 0 of the xiaoShuo series.
        /// </summary>
        static Book B(int id, int group = 0, int reversed = 1, BookModel series = BookModel.xiaoShuo, int number = 0)
            => new Book { ID = id, Group = group, Reversed = reversed, m_bookSeries = series, Number = number, name = "b" + id };

        static NoneOrderedBook N(int id, int number, int reversed = 1)
            => new NoneOrderedBook { ID = id, Number = number, Reversed = reversed, m_bookSeries = BookModel.gongJu };

        void Shelf(params Book[] books)
            => typeof(BookCaseManager).GetField("books", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, books.ToList());

        List<int> PickUp(int index)
        {
            manager.PickUpGroup(index);
            return pickedUp.Select(b => b.ID).ToList();
        }

        [Fact]
        public void ConsecutiveIdsOfOneSeriesAndGroupArePickedUpAsOneRun()
        {
            Shelf(B(7), B(1), B(2), B(3), B(9));
            // Picking the middle book gives the whole run in both directions: ids 1, 2 and 3 join,
            // while 7 and 9 do not follow on.
            Assert.Equal(new[] { 1, 2, 3 }, PickUp(2));
            Assert.Equal(new[] { 7 }, PickUp(0));
        }

        [Fact]
        public void AGapAnotherGroupAnotherSeriesOrAReversedBookBreaksTheRun()
        {
            // Each pair of neighbours differs in one way: 1 to 3 skips an id, 3 to 4 changes
            // group, 5 to 6 changes series, and 7 is turned round.
            Shelf(B(1), B(3), B(4, group: 1), B(5, group: 1), B(6, group: 1, series: BookModel.manHua), B(7, group: 1, reversed: -1), B(8, group: 1));
            Assert.Equal(new[] { 1 }, PickUp(0));
            Assert.Equal(new[] { 3 }, PickUp(1));
            Assert.Equal(new[] { 4, 5 }, PickUp(3));
            Assert.Equal(new[] { 6 }, PickUp(4));
            Assert.Equal(new[] { 7 }, PickUp(5));
            Assert.Equal(new[] { 8 }, PickUp(6));
        }

        [Fact]
        public void UnorderedBooksJoinOnEqualNumberWhenBothStandUpright()
        {
            Shelf(N(10, 2), N(11, 2), N(12, 2), N(13, 5), N(14, 5, reversed: -1));
            // Unordered books join on an equal Number rather than consecutive ids, so 10, 11 and
            // 12 with number 2 form a run, while 14 is turned round and stays apart from 13.
            Assert.Equal(new[] { 10, 11, 12 }, PickUp(1));
            Assert.Equal(new[] { 13 }, PickUp(3));
            Assert.True(manager.Books[0].IfContinuousRight());
            Assert.True(manager.Books[2].IfNotContinuous());
            Assert.True(manager.Books[3].IfNotContinuous());
        }

        [Fact]
        public void DraggingARunLeftSwapsItPastTheNeighbouringRun()
        {
            Shelf(B(20, group: 5), B(1), B(2), B(8), B(9), B(30, group: 6));
            PickUp(3);
            List<Book> passed = manager.GetNeastGroupOnLeft();
            // The passed run comes back nearest-first, 2 before 1, and the picked run 8, 9 now
            // stands before it. The grid count stays at six.
            Assert.Equal(new[] { 2, 1 }, passed.Select(b => b.ID));
            Assert.Equal(new[] { 20, 8, 9, 1, 2, 30 }, manager.Books.Select(b => b.ID));
            Assert.Equal(6, manager.Grids.Count);
        }

        [Fact]
        public void DraggingARunRightSwapsItPastTheNeighbouringRun()
        {
            Shelf(B(20, group: 5), B(8), B(9), B(1), B(2), B(30, group: 6));
            PickUp(1);
            List<Book> passed = manager.GetNeastGroupOnRight();
            // Moving right, 8, 9 passes over 1, 2, which comes back in shelf order.
            Assert.Equal(new[] { 1, 2 }, passed.Select(b => b.ID));
            Assert.Equal(new[] { 20, 1, 2, 8, 9, 30 }, manager.Books.Select(b => b.ID));
        }
    }
}
