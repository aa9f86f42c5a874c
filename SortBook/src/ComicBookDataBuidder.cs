/*
 * Builds the book list for a level. Each series first gets a fixed minimum number of books, then
 * the remaining books are shared out by random proportions from RandomDistributeScale, and any
 * rounding leftover goes to the first series. For each series it clones the level's style asset,
 * initialises the clone with the series size and creates one NoneOrderedBook per slot with its
 * sprite, ceiling, name and title. Finally, as many distinct books as the level's Reversed value
 * are flipped by setting Reversed to -1.
 */
using SortBook;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ComicBookDataBuidder : BookDataBuilder
{
    public override List< Book> BuidCurLevelBookData(Level _level)
    {
        List<Book> _books = new();
        //Level
        Level level = _level;
        //Total Amount of Books
        int totalBooks = level.TotalAmount;
        //Total Amount of Series
        int _series = level.Groups;
        //Reversed Book Quantity
        int _reversed = level.Reversed;
        //Every Series Minimum Book Amount
        int minBooksPerSeries = minSingleGroupBooksV;
        //Remain Books can distribute Quantity
        int remainBooks = totalBooks - (minBooksPerSeries * _series);
        //Random Generate Scales
        var scales = RandomDistributeScale(_series);
        List<int> bookOfseries = new();
        for (int i = 0; i < _series; i++)
        {
            // Flooring each share keeps the sum at or below remainBooks; for example, scales 0.5,
            // 0.3 and 0.2 with 7 remaining give 3, 2 and 1.
            bookOfseries.Add(Mathf.FloorToInt(scales[i] * remainBooks));
        }
        //Check Books in Series can match Total
        int distributedBooks = 0;
        for (int i = 0; i < _series; i++)
        {
            distributedBooks += bookOfseries[i];
        }
        // The rounding loss goes to the first series; in the example 7 - 6 = 1, so series 0 ends
        // up with 4 extra books.
        int diff = remainBooks - distributedBooks;
        bookOfseries[0] += diff;
        //Assgin data to each series
        for (int i = 0; i < _series; i++)
        {
            //Series Book Prefab
            BookUI _seriesBookUI = level.bookUIData[i].bookUIPrefab;
            //Series Name
            int group = i;
            //Amount of Book this Series
            int seriesBooks = minBooksPerSeries + bookOfseries[i];
            //BookStyle
            BookUIData _uiData = Object.Instantiate(_level.GetBookUIData(i));
            _uiData.init(seriesBooks);


            for (int j = 0; j < seriesBooks; j++)
            {
                //生成uiinfo
                BookUIInfo info = new()
                {
                    style = _uiData.GetSprite( j ,seriesBooks),
                    ceiling = _uiData.GetBookCeiling(),
                    uiNames = _uiData.GetName(j,seriesBooks),
                    uiTitles = _uiData.GetTitle(j,seriesBooks),
                };



                _books.Add(new NoneOrderedBook()
                {

                    Group = group,
                    m_bookSeries = _uiData.bookModel,
                    ID = j,
                    bookObj = _seriesBookUI,
                    Reversed = 1,
                    bookWidth = _seriesBookUI.GetComponent<BoxCollider>().size.x * _seriesBookUI.transform.localScale.x,
                    maxAmount = seriesBooks,
                    uiInfo = info
                });
            }
        }
        //从series里面随机出一定量后将Reversed设置为-1
        var indices = Enumerable.Range(0, _books.Count).ToList();
        // Each draw picks from the indices not yet used and removes the chosen one, so no book is
        // reversed twice.
        for (int i = 0; i < _reversed; i++)
        {
            int index = Random.Range(0, indices.Count);
            _books[indices[ index]].Reversed = -1;
            indices.RemoveAt(index);
        }

        return _books;
    }
}
