/*
 * Checks three rule helpers on their own, without booting the game: the difficulty Context gives
 * for a book model and amount, the rich-text and colour string extensions, and the order in which
 * MapBookUIData hands out atlas icons.
 */
using UnityEngine;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>A level's difficulty, which the combine reward is multiplied by.</summary>
    public class DifficultyTests
    {
        [Theory]
        [InlineData(BookModel.xieZhen, 0, 1)]
        [InlineData(BookModel.gongJu, 10, 2)]
        [InlineData(BookModel.manHua, 10, 2)]
        [InlineData(BookModel.xiaoShuo, 10, 3)]
        [InlineData(BookModel.manHuaPx, 5, 2)]
        [InlineData(BookModel.waiWen, 10, 3)]
        [InlineData(BookModel.ziDian, 10, 4)]
        [InlineData(BookModel.diTu, 0, 3)]
        [InlineData(BookModel.lianHuanHua, 10, 4)]
        [InlineData(BookModel.wenXian, 10, 4)]
        [InlineData(BookModel.lianHuanHua, 40, 5)]
        [InlineData(BookModel.xieZhen, -50, 0)]
        public void DifficultyDependsOnTheBookModelAndAmountClampedToZeroToFive(BookModel model, int total, int expected)
        {
            // GetDifficulty both returns the value and stores it in CurLevelDifficulty, so each
            // row checks both. For example, lianHuanHua at 10 gives 4 and at 40 stops at 5, while
            // xieZhen at -50 stops at 0.
            Assert.Equal(expected, Context.GetDifficulty(model, 0, total));
            Assert.Equal(expected, Context.CurLevelDifficulty);
        }
    }

    /// <summary>The text and colour helpers the book labels and settings use.</summary>
    public class ExtensionTests
    {
        [Fact]
        public void AddNewLineBreaksAfterEachCharacterButKeepsRichTextTagsWhole()
        {
            Assert.Equal("a\nb\n", "ab".AddNewLine());
            // A rich-text tag counts as one piece, so no line break is put inside it.
            Assert.Equal("<b>a\n</b>", "<b>a</b>".AddNewLine());
            Assert.Equal("<color=#FF0000>x\ny\n</color>", "<color=#FF0000>xy</color>".AddNewLine());
        }

        [Fact]
        public void ColorHexRoundTrip()
        {
            Color c = "FF8000".HexToColor();
            Assert.Equal("#FF8000", c.ToRGBHex());
            Assert.Equal("#00FF00", ColorExtension.ToRGBHex(new Color(0, 1, 0)));
            // Channels outside 0 to 1 are clamped before conversion, so red 2 becomes FF and green
            // -1 becomes 00.
            Assert.Equal("#FF0000", new Color(2, -1, 0).ToRGBHex());
        }
    }

    /// <summary>Atlas books hand out their icons by descending title value (the country's area).</summary>
    public class MapBookUIDataTests
    {
        [Fact]
        public void IconsGoOutInDescendingOrderOfTitleValue()
        {
            MapBookUIData data = ScriptableObject.CreateInstance<MapBookUIData>();
            Sprite a = new Sprite { name = "a" }, b = new Sprite { name = "b" }, c = new Sprite { name = "c" };
            data.titles = new[] { "30", "90", "50" };
            data.icon = new[] { a, b, c };
            // Titles are compared as numbers: 90 is largest, so index 0 gets b, then 50 gives c
            // and 30 gives a.
            Assert.Same(b, data.GetIcon(0));
            Assert.Same(c, data.GetIcon(1));
            Assert.Same(a, data.GetIcon(2));
        }
    }
}
