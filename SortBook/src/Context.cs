/*
 * Holds the current session's level state in static fields, along with the money formulas that
 * depend on it. LoadLevelData fetches the book list for the saved day and reports that day.
 * GetDayData caches one day's BigLevel. GetDifficulty rates a book category and book count from 0
 * to 5 and stores the result as CurLevelDifficulty, which the fee and the combine reward then
 * scale by. CurDayDifficulty reads the cached day, so GetDayData must run first, and it leaves
 * CurLevelDifficulty set to the rating of that day's last level.
 */
using SortBook;
using System.Collections.Generic;
using UnityEngine;

public class Context
{
    private static BookModel curBookModel;
    private static Level curLevel;

    private static List<SortBook.Book> booksData;

    private static BigLevel CurDayData;
    private static int curDay;

    public static void LoadLevelData()
    {
        int day = SaveData.playerData.CurDay;
        SetCurLevelBooksData(SortBook.LevelManager.Instance.GetLevelBookData(day));

        GameCenter.ReportLevel(day);
    }


    public static List<SortBook.Book> GetCurLevelBooksData()
    {
        return booksData;
    }

    /// <summary>
    /// Fetches again only when nothing is cached or a different day is asked for; repeated calls
    /// for the same day return the same object.
    /// </summary>
    internal static BigLevel GetDayData(int day)
    {
        if (CurDayData == null || curDay != day)
        {
            CurDayData = LevelEntities.Instance.GetBigLevel(day);
            curDay = day;
        }
        return CurDayData;
    }

    public static void SetCurLevelBooksData(List<SortBook.Book> _bd)
    {
        booksData = _bd;
    }

    public static Level GetCurLevel()
    {
        return curLevel;
    }

    public static void SetCurLevel(Level _l)
    {
        curLevel = _l;
    }

    public static void SetGameMode(BookModel _m)
    {
        curBookModel = _m;
    }

    public static BookModel GetCurGameMode()
    {
        return curBookModel;
    }


    public static List<string> CurPeopleNames = new List<string>();

    /// <summary>
    /// Categories not listed start at 0. For example, xiaoShuo with 20 books gives 2 + 0.5 * 20 / 5
    /// = 4, and lianHuanHua with 20 books gives 5.5, which floors to 5. Results are clamped to the
    /// range 0 to 5.
    /// </summary>
    public static int GetDifficulty(BookModel _curMode,int group,int totalAmount)
    {
        float difficulty = 0;
        switch (_curMode)
        {
            case BookModel.lianHuanHua:
                difficulty = 3.5f;
                break;
            case BookModel.xieZhen:
                difficulty = 1.5f;
                break;
            case BookModel.gongJu:
            case BookModel.manHua:
                difficulty = 1.5f;
                break;
            case BookModel.waiWen:
                difficulty = 2.5f;
                break;
            case BookModel.wenXian:
                difficulty = 3.5f;
                break;
            case BookModel.ziDian:
                difficulty = 3;
                break;
            case BookModel.diTu:
                difficulty = 3;
                break;
            case BookModel.xiaoShuo:
            case BookModel.manHuaPx:
                difficulty = 2;
                break;
            default:
                break;
        }

        int value = Mathf.Clamp(Mathf.FloorToInt((difficulty + 0.5f*totalAmount/5))
            ,0,5);

        CurLevelDifficulty = value;
        return value;
    }

    public static int CurLevelDifficulty { get; set; }//0~5
    public static int DayTotalMoney { get; set; }
    public static int CombineMoney { get; set; }

    internal static int CurLevelFee()
    {
        return VariabelSet.Instance.Fee * CurLevelDifficulty;
    }

    /// <summary>
    /// The result is add1 times the day's summed difficulty, plus add2, plus a random 0 to 49. Each
    /// factor falls back to its VariabelSet default when no remote setting is found, and the call
    /// overwrites CurLevelDifficulty through CurDayDifficulty.
    /// </summary>
    internal static int GetGovRwd()
    {
        int rand = Random.Range(0, 50);
        string key = RemoteSettingHandler.GovRwdModulus1;
        int add1 = RemoteSettingHandler.GetRemoteSettingINT(key, VariabelSet.Instance.sz_0_10);
        key = RemoteSettingHandler.GovRwdModulus2;
        int add2 = RemoteSettingHandler.GetRemoteSettingINT(key, VariabelSet.Instance.sz_1_200);
        return add1* CurDayDifficulty() + add2 + rand;
    }

    public static int CurLevelGetMoney()
    {
        int ret = 0;
        ret += CombineMoney;
        return ret;
    }

    public static void NextDaySet()
    {
        DayTotalMoney = 0;
    }

    public static void NextLevelSet()
    {
        CombineMoney = 0;
    }

    /// <summary>
    /// Each level's category is taken from its first bookUIData entry.
    /// </summary>
    public static int CurDayDifficulty()
    {
        int difficulty = 0;
        for (int i = 0, count = CurDayData.levels.Count; i < count; i++)
        {
            BookModel bookModel = CurDayData.levels[i].bookUIData[0].bookModel;
            int group = CurDayData.levels[i].bookUIData.Count;
            int totalAmount = CurDayData.levels[i].TotalAmount;
            difficulty += GetDifficulty(bookModel, group, totalAmount);
        }
        return difficulty;
    }

    internal static int NewCombineRwd()
    {
        string key = RemoteSettingHandler.CombineModule;
        int defaultV = VariabelSet.Instance.combime;
        int v = RemoteSettingHandler.GetRemoteSettingINT(key, defaultV);
        return v * CurLevelDifficulty;
    }

    /// <summary>
    /// Seconds elapsed since the saved offline timestamp, times the remote or default rate, rounded
    /// up and clamped to the range 0 to maxV. For example, 3600 s at 0.5 gives 1800 before the cap.
    /// A current time at or before the stamp gives 0.
    /// </summary>
    public static int calcuOfflineRwd()
    {
        System.DateTime now = TimeValidator.Instance.GetRealTime();
        // The stored stamp is parsed with the invariant culture, so it must be in a format that
        // culture reads.
        System.DateTime odt = System.Convert.ToDateTime(SaveData.OffLineTimeStamp, System.Globalization.CultureInfo.InvariantCulture);
        System.TimeSpan span = now - odt;

        int ret = 0;
        if (span > System.TimeSpan.Zero)
        {
            float defa = VariabelSet.Instance.OfflineRwdSpeed;
            float v = RemoteSettingHandler.GetRemoteSettingFLOAT
                (RemoteSettingHandler.OfflineModulus, defa);

            ret = Mathf.CeilToInt((float)span.TotalSeconds * v);
        }

        int sz_max = VariabelSet.Instance.MaxOfflineRwd;
        int maxV = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.OfflineMaxV, sz_max);

        ret = Mathf.Clamp(ret, 0, maxV);

        return ret;
    }
}
