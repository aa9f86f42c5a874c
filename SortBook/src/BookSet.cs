/*
 * Holds the book lists for each sorting category as a config asset. The Instance getter loads it
 * from Resources at "ConfigSets/BookSet" on first use and caches it in a static field.
 */
using System.Collections.Generic;
using UnityEngine;
using SortBook;
[CreateAssetMenu(fileName = "BookSet", menuName = "BookSet/BookSet")]
public class BookSet : ScriptableObject
{
    public static BookSet Instance
    {
        get
        {
            // Unity's == treats a destroyed asset as null, so the asset is loaded again if the
            // cached reference is gone.
            if (_instance == null)
            {
                _instance = Resources.Load<BookSet>("ConfigSets/BookSet");
            }
            return _instance;
        }
    }
    private static BookSet _instance;

    public List<BookUI> generalOrderBook;
    //颜色
    public List<BookUI> colorSort;
    //工具书
    public List<BookUI> toolSort;
    //文学
    public List<BookUI> LiteratureSort;
    //参考
    public List<BookUI> referenceSort;
    
    public List<BookUI> dictionarySort;
    
    public List<BookUI> mapManualSort;

    public List<BookUI> fictionSort;
}
