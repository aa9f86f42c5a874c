/*
 * Holds every BookUIData entry in one asset, loaded lazily from "ConfigSets/BookUIDataSet", and
 * filters the entries by BookModel when asked.
 */
using System.Collections.Generic;
using UnityEngine;
using SortBook;
[CreateAssetMenu(fileName = "BookUIDataSet", menuName = "ConfigSets/BookUIDataSet")]
public class BookUIDataSet : ScriptableObject
{
    
    public static BookUIDataSet Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<BookUIDataSet>("ConfigSets/BookUIDataSet");
            }
            return _instance;
        }
    }
    private static BookUIDataSet _instance;

    public List<BookUIData> data;


    public List<BookUIData> GetBooksByMode(BookModel _m)
    {
        // FindAll builds a new list on each call; when no entry has model _m it returns an empty
        // list, not null.
        return data.FindAll(x => x.bookModel == _m);
    }
}
