/*
 * Models a book on the shared BookCaseManager.Instance.Books list and checks whether it forms a
 * run with its shelf neighbours. Neighbours are found by list position, so every check reads the
 * current shelf order. Book needs consecutive IDs, while NoneOrderedBook needs equal Number
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SortBook
{
public class Book
    {
        //书本基础属性
        public BookModel m_bookSeries ;
        public int ID; //由序列号和组号唯一确定
        public int Number;//序列号标识不同的书
        public int Group;//组号标识连续的书（允许重复）
        public int Reversed;//反向标识 保证ID不一定唯一（允许不断反转）
        public BookUI bookObj;
        public float bookWidth;
        public string name; //书名
        public string title;//书名
        public int maxAmount;//书的最大数量
        public int GroupCount;
        //独特视觉属性
        public BookUIInfo uiInfo;
        /// <summary>
        /// Zero until SetCombined sets it to 1; only this class can set it and nothing here clears
        /// it, so a combined book stays combined.
        /// </summary>
        private int combined;
        public void SetCombined()
        {
            combined = 1;
        }
        public bool IfCombined()
        {
            return combined == 1;
        }
        /// <summary>
        /// 获取序号
        /// </summary>
        /// <returns></returns>
        public int IndexOf() {
            // Does a linear search by reference on the shelf list and returns -1 when the book is
            // not on it, which makes Left and Right return null.
            return BookCaseManager.Instance.Books.IndexOf(this);
        }

        /// <summary>
        /// 获取左边的那本书
        /// </summary>
        /// <returns></returns>
        public Book Left() {
            List<Book> books = BookCaseManager.Instance.Books;
            int index = this.IndexOf();
            // Index 0 has no left neighbour and -1 means the book is off the shelf, so both cases
            // give null.
            if(index>0 && index < books.Count)
            {
                return  books[index - 1];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 获取右边的那本书
        /// </summary>
        /// <returns></returns>
        public Book Right() { 
            List<Book> books = BookCaseManager.Instance.Books;
            int index = this.IndexOf();
            if (index >= 0 && index < books.Count - 1)
            {
                return books[index + 1];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 与右侧书可以连续
        /// </summary>
        /// <returns></returns>
        public virtual bool IfContinuousRight()
        {
            // Needs a right neighbour, because Right() is null at the shelf's end. For example,
            // IDs 4 then 5 with both Reversed at 1 and the same series and group give true, while
            // IDs 4 then 6 give false.
            bool consecutive =Right().ID - ID == 1;
            bool reversed = Right().Reversed == 1 && Reversed == 1;
            bool series = Right().m_bookSeries == m_bookSeries;
            bool group = Right().Group == Group;
            return consecutive && reversed && series&&group;
        }
        /// <summary>
        /// 与左侧的书可以连续
        /// </summary>
        /// <returns></returns>
        public virtual bool IfContinuousLeft()
        {
            bool consecutive = ID - Left().ID == 1;
            bool reversed = Left().Reversed == 1 && Reversed == 1;
            bool series = Left().m_bookSeries == m_bookSeries;
            bool group = Left().Group == Group;
            return consecutive && reversed && series && group;
        }
        /// <summary>
        /// 与右侧的书不连续或者重复
        /// </summary>
        /// <returns></returns>
        public virtual bool IfNotContinuous()
        {
            // Any one mismatch makes this true, and a Reversed product of -1 catches a 1 beside a
            // -1. Two books both at -1 with consecutive IDs fail both this check and
            // IfContinuousRight.
            return Right().ID - ID != 1 || Right().Reversed * Reversed == -1 || Right().m_bookSeries != m_bookSeries||Right().Group!=Group;
        }
        internal string Identifier()
        {
            // Joins the series value, Group, Number and ID as decimal text with no separator, so
            // series 2, Group 1, Number 3 and ID 4 give 2134.
            return $"{(int)m_bookSeries}{Group}{Number}{ID}";
        }
    }


    /// <summary>
    /// 无序书 用于书架上的书（从书架上拿下书再放回数字是有序的）
    /// </summary>
    public class NoneOrderedBook : Book
    {
        public override bool IfContinuousRight()
        {
            // Matches on equal Number instead of consecutive IDs, so books with the same number
            // count as a run. It also needs a right neighbour.
            Book right = Right();
            bool reversed = right.Reversed.Equals(1) && Reversed.Equals(1);
            bool number = right.Number == Number;
            bool series = right.m_bookSeries == m_bookSeries;
            bool group = right.Group == Group;
            return reversed && number && series && group;
        }
        public override bool IfContinuousLeft()
        {
            Book left = Left();
            bool reversed = left.Reversed.Equals(1) && Reversed.Equals(1);
            bool number = left.Number == Number;
            bool series = left.m_bookSeries == m_bookSeries;
            bool group = left.Group == Group;
            return reversed && number && series && group;
        }
        public override bool IfNotContinuous()
        {
            //书架上的书不连续：不是一个数字节点 或者 反向书反向相加小于等于0
            Book right = Right();
            // With Reversed values of 1 or -1, any pair holding a -1 breaks the run: 1 + -1 = 0
            // breaks it, while 1 + 1 = 2 does not.
            bool reversed = (right.Reversed + Reversed)<=0;
            bool number = right.Number != Number;
            bool series = right.m_bookSeries != m_bookSeries;
            bool group = right.Group != Group;
            return reversed || number || series || group;
        }
    }
    public class Grid
    {
        public Vector3 position;
        public float Width;
    }
}
