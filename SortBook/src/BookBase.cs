/*
 * Builds the list of Book records for one level from its Level settings, with one builder class
 * per book category. The base builder gives every group a minimum number of books and splits the
 * rest by random cut points. It then asks a copy of each group's BookUIData for sprites, names and
 * titles, and finally flips a random set of distinct books to Reversed = -1. The fiction and map
 * builders follow the same path with extra per-book info. The album and tool builders instead cut
 * the total into numbered sets of three with a short tail. The jigsaw builder slices one texture
 * into sprites and instantiates a hidden scene object per piece. Builders with empty bodies use
 * the base behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SortBook;
using UnityEngine;

public abstract class BookDataBuilder
{
    protected readonly int minSingleGroupBooksV = 3;
    /// <summary>
    /// Preconditions: Groups is at least 1, since group 0 absorbs the rounding remainder;
    /// level.bookUIData has at least Groups entries; TotalAmount is at least 3 per group; and
    /// Reversed is at most the number of books built, because each reversal removes one index from
    /// the candidate list.
    /// </summary>
    public virtual List<SortBook.Book> BuidCurLevelBookData(Level _level)
    {
        List<SortBook.Book> retV = new List<SortBook.Book>();
        Level level = _level;
        int totalAmount = level.TotalAmount;
        int group = level.Groups;
        int reversed = level.Reversed;

        int minBookV = minSingleGroupBooksV;//3

        // Books left after every group gets its minimum of 3. For example, 20 books in 3 groups
        // leaves 20 - 9 = 11 to share out.
        int partAmount = totalAmount - minBookV * group;

        float[] ratio = RandomDistributeScale(group);
        List<int> groupDistribution = new List<int>();//第一本书的数量可能出现比较大的偏差，直接作为salt书来进行一部分补偿

        for (int i = 0; i < group; i++)
        {
            // Continuing the example, ratios 0.5, 0.3 and 0.2 of 11 floor to 5, 3 and 2, which
            // total 10.
            groupDistribution.Add(Mathf.FloorToInt(ratio[i] * partAmount));
        }
        int distritributionTotalV = 0;
        for (int i = 0; i < group; i++)
        {
            distritributionTotalV += groupDistribution[i];
        }
        // Flooring can drop up to one book per group, so the shortfall (11 - 10 = 1 here) goes to
        // group 0. The groups then total exactly partAmount, and the final sizes are 9, 6 and 5,
        // summing to 20.
        int lastDValue = partAmount - distritributionTotalV;
        groupDistribution[0] += lastDValue;

        for (int i = 0; i < group; i++)
        {
            // The prefab comes from the level's own entry, while the text and sprites come from
            // the copy made below.
            BookUI currentGroupUIPrefab = level.bookUIData[i].bookUIPrefab;
            int CurGroupID = i;
            int currentAmount = minBookV + groupDistribution[i];
            // Instantiate copies the data object, so init(currentAmount) and later calls change
            // only this copy and leave the asset held by the Level untouched.
            BookUIData bookUIData = UnityEngine.Object.Instantiate(_level.GetBookUIData(i));
            bookUIData.init(currentAmount);
            for (int j = 0; j < currentAmount; j++)
            {
                SortBook.BookUIInfo info = new BookUIInfo();
                info.style = bookUIData.GetSprite(j, currentAmount);
                info.ceiling = bookUIData.GetBookCeiling();
                info.uiNames = bookUIData.GetName(j, currentAmount);
                info.uiTitles = bookUIData.GetTitle(j, currentAmount);
                // ID is the book's index within its group, maxAmount is the group size, and
                // bookWidth is the prefab collider's x size times the prefab's local x scale.
                // Reversed starts at 1 for every book.
                retV.Add(new Book
                {
                    Group = CurGroupID,
                    m_bookSeries = bookUIData.bookModel,
                    ID = j,
                    bookObj = currentGroupUIPrefab,
                    Reversed = 1,
                    bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                    maxAmount = currentAmount,
                    uiInfo = info
                });


            }
        }


        //方向调整
        List<int> listReversedID = Enumerable.Range(0, retV.Count).ToList();
        // Draws indices without replacement, so exactly Reversed distinct books become -1. For
        // example, Reversed = 2 on 20 books picks two different books even if the random values
        // repeat.
        for (int i = 0; i < reversed; i++)
        {
            int rdValue = UnityEngine.Random.Range(0, listReversedID.Count);
            retV[listReversedID[rdValue]].Reversed = -1;
            listReversedID.RemoveAt(rdValue);
        }


        return retV;

    }

    /// <summary>
    /// Splits the range 0 to 1 into amount random pieces. It adds amount - 1 random cut points plus
    /// 0 and 1, sorts them, and takes the gaps between neighbours. For example, amount 3 with cuts
    /// 0.7 and 0.2 sorts to 0, 0.2, 0.7, 1 and gives 0.2, 0.5, 0.3. An amount of 1 (or 0) returns
    /// the single ratio 1.
    /// </summary>
    protected float[] RandomDistributeScale(int amount)
    {
        List<float> cutPoints = new List<float>();

        for (int i = 0; i < amount - 1; ++i)
        {
            cutPoints.Add(UnityEngine.Random.Range(0f, 1f));
        }

        cutPoints.Add(0);
        cutPoints.Add(1);

        cutPoints.Sort();

        List<float> ratios = new List<float>();
        for (int i = 0; i < cutPoints.Count - 1; ++i)
        {
            ratios.Add(cutPoints[i + 1] - cutPoints[i]);
        }
        return ratios.ToArray();
    }

    /// <summary>
    /// Packs the four display values into a new BookUIInfo.
    /// </summary>
    protected BookUIInfo builBookInfo(string name, string title, Sprite _style, Sprite _ceiling)
    {
        return new SortBook.BookUIInfo
        {
            uiNames = name,
            uiTitles = title,
            style = _style,
            ceiling = _ceiling,
        };
    }
}

/// <summary>
/// Same distribution and reversal as the base builder; each book's info also carries the group's
/// numberType.
/// </summary>
public class FictionBookDataBuilder : BookDataBuilder
{
    public override List<Book> BuidCurLevelBookData(Level _level)
    {
        List<SortBook.Book> retV = new List<SortBook.Book>();
        Level level = _level;
        int totalAmount = level.TotalAmount;
        int group = level.Groups;
        int reversed = level.Reversed;

        int minBookV = minSingleGroupBooksV;

        int partAmount = totalAmount - minBookV * group;

        float[] ratio = RandomDistributeScale(group);
        List<int> groupDistribution = new List<int>();//第一本书的数量可能出现比较大的偏差，直接作为salt书来进行一部分补偿

        for (int i = 0; i < group; i++)
        {
            groupDistribution.Add(Mathf.FloorToInt(ratio[i] * partAmount));
        }
        int distritributionTotalV = 0;
        for (int i = 0; i < group; i++)
        {
            distritributionTotalV += groupDistribution[i];
        }
        int lastDValue = partAmount - distritributionTotalV;
        groupDistribution[0] += lastDValue;

        for (int i = 0; i < group; i++)
        {
            BookUI currentGroupUIPrefab = level.bookUIData[i].bookUIPrefab;
            int CurGroupID = i;
            int currentAmount = minBookV + groupDistribution[i];
            // The cast throws InvalidCastException unless the level's entry for this group is a
            // FictionBookData.
            FictionBookData bookUIData = (FictionBookData)UnityEngine.Object.Instantiate(_level.GetBookUIData(i));
            bookUIData.init(currentAmount);
            for (int j = 0; j < currentAmount; j++)
            {
                SortBook.BookUIInfo info = new BookUIInfo();
                info.style = bookUIData.GetSprite(j, currentAmount);
                info.ceiling = bookUIData.GetBookCeiling();
                info.uiNames = bookUIData.GetName(j, currentAmount);
                info.uiTitles = bookUIData.GetTitle(j, currentAmount);
                // Every book in a group receives a new FictionBookInfo with the same numberType,
                // read from that group's copied data.
                info.fictionBookInfo = new FictionBookInfo() { numberType = bookUIData.numberType };
                retV.Add(new Book
                {
                    Group = CurGroupID,
                    m_bookSeries = bookUIData.bookModel,
                    ID = j,
                    bookObj = currentGroupUIPrefab,
                    Reversed = 1,
                    bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                    maxAmount = currentAmount,
                    uiInfo = info
                });


            }
        }


        //方向调整
        List<int> listReversedID = Enumerable.Range(0, retV.Count).ToList();
        for (int i = 0; i < reversed; i++)
        {
            int rdValue = UnityEngine.Random.Range(0, listReversedID.Count);
            retV[listReversedID[rdValue]].Reversed = -1;
            listReversedID.RemoveAt(rdValue);
        }


        return retV;
    }
}

/// <summary>
/// Uses the base builder unchanged.
/// </summary>
public class EnBookDataBuilder : BookDataBuilder
{

}

/// <summary>
/// Uses the base builder unchanged.
/// </summary>
public class ReferenceBookDataBuilder : BookDataBuilder
{

}

/// <summary>
/// Ignores Groups and uses only the level's first bookUIData entry. Books are dealt in numbered
/// sets of three that share one AlbumBookInfo and one Number. A remainder of 2 forms its own pair
/// set, and a remainder of 1 becomes a fourth book in the last set. For example, 11 books give sets
/// 0, 1 and 2 plus a pair numbered 3, while 10 books give three sets where set 2 gains a book with
/// ID 3.
/// </summary>
public class AlbumBookDataBuilder : BookDataBuilder
{
    public override List<Book> BuidCurLevelBookData(Level _level)
    {
        List<SortBook.Book> retV = new List<SortBook.Book>();
        Level level = _level;
        int threeBooksV = 3;
        int totalAmount = level.TotalAmount;
        int group = level.Groups;
        int reversed = level.Reversed;

        BookUI currentGroupUIPrefab = level.bookUIData[0].bookUIPrefab;
        int CurGroupID = 0;


        AlbumBookData bookUIData = (AlbumBookData)UnityEngine.Object.Instantiate(_level.bookUIData[0]);
        bookUIData.init(totalAmount);

        int AlbumNum = 0;
        // Each pass consumes exactly three books, so the loop leaves a remainder of 0, 1 or 2 for
        // the branches below.
        while (totalAmount > 2)
        {
            SortBook.AlbumBookInfo info = new AlbumBookInfo();
            // The style is the same for every set, while name, title and top colour vary with
            // AlbumNum.
            info.style = bookUIData.GetSprite(0, 0);
            info.ceiling = bookUIData.GetBookCeiling();
            info.uiNames = bookUIData.GetName(AlbumNum, 0);
            info.uiTitles = bookUIData.GetTitle(AlbumNum, 0);
            info.topColor = bookUIData.GetTopColor(AlbumNum);
            for (int i = 0; i < threeBooksV; i++)
            {
                // ID is the position within the set (0 to 2) and Number identifies the set; Group
                // keeps its default.
                retV.Add(new NoneOrderedBook
                {
                    m_bookSeries = BookModel.xieZhen,
                    ID = i,
                    Number = AlbumNum,
                    bookObj = currentGroupUIPrefab,
                    Reversed = 1,
                    bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                    uiInfo = info
                });
                totalAmount -= 1;
            }
            AlbumNum += 1;
        }

        if (totalAmount == 2)
        {
            SortBook.AlbumBookInfo info = new AlbumBookInfo();
            info.style = bookUIData.GetSprite(0, 0);
            info.ceiling = bookUIData.GetBookCeiling();
            info.uiNames = bookUIData.GetName(AlbumNum, 0);
            info.uiTitles = bookUIData.GetTitle(AlbumNum, 0);
            info.topColor = bookUIData.GetTopColor(AlbumNum);
            for (int i = 0; i < 2; i++)
            {
                retV.Add(new NoneOrderedBook
                {
                    m_bookSeries = BookModel.xieZhen,
                    ID = i,
                    Number = AlbumNum,
                    bookObj = currentGroupUIPrefab,
                    Reversed = 1,
                    bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                    uiInfo = info
                });
            }
        }
        else if (totalAmount == 1)
        {
            // A remainder of 1 needs at least one earlier set, since Last() throws on an empty
            // list. The extra book reuses that set's Number and info object and takes the next ID.
            Book lastOne = retV.Last();
            retV.Add(new NoneOrderedBook
            {
                m_bookSeries = BookModel.xieZhen,
                ID = lastOne.ID + 1,
                Number = lastOne.Number,
                bookObj = currentGroupUIPrefab,
                Reversed = 1,
                bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                uiInfo = lastOne.uiInfo
            });
        }

        //方向调整
        List<int> listReversedID = Enumerable.Range(0, retV.Count).ToList();
        for (int i = 0; i < reversed; i++)
        {
            int rdValue = UnityEngine.Random.Range(0, listReversedID.Count);
            retV[listReversedID[rdValue]].Reversed = -1;
            listReversedID.RemoveAt(rdValue);
        }
        return retV;
    }
}

/// <summary>
/// Slices one texture from the level's first bookUIData entry into piece sprites and gives each
/// book its own scene object instead of a shared prefab.
/// </summary>
public class JigSawBookDataBuilder : BookDataBuilder
{
    public override List<Book> BuidCurLevelBookData(Level _level)
    {
        List<SortBook.Book> retV = new List<SortBook.Book>();

        JigsawBookData bookUIData = (JigsawBookData)UnityEngine.Object.Instantiate(_level.bookUIData[0]);
        bookUIData.init(_level.TotalAmount);
        int oneDemension = bookUIData.Width;

        Texture2D tex = bookUIData.GetTexture2D(0, 0);


        // TotalAmount is passed by ref. The loop and the reversal below read _level.TotalAmount
        // after this call, so the value left by GenSprites sets the book count, and jigSawSprites
        // must hold at least that many sprites.
        List<Sprite> jigSawSprites = Singleton<SpriteCreater>.Instance.
            GenSprites(tex, ref _level.TotalAmount, oneDemension);

        BookUI currentGroupUIPrefab = bookUIData.bookUIPrefab;

        for (int i = 0; i < _level.TotalAmount; i++)
        {
            // Each piece is a separate inactive instance parented under JigSawBooksContainner,
            // which must already have run Awake so that its Instance is set. This lets the
            // container's Clear destroy the pieces later.
            JigsawBookUI jigsawBookUI = (JigsawBookUI)UnityEngine.Object.Instantiate(currentGroupUIPrefab);

            jigsawBookUI.InitializeGameObj(oneDemension);
            jigsawBookUI.gameObject.SetActive(false);
            JigSawBooksContainner.Instance.Add(jigsawBookUI.gameObject);//add
            jigsawBookUI.gameObject.name = "JigSawPrefabCloned";
            BookUIInfo info = new BookUIInfo();
            info.uiNames = bookUIData.GetName(i, 0);
            info.uiTitles = bookUIData.GetTitle(i, 0);

            jigsawBookUI.SetSprite(jigSawSprites[i]);
            // bookWidth is the piece dimension divided by 100; for example, a Width of 150 gives
            // 1.5.
            retV.Add(new Book
            {
                m_bookSeries = BookModel.lianHuanHua,
                ID = i,
                bookObj = jigsawBookUI,
                Reversed = 1,
                bookWidth = oneDemension / 100f,
                uiInfo = info,
            });
        }

        //方向调整
        List<int> listReversedID = Enumerable.Range(0, retV.Count).ToList();
        for (int i = 0; i < _level.Reversed; i++)
        {
            int rdValue = UnityEngine.Random.Range(0, listReversedID.Count);
            retV[listReversedID[rdValue]].Reversed = -1;
            listReversedID.RemoveAt(rdValue);
        }

        return retV;
    }
}

/// <summary>
/// Works like the base builder but clamps Groups to 1 or 2 and gives each group a minimum of 5
/// books. For example, 17 books in 2 groups leaves 7 to split.
/// </summary>
public class MapBookDataBuilder : BookDataBuilder
{
    public override List<Book> BuidCurLevelBookData(Level _level)
    {
        List<SortBook.Book> retV = new List<SortBook.Book>();
        Level level = _level;
        int totalAmount = level.TotalAmount;
        int group = level.Groups;
        group = Mathf.Clamp(group, 1, 2);
        int reversed = level.Reversed;

        int minBookV = 5;
        int partAmount = totalAmount - minBookV * group;

        float[] ratio = RandomDistributeScale(group);
        List<int> groupDistribution = new List<int>();//第一本书的数量可能出现比较大的偏差，直接作为salt书来进行一部分补偿

        for (int i = 0; i < group; i++)
        {
            groupDistribution.Add(Mathf.FloorToInt(ratio[i] * partAmount));
        }
        int distritributionTotalV = 0;
        for (int i = 0; i < group; i++)
        {
            distritributionTotalV += groupDistribution[i];
        }
        int lastDValue = partAmount - distritributionTotalV;
        groupDistribution[0] += lastDValue;

        for (int i = 0; i < group; i++)
        {
            BookUI currentGroupUIPrefab = level.bookUIData[i].bookUIPrefab;
            int CurGroupID = i;
            int currentAmount = minBookV + groupDistribution[i];
            // Unlike the base and fiction builders, the copy here is used without an init call.
            MapBookUIData bookUIData = (MapBookUIData)UnityEngine.Object.Instantiate(_level.GetBookUIData(i));
            for (int j = 0; j < currentAmount; j++)
            {
                // MapBookInfo adds an icon chosen by the book's index j.
                SortBook.BookUIInfo info = new MapBookInfo
                {
                    style = bookUIData.GetSprite(j, currentAmount),
                    ceiling = bookUIData.GetBookCeiling(),
                    uiNames = bookUIData.GetName(j, currentAmount),
                    uiTitles = bookUIData.GetTitle(j, currentAmount),
                    icon = bookUIData.GetIcon(j)
                };
                retV.Add(new Book
                {
                    Group = CurGroupID,
                    m_bookSeries = bookUIData.bookModel,
                    ID = j,
                    bookObj = currentGroupUIPrefab,
                    Reversed = 1,
                    bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                    maxAmount = currentAmount,
                    uiInfo = info
                });
            }
        }
        //方向调整
        List<int> listReversedID = Enumerable.Range(0, retV.Count).ToList();
        for (int i = 0; i < reversed; i++)
        {
            int rdValue = UnityEngine.Random.Range(0, listReversedID.Count);
            retV[listReversedID[rdValue]].Reversed = -1;
            listReversedID.RemoveAt(rdValue);
        }
        return retV;

    }
}

/// <summary>
/// Uses the base builder unchanged.
/// </summary>
public class DicBookDataBuilder : BookDataBuilder
{

}

/// <summary>
/// Same set-of-three dealing as the album builder, with ToolBookInfo values that add an icon per
/// set. The data copy is used without an init call.
/// </summary>
public class TooBookDataBuilder : BookDataBuilder
{
    public override List<Book> BuidCurLevelBookData(Level _level)
    {
        List<SortBook.Book> retV = new List<SortBook.Book>();
        Level level = _level;
        int threeBooksV = 3;
        int totalAmount = level.TotalAmount;
        int group = level.Groups;
        int reversed = level.Reversed;

        BookUI currentGroupUIPrefab = level.bookUIData[0].bookUIPrefab;
        int CurGroupID = 0;
        ToolBookData bookUIData = (ToolBookData)UnityEngine.Object.Instantiate(_level.bookUIData[0]);
        int AlbumNum = 0;

        while (totalAmount > 2)
        {
            SortBook.ToolBookInfo info = new ToolBookInfo();
            info.style = bookUIData.GetSprite(0, 0);
            info.ceiling = bookUIData.GetBookCeiling();
            info.uiNames = bookUIData.GetName(AlbumNum, 0);
            info.uiTitles = bookUIData.GetTitle(AlbumNum, 0);
            info.topColor = bookUIData.GetTopColor(AlbumNum);
            info.icon = bookUIData.GetIcon(AlbumNum);
            for (int i = 0; i < threeBooksV; i++)
            {
                retV.Add(new NoneOrderedBook
                {
                    m_bookSeries = BookModel.xieZhen,
                    ID = i,
                    Number = AlbumNum,
                    bookObj = currentGroupUIPrefab,
                    Reversed = 1,
                    bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                    uiInfo = info
                });
                totalAmount -= 1;
            }
            AlbumNum += 1;
        }

        if (totalAmount == 2)
        {
            SortBook.ToolBookInfo info = new ToolBookInfo();
            info.style = bookUIData.GetSprite(0, 0);
            info.ceiling = bookUIData.GetBookCeiling();
            info.uiNames = bookUIData.GetName(AlbumNum, 0);
            info.uiTitles = bookUIData.GetTitle(AlbumNum, 0);
            info.topColor = bookUIData.GetTopColor(AlbumNum);
            // Reads the top colour for the set again, with the same AlbumNum.
            info.topColor = bookUIData.GetTopColor(AlbumNum);
            info.icon = bookUIData.GetIcon(AlbumNum);
            for (int i = 0; i < 2; i++)
            {
                retV.Add(new NoneOrderedBook
                {
                    m_bookSeries = BookModel.xieZhen,
                    ID = i,
                    Number = AlbumNum,
                    bookObj = currentGroupUIPrefab,
                    Reversed = 1,
                    bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                    uiInfo = info
                });
            }
        }
        else if (totalAmount == 1)
        {
            Book lastOne = retV.Last();
            retV.Add(new NoneOrderedBook
            {
                m_bookSeries = BookModel.xieZhen,
                ID = lastOne.ID + 1,
                Number = lastOne.Number,
                bookObj = currentGroupUIPrefab,
                Reversed = 1,
                bookWidth = currentGroupUIPrefab.GetComponent<BoxCollider>().size.x * currentGroupUIPrefab.transform.localScale.x,
                uiInfo = lastOne.uiInfo
            });
        }

        //方向调整
        List<int> listReversedID = Enumerable.Range(0, retV.Count).ToList();
        for (int i = 0; i < reversed; i++)
        {
            int rdValue = UnityEngine.Random.Range(0, listReversedID.Count);
            retV[listReversedID[rdValue]].Reversed = -1;
            listReversedID.RemoveAt(rdValue);
        }
        return retV;
    }
}
