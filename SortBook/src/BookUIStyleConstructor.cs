/*
 * Hands out names and titles, in array order, to book views that implement IHasNameBook or
 * IHasTitleBook. Names and titles each keep their own counter, which moves on only when a book
 * takes a value. Once a counter passes the end of its array, the first entry is reused, and an
 * empty array gives an empty string. Every value goes through AddNewLine before it is set.
 */
using UnityEngine;

using SortBook;

public class BookUIStyleConstructor 
{
    private string[] names;
    private string[] titles;
    int getNameTimes = 0;
    int getTitleTimes = 0;

    public BookUIStyleConstructor(string[] _names, string[] _titles)
    {
        names = _names;
        titles = _titles;
    }
    public void AddNameFor(BookUI _b)
    {
        System.Type _t = _b.GetType();
        if (typeof(IHasNameBook).IsAssignableFrom(_t))
        {
            IHasNameBook _nameUI = _b as IHasNameBook;

            string content = retriveName();
            getNameTimes++;
            string content_change_line = content.AddNewLine();// this will increase word break

            _nameUI.SetName(content_change_line);
        }
    }
    /// <summary>
    /// With three names, the fourth and every later call return names[0].
    /// </summary>
    string retriveName()
    {
        if (getNameTimes >= 0 && getNameTimes < names.Length)
        {
            return names[getNameTimes];
        }
        else if (names != null && names.Length != 0)
        {
            return names[0];
        }

        return string.Empty;
    }
    string retriveTitle()
    {
        if (getTitleTimes>=0 && getTitleTimes < titles.Length)
        {
            return titles[getTitleTimes];
        }
        else if(titles!=null&& titles.Length!=0)
        {
            return titles[0];
        }
        return string.Empty;
    }
    public void AddTitleFor(BookUI _b)
    {
      

        System.Type _t = _b.GetType();
        if (typeof(IHasTitleBook).IsAssignableFrom(_t))
        {
            IHasTitleBook _Title = _b as IHasTitleBook;

           string content_change_line= retriveTitle().AddNewLine();

           _Title.SetTitle(content_change_line);
           getTitleTimes++;
        }
    }
}
