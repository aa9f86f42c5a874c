/*
 * Gives the level data for a day. Days covered by the authored BigLevels get their entry by Index.
 * Later days, and every day in test mode, get a level generated from BookUIDataSet with a
 * System.Random seeded from the save. The first access through Instance numbers the big levels and
 * their small levels from 1. GetBigLevel looks up by those numbers, so entries reached without
 * going through Instance keep their serialized indices. The generated level is cached for its day.
 */
using System.Collections.Generic;
using UnityEngine;
using SortBook;
[CreateAssetMenu(fileName = "LevelEntities", menuName = "ConfigSets/LevelEntities")]
public class LevelEntities : ScriptableObject
{
    public static LevelEntities Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<LevelEntities>("ConfigSets/LevelEntities");
                int bigLenght = _instance.BigLevels.Count;
                int bigIndex = 1;
                //赋值
                for (int i = 0; i < bigLenght; i++)
                {
                    // The numbering is 1-based and follows list order: the third BigLevel gets
                    // Index 3, and its levels get 1, 2, 3 and so on.
                    _instance.BigLevels[i].Index = bigIndex;
                    int smallLength = _instance.BigLevels[i].levels.Count;
                    int smallIndex = 1;
                    for (int k = 0; k < smallLength; k++)
                    {
                        _instance.BigLevels[i].levels[k].index = smallIndex;
                        smallIndex++;
                    }
                    bigIndex++;
                }

            }
            return _instance;
        }
    }

    public List<BigLevel> BigLevels;

    private static LevelEntities _instance;

    #region  随机关卡内容
    /// <summary>
    /// Remembers the day that the cached generated level was built for.
    /// </summary>
    struct CurRandomBigLevel
    {
        public int day;
        public BigLevel curRandomConfig;
    }
    /// <summary>
    /// This cache sits on the asset instance and lasts as long as the asset stays loaded.
    /// </summary>
    CurRandomBigLevel curRanBigLevel;

    public BigLevel GetBigLevel(int lv)
    {
        if (RandomConfig(lv))
        {
            return getRandomConfig(lv);
        }
        // Returns null when no authored level has Index lv.
        return BigLevels.Find(x => x.Index == lv);
    }

    private BigLevel getRandomConfig(int day)
    {
        // The cache is rebuilt only for a later day than the cached one; asking for the same day
        // or an earlier one returns the level already cached.
        if (curRanBigLevel.curRandomConfig == null || curRanBigLevel.day < day)
        {
            if (!GameMainLoop.Instance.TestLevel)
            {
                curRanBigLevel.curRandomConfig = genRandomBigLevel(day);
            }
            else
            {
                curRanBigLevel.curRandomConfig = getBigLevelInOrder(day);
            }
        }
        return curRanBigLevel.curRandomConfig;

    }

    //按顺序生成测试关卡
    BigLevel getBigLevelInOrder(int day)
    {
        List<BookUIData> config= BookUIDataSet.Instance.data;
        // Seeding with the saved seed makes the same seed and the same data rebuild the same
        // level.
        System.Random r = new System.Random(SaveData.GetPreviousSeed());
        BigLevel bigLevel = new BigLevel();
        List<Level> levels = new List<Level>();
        //选五组数据
        List<BookUIData> choosed = new List<BookUIData>();
        // Test mode takes five entries in a row per day: day 2 uses data indices 5..9, so data
        // needs at least day*5 entries.
        int firstIndex = (day - 1) * 5;
        for(int i = firstIndex;i < firstIndex + 5; i++)
        {
            choosed.Add(config[i]);
        }
        //数量，逆序率，类型，配置数据
        for (int i = 0; i < 5; i++)
        {
            Level level = new Level();
            //存储书籍
            List<BookUIData> uiDatas = new List<BookUIData>();
            FillLevelBooksData(BookUIDataSet.Instance.GetBooksByMode(choosed[i].bookModel), choosed[i], uiDatas, r);
            level.bookUIData = uiDatas;
            level.index = i + 1;
            // Next excludes its upper bound, hence the +1: a MinCount of 6 and a MaxCount of 9
            // gives 6..9 books.
            level.TotalAmount = r.Next(choosed[i].MinCount, choosed[i].MaxCount + 1);
            // Reversed is the floor of count times ratio: 7 books at a ratio of 0.3 gives
            // FloorToInt(2.1) = 2.
            level.Reversed = Mathf.FloorToInt(level.TotalAmount * choosed[i].Reversed);
            levels.Add(level);
        }
       
        bigLevel.levels = levels;
        bigLevel.Index = day;
        return bigLevel;
    }

    /// <summary>
    /// 随机生成一组关卡数据
    /// </summary>
    BigLevel genRandomBigLevel(int day)
    {
        // Uses the same seed source as the test path, so one seed always rebuilds the same level.
        System.Random r = new System.Random(SaveData.GetPreviousSeed());
        BigLevel bigLevel = new BigLevel();
        List<Level> levels = new List<Level>();
        //大关包含几种书类型，随机商品，普通书，名著名画
        int typeCount = r.Next(3, 6);
        BookUIDataSet dataSet = BookUIDataSet.Instance;
        //随机种类
        var randomData = Helper.RandomFromList(dataSet.data, typeCount, r);

        for (int i = 0; i < typeCount; i++)
        {
            Level level = new Level();
            //存储书籍
            List<BookUIData> uiDatas = new List<BookUIData>();
            FillLevelBooksData(dataSet.GetBooksByMode(randomData[i].bookModel), randomData[i], uiDatas, r);
            level.bookUIData = uiDatas;
            level.index = i + 1;
            level.TotalAmount = r.Next(randomData[i].MinCount, randomData[i].MaxCount + 1);
            level.Reversed = Mathf.FloorToInt(level.TotalAmount * randomData[i].Reversed);
            levels.Add(level);
        }
        bigLevel.levels = levels;
        bigLevel.Index = day;
        return bigLevel;
    }
    /// <summary>
    /// 是否需要随机关卡
    /// </summary>
    bool RandomConfig(int day)
    {
        // Authored levels cover days 1..BigLevels.Count; any later day, and every day in test
        // mode, takes the generated path.
        return day > BigLevels.Count|| GameMainLoop.Instance.TestLevel;
    }

    /// <summary>
    /// 填充随机关卡内容
    /// </summary>
    private void FillLevelBooksData(List<BookUIData> ori, BookUIData choosed, List<BookUIData> books, System.Random r)
    {
        // ct stays 0 for the other models, but those models reach the default branch, which does
        // not read it.
        int ct = 0;
        switch (choosed.bookModel)
        {
            case BookModel.xiaoShuo:
            case BookModel.manHuaPx:
                // xiaoShuo and manHuaPx draw 1..3 books of their model, and manHua draws 2..3,
                // since Next excludes its upper bound.
                ct = r.Next(1, 4);
                break;
            case BookModel.manHua:
                ct = r.Next(2, 4);
                break;
        }//漫画
        switch (choosed.bookModel)
        {
            case BookModel.manHua:
            case BookModel.xiaoShuo:
            case BookModel.manHuaPx:
                // The books are drawn from ori, the entries that share the chosen entry's model,
                // so the chosen entry itself may or may not be among them.
                books.AddRange(Helper.RandomFromList(ori, ct, r));
                break;
            default:
                // Every other model stores only the chosen entry, so its level has one BookUIData.
                books.Add(choosed);
                break;
        }
    }
    #endregion
}

