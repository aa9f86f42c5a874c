/*
 * Book view that labels its spine with the book's order number, except for the manHua series,
 * which gets an empty label.
 */
using UnityEngine;
using TMPro;
using SortBook;

public class OrderBookUI : BookUI
{
    [SerializeField] private TextMeshPro name_ID;

    /// <summary>
    /// Twenty numeral labels; ID 0 maps to the first entry, so the hanzi case covers IDs 0 through
    /// 19.
    /// </summary>
    public string[] hanzi = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十", };
    public override void Init(Book _data, Grid grid)
    {
        base.Init(_data, grid);

        if (_data.m_bookSeries != BookModel.manHua)
        {
            NumberType _type = _data.uiInfo.GetNumberType(_data.m_bookSeries);
            switch (_type)
            {
                case NumberType.Integer:
                    // IDs are zero-based, so ID 0 shows "1".
                    name_ID.text = string.Format("{0}", _data.ID + 1);
                    break;
                case NumberType.hanzi:
                    name_ID.text = string.Format("{0}", hanzi[_data.ID]);
                    break;
                default:
                    break;
            }
        }
        else
        {
            name_ID.text = "";
        }
    }
}
