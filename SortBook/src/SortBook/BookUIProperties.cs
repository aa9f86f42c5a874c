/*
 * Holds each book's display data: names, titles, sprites, and for some book kinds an icon or top
 * colour. Fiction and comic info carry a NumberType, which GetNumberType picks by BookModel.
 */
using UnityEngine;

namespace SortBook
{
    public class BookUIInfo
    {
        public string uiNames;
        public string uiTitles;
        public Sprite style;
        public Sprite ceiling;
        public FictionBookInfo fictionBookInfo;
        public ComicBookInfo comicBookInfo;
        /// <summary>
        /// Reads numberType from comicBookInfo for manHuaPx and from fictionBookInfo for xiaoShuo,
        /// so that field must be set for those models; every other model gets alabo.
        /// </summary>
        public NumberType GetNumberType(BookModel _m)
        {
            if(_m == BookModel.manHuaPx)
            {
                return comicBookInfo.numberType;
            }
            else if(_m == BookModel.xiaoShuo)
            {
                return fictionBookInfo.numberType;
            }
            return NumberType.alabo;
        }
    }
    public class AlbumBookInfo : BookUIInfo
    {
        public Color topColor;
    }
    public class ToolBookInfo : BookUIInfo
    {
        public Sprite icon;
        public Color topColor;

    }
    public class MapBookInfo : BookUIInfo
    {
        public Sprite icon;
    }
    public class FictionBookInfo : BookUIInfo {
        public NumberType numberType;
    }
    public class ComicBookInfo : BookUIInfo {
        public NumberType numberType;
    }
}