[System.Serializable]
public class BigLevel
{
    [HideInInspector]
    public int Index;
    public List<Level> levels;

    public Level GetLevel(int smallLevel)
    {
        // The lower bound is 1 and the upper bound is the value itself, so 0 or a negative number
        // becomes 1 and anything above 1 is left as it is.
        smallLevel = Mathf.Clamp(smallLevel, 1, smallLevel);
        // Find returns null when no level has that index.
        return levels.Find(x => x.index == smallLevel);
    }
}

[System.Serializable]
public class Level
{
    [HideInInspector]
    public int index;
    public List<BookUIData> bookUIData;
    public int TotalAmount;
    public int Reversed;
    /// <summary>
    /// For gongJu and xieZhen, this counts groups of three and adds one only for a remainder of 2:
    /// 8 books gives 2 + 1 = 3, and 7 books gives 2. For any other model there is one group per
    /// BookUIData.
    /// </summary>
    public int Groups
    {
        get
        {
            // Only the first entry decides the model, and bookUIData must not be empty.
            if (bookUIData[0].bookModel == BookModel.gongJu || bookUIData[0].bookModel == BookModel.xieZhen)
            {
                int rtn = TotalAmount / 3;
                if (TotalAmount % 3 == 2)
                {
                    rtn += 1;
                }
                return rtn;
            }
            else
            {
                return bookUIData.Count;
            }
        }
    }

    public BookUIData GetBookUIData(int group)
    {
        // group is a 0-based index into bookUIData, unlike the 1-based level index.
        return bookUIData[group];
    }
}
