/*
 * Loads a singleton asset of book entries from Resources and turns its two lists into string
 * pools. Entities names and titles are drawn at random by length and removed, so each is handed
 * out once, while Literature names are looked up by first letter and Literature titles are picked
 * at random without removal. ProcessRawData must run before any getter, since it creates the
 * pools.
 */
using System.Collections.Generic;
using UnityEngine;

[ExcelAsset]
public class BookInfoEntities : ScriptableObject
{
    public List<BookInfoEntity> Entities;
    public List<BookInfoEntity> Literature;
    public static BookInfoEntities Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<BookInfoEntities>("ConfigSets/BookInfoEntities");
            }
            return _instance;
        }
    }

    private static BookInfoEntities _instance;
    //原始数据处理
    List<string> names;//姓名
    List<string> literatureName;
    List<string> titlies;
    List<string> literatureTitle;
    
    public void ProcessRawData()
    {
        names = new List<string>();
        titlies = new List<string>();
        literatureName = new List<string>();
        literatureTitle = new List<string>();
        int count = Entities.Count;
        for (int i = 0; i < count; i++)
        {
            names.Add(Entities[i].Name);
            titlies.Add(Entities[i].Title);
        }
        int len = Literature.Count;
        for (int i = 0; i < len; i++)
        {
            literatureName.Add(Literature[i].Name);
            literatureTitle.Add(Literature[i].Title);
        }

    }

    public string GetNameByCount(int count)
    {
        // At least one unused entry with exactly count characters must remain, or tp[ran] throws;
        // Remove takes out only one copy of a duplicate.
        List<string> tp = names.FindAll(x => x.Length == count);
        int ran = Random.Range(0, tp.Count);
        names.Remove(tp[ran]);
        return tp[ran];
    }

    public string GetTitleByCount(int count)
    {
        List<string> tp = titlies.FindAll(x => x.Length == count);
        int ran = Random.Range(0, tp.Count);
        titlies.Remove(tp[ran]);
        return tp[ran];
    }
    public string GetNameByID(int ID)
    {
        // Index comes from the uppercased first letter, e.g. "carol" gives 'C' - 'A' = 2; null
        // when none matches.
        return literatureName.Find(x => char.ToUpper(x[0]) - 'A' == ID);
    }
    public string GetTitleRandom()
    {
        return literatureTitle[Random.Range(0, literatureTitle.Count)];
    }
    
}
