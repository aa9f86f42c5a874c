namespace SortBook
{
    /// <summary>The kind of book a level lays on the shelf; each kind has its own data builder and book prefab.</summary>
    public enum BookModel
    {
        xiaoShuo,
        waiWen,
        wenXian,
        xieZhen,
        lianHuanHua,
        diTu,
        ziDian,
        gongJu,
        manHua,
        manHuaPx,
    }
}
