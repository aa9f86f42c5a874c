/*
 * Holds the shelf for the current level: a list of books in shelf order, a matching list of grid
 * slots whose x positions come from the book widths, and the continuous run of books the player is
 * holding. Picking up a book finds the run around it. Each step left or right swaps that run with
 * the neighbouring run and rebuilds the grids. Releasing re-scores every run, pays rewards for
 * newly joined books, updates the combo and checks for the win. The methods read and write the
 * shared books and handlingGroup lists in place, so FindHandlingGroup must run before any
 * neighbour lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace SortBook
{
    public class BookCaseManager : MonoBehaviour
    {
        [SerializeField] InputField booksAmount;
        /// <summary>
        /// Raised by PickUpGroup with the run found around the touched book and with the touched
        /// book itself.
        /// </summary>
        public System.Action<List<Book>, Book> OnFindChoosedGroup;  //查找到所选组时

        public static BookCaseManager Instance;

        /// <summary>
        /// One slot per book, in the same order as books; each position.x is a slot centre, and
        /// genGrids rebuilds the list after every reorder.
        /// </summary>
        private List<Grid> grids;
        public List<Grid> Grids
        {
            get
            {
                return grids;
            }
        }
        List<Book> books;
        public List<Book> Books
        {
            get
            {
                return books;
            }
        }
        /// <summary>
        /// The run currently held; FindHandlingGroup replaces it, and the Switch calls use it as A.
        /// </summary>
        List<Book> handlingGroup;
        public List<Book> HandlingGroup
        {
            get
            {
                return handlingGroup;
            }
        }
        /// <summary>
        /// Set by the Switch methods to the index of the far end of the neighbour run, read before
        /// the swap.
        /// </summary>
        public int CurInsertIndex;  //用于判半区，当前插入位置
        private readonly float startPos = 0;

        /// <summary>
        /// First book of the first neighbour run passed during a hold; Release clears it.
        /// </summary>
        public Book curReadyMovingInCase = null;
        [SerializeField] private Texture2D tmp;
        [SerializeField] private JigsawBookUI jigsawBookUI;

        internal void ClearBooks()
        {
            books = null;
            BooksUIManager.Instance.ClearBooks();
        }

        private void Awake()
        {
            Instance = this;
        }

        public void GenBooks()
        {
            initCurLvBookData();
            BooksUIManager.Instance.GenBooks();
        }
        private void initCurLvBookData()
        {
            int day = SaveData.playerData.CurDay;

            List<Book> levelBooks = null;
            Mathf.Clamp(day % (LevelEntities.Instance.BigLevels.Count + 1), 1, LevelEntities.Instance.BigLevels.Count);
            // The level's book list comes from Context and is shuffled once before the fix-up pass
            // below.
            levelBooks = Context.GetCurLevelBooksData();
            levelBooks.Shuffle();

            books = levelBooks;  //为书架赋值 书籍数据
            int length = levelBooks.Count;  //书架书籍数据长度
            //洗牌直到不会连续出现
            for (int i = 0, m = length; i < m; i++)
            {
                // While the book at position i still continues into its right neighbour, it is
                // swapped with successive later positions, wrapping with % m, until it no longer
                // does. The last position is skipped. Example: with m = 4 and i = 1, the swaps use
                // positions 2, 3 and then 0.
                int first = i;
                int second = i + 1;
                if (second >= m)
                {
                    break;
                }
                while (books[first].IfContinuousRight())
                {
                    second = second % m;
                    books.Swap(second, first);
                    second = second + 1;
                }
            }

            // Slot positions are built only after the order is final.
            genGrids(levelBooks);
        }

        /// <summary>
        /// Lays the slots left to right, each centre at the running edge plus half the width, then
        /// shifts every slot by half the total so the shelf is centred on x = 0. Widths 1, 2, 1
        /// give centres 0.5, 2, 3.5 and a total of 4, so the final centres are -1.5, 0, 1.5. Widths
        /// are read from the books field; t supplies only the count.
        /// </summary>
        private void genGrids(List<Book> t)
        {
            this.grids = new List<Grid>();

            int length = t.Count;
            float lastTimeWidth = 0f;
            for (int i = 0; i < length; i++)
            {
                float width = books[i].bookWidth;
                grids.Add(new Grid() { position = new Vector3(lastTimeWidth + width / 2, 0, 0), Width = width });
                lastTimeWidth += width;
            }

            int gLength = grids.Count;
            for (int i = 0; i < gLength; i++)
            {
                grids[i].position.x -= lastTimeWidth / 2;
            }
        }

        /// <summary>
        /// The order matters: CheckContinuous refreshes the GroupCount values that
        /// CheckIfNewItemAddInGroup sums, and the win check then runs on the settled shelf.
        /// </summary>
        internal void Release()
        {
            curReadyMovingInCase = null;
            CheckContinuous();
            CheckIfNewItemAddInGroup();
            CheckIfWin();
        }

        /// <summary>
        /// Scans left to right, counting consecutive continuous links in joins. When a run breaks,
        /// its first book (index - joins) gets GroupCount = joins + 1, a UI mark and rewards.
        /// Example: for A1 A2 A3 B1, joins reaches 2 and the break at index 2 sets
        /// books[0].GroupCount = 3.
        /// </summary>
        int CheckContinuous()
        {
            int joins = 0;
            int index = 0;
            while (books[index].Right() != null)
            {
                if (books[index].IfContinuousRight())
                {
                    joins++;
                    index++;
                    // A run that reaches the last index has no later break to settle it, so it is
                    // settled here.
                    if (index == books.Count - 1)
                    {
                        if (joins > 0)  //到达最右侧索引且含有连续（之前的逻辑需要遇到断开后连续结算，此处处理最右侧）
                        {
                            books[index - joins].GroupCount = joins + 1;
                            BooksUIManager.Instance.GetBookUI(books[index - joins]).SetMark(joins + 1);
                            checkGiveCombineRwd(index - joins, joins + 1);
                        }
                    }
                }
                else
                {
                    if (joins > 0)
                    {
                        books[index - joins].GroupCount = joins + 1;
                        BooksUIManager.Instance.GetBookUI(books[index - joins]).SetMark(joins + 1);
                        checkGiveCombineRwd(index - joins, joins + 1);
                    }
                    index++;
                    joins = 0;
                }
            }

            // Returns the join count of the run in progress when the scan stops; Release does not
            // use it.
            return joins;
        }

        /// <summary>
        ///  给连接奖品
        /// </summary>
        private void checkGiveCombineRwd(int startIndex, int count)
        {
            // Books already marked combined are skipped, so re-forming a run pays only the books
            // that join it for the first time.
            for (int i = startIndex; i < startIndex + count; i++)
            {
                if (!books[i].IfCombined())
                {
                    books[i].SetCombined();
                    int amount = Context.NewCombineRwd();
                    Context.CombineMoney += amount;
                    BooksUIManager.Instance.GetBookUI(books[i]).ShowMoneyEffect(amount);
                }
            }
        }

        /// <summary>
        /// Sums GroupCount over the whole shelf and compares the total with the one from the
        /// previous release. Any change, up or down, adds to the combo; no change clears it.
        /// Example: 5 before and 7 now adds one combo step.
        /// </summary>
        private void CheckIfNewItemAddInGroup()
        {
            int amount = 0;
            int length = books.Count;
            for (int i = 0; i < length; i++)
            {
                amount += books[i].GroupCount;
            }
            if (latestGroupAmount == amount)
            {
                ComboEffectCtr.Instance.ClearCombo();
            }
            else
            {
                ComboEffectCtr.Instance.AddCombo();
            }
            latestGroupAmount = amount;
        }

        private void Update()
        {
            // Pressing E jumps straight to the end-animation state.
            if (Input.GetKeyDown(KeyCode.E))
            {
                GameMainLoop.Instance.ChangeToState(new GameEndAnimState());
            }
        }

        /// <summary>
        /// Moves the held run one step left by trading places with the run on its left, then
        /// rebuilds the grids. Both neighbour runs are read before the swap, so choosedToRight is
        /// the run that ends up beside the moved neighbour.
        /// </summary>
        public List<Book> GetNeastGroupOnLeft()
        {
            List<Book> nearest = GetNearestGroupOnTheLeft();
            List<Book> choosedToRight = GetNearestGroupOnTheRight();
            if (nearest.Count > 0)
            {
                this.Switch2Left(books, handlingGroup, nearest);

                genGrids(books); //重新计算

                // After the swap, nearest[0] is the rightmost book of the moved run and sits next
                // to the former right neighbour run. A new link needs the same series, Number and
                // Group, an ID exactly one higher on the right, and Reversed == 1 on both books.
                Book b = nearest[0].Right(); //neareset 在起始索引，nearest右侧为选区
                if (b != null && b.m_bookSeries == nearest[0].m_bookSeries && b.Number == nearest[0].Number &&
                     b.Group == nearest[0].Group && b.ID - nearest[0].ID == 1 && b.Reversed == 1 && nearest[0].Reversed == 1)
                {
                    //底层原先的连续数据难以附带，直接重新开
                    Debug.Log("<color=green>when moving combine a new group</color>");
                    // The new group starts at the leftmost book of nearest and spans the moved run
                    // plus the run to its right.
                    Book splitUp = nearest[nearest.Count - 1];
                    checkGiveCombineRwd(splitUp.IndexOf(), nearest.Count + choosedToRight.Count);
                    BooksUIManager.Instance.GetBookUI(splitUp)
                            .SetMark(nearest.Count + choosedToRight.Count);
                }
            }
            // Only the first neighbour passed during one hold is kept, until Release clears it.
            if (curReadyMovingInCase == null)
            {
                curReadyMovingInCase = nearest[0];
            }
            return nearest;
        }

        /// <summary>
        /// Mirror of the left move. After Switch2Right, nearest[0] is the leftmost book of the
        /// moved run, and the link is tested against the book now on its left. The new group then
        /// starts at the leftmost book of the left run.
        /// </summary>
        public List<Book> GetNeastGroupOnRight()
        {
            List<Book> nearest = GetNearestGroupOnTheRight();
            List<Book> choosedToLeft = GetNearestGroupOnTheLeft();
            if (nearest.Count > 0)
            {
                this.Switch2Right(books, handlingGroup, nearest);

                genGrids(books); //重新计算

                Book b = nearest[0].Left();
                if (b != null && nearest[0].m_bookSeries == b.m_bookSeries && nearest[0].Number == b.Number &&
                     nearest[0].Group == b.Group && nearest[0].ID - b.ID == 1 && b.Reversed == 1 && nearest[0].Reversed == 1)
                {
                    //底层原先的连续数据难以附带，直接重新开
                    Debug.Log("<color=green>when moving combine a new group</color>");
                    Book splitUp = choosedToLeft[choosedToLeft.Count - 1];
                    checkGiveCombineRwd(splitUp.IndexOf(), nearest.Count + choosedToLeft.Count);
                    BooksUIManager.Instance.GetBookUI(splitUp)
                            .SetMark(nearest.Count + choosedToLeft.Count);
                }
            }

            if (curReadyMovingInCase == null)
            {
                curReadyMovingInCase = nearest[0];
            }
            return nearest;
        }

        public void PickUpGroup(int index)
        {
            Book choosed = books[index];
            List<Book> handlingList = FindHandlingGroup(index);
            OnFindChoosedGroup?.Invoke(handlingList, choosed);
        }

        /// <summary>
        /// Walks left from the touched index to the start of its run, then collects rightwards, so
        /// the list is in shelf order whichever book was touched. Example: touching A2 in A1 A2 A3
        /// gives [A1, A2, A3].
        /// </summary>
        private List<Book> FindHandlingGroup(int choosingIndex)
        {
            handlingGroup = new List<Book>();
            int leftIndex = choosingIndex;
            lookForLeftStartIndex(ref leftIndex);  //取得最左侧起始索引

            Book firstBook = books[leftIndex];  //拿到左侧起始数据
            handlingGroup.Add(firstBook);

            lookForRight(leftIndex, handlingGroup);  //该右侧起始索引开始向后遍历

            return handlingGroup;
        }

        /// <summary>
        /// Returns the farthest book of the left neighbour run, because that list grows away from
        /// the held run. With no neighbour the index is -1, the access throws, and null is
        /// returned.
        /// </summary>
        internal Book GetPickUpTheLeftBook()
        {
            List<Book> nearest = GetNearestGroupOnTheLeft();
            int amount = nearest.Count;
            try
            {
                return nearest[amount - 1];
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same for the right side: the last list entry is the rightmost book of the right
        /// neighbour run, or null when there is none.
        /// </summary>
        internal Book GetPickUpTheRightBook()
        {
            List<Book> nearest = GetNearestGroupOnTheRight();
            int amount = nearest.Count;
            try
            {
                return nearest[amount - 1];
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 如果是切换位置出反方向再入 列表内的内容r 将会智能合并而不是切换位置
        /// </summary>
        public void Switch2Left<T>(List<T> Source, List<T> A, List<T> B)
        {
            int sourceCount = Source.Count;
            int countA = A.Count;
            int indexFirstA = Source.IndexOf(A[0]);
            int indexLastA = Source.IndexOf(A[countA - 1]);
            int countB = B.Count;
            int indexFirstB = Source.IndexOf(B[0]);
            int indexLastB = Source.IndexOf(B[countB - 1]);

            // Example: Source [P, Q, R, S], A = [R, S] and B = [Q, P] (B is built nearest first).
            // indexLastB = 0, so A is written to 0 and 1, then B reversed to 2 and 3, giving [R,
            // S, P, Q]. A and B must be adjacent with B on the left, so the countA + countB slots
            // written from indexLastB are exactly the slots they held.
            CurInsertIndex = indexLastB;

            //相互切换
            int t = indexLastB;

            for (int j = 0; j < countA; j++)
            {
                Source[t] = A[j];
                t++;
            }
            int start0 = t;
            for (int i = 0; i < countB; i++)
            {
                Source[start0] = B[countB - 1 - i];
                start0++;

            }
        }

        /// <summary>
        /// 如果是切换位置出反方向再入 列表内的内容将会智能合并而不是切换位置
        /// </summary>
        public void Switch2Right<T>(List<T> Source, List<T> A, List<T> B)
        {
            int sourceCount = Source.Count;
            int countA = A.Count;
            int indexFirstA = Source.IndexOf(A[0]);
            int indexLastA = Source.IndexOf(A[countA - 1]);
            int countB = B.Count;
            int indexFirstB = Source.IndexOf(B[0]);
            int indexLastB = Source.IndexOf(B[countB - 1]);

            // Works from the right end down. Example: Source [R, S, P, Q], A = [R, S] and B = [P,
            // Q]. indexLastB = 3, so S lands at 3 and R at 2, then Q at 1 and P at 0, giving [P,
            // Q, R, S].
            CurInsertIndex = indexLastB;

            //相互切换
            int t = indexLastB;
            for (int j = 0; j < countA; j++)
            {
                Source[t] = A[countA - 1 - j];
                t--;
            }
            int start0 = t;
            for (int i = 0; i < countB; i++)
            {
                Source[start0] = B[countB - 1 - i];
                start0--;

            }
        }



        /// <summary>
        /// 从数据末端向该点寻找左侧所有最终索引,返回小索引
        /// </summary>
        /// <param name="choose">将该值传递回去作为索引返回，同时应作为递归输入参数传入下一级</param>
        private void lookForLeftStartIndex(ref int choose)
        {
            // Recurses leftward while the current book continues into its left neighbour, so
            // choose ends on the first book of the run. Each position is re-read with
            // books.IndexOf, so books must hold each book only once.
            if (choose < 0)
            {
                return;
            }

            Book current = books[choose];  //获得该点数据
            Book left = current.Left();
            if (left != null && current.IfContinuousLeft())  //左侧存在，且可以继续遍历
            {
                choose = books.IndexOf(left);  //确定小索引即获得上一级数据，此索引应在左侧

                lookForLeftStartIndex(ref choose);
            }
        }

        /// <summary>
        /// 从该点向左侧寻找所有相同可以连续的对象
        /// </summary>
        private void lookForLeft(int choosingIndex, List<Book> _list)
        {
            if (choosingIndex < 0)
            {
                return;
            }

            // Appends left neighbours nearest first, so the list ends on the farthest book. The
            // book at choosingIndex itself is not added.
            Book current = books[choosingIndex];  //获得该点数据
            Book left = current.Left();
            if (left != null && current.IfContinuousLeft())  //左侧存在，且可以继续遍历
            {
                Book next = left;
                _list.Add(next);  //确定可连续值（即满足实际游戏条件）

                lookForLeft(next.IndexOf(), _list);  //确定小索引即获得上一级数据，然后递归
            }
        }

        /// <summary>
        /// Appends each right neighbour while the current book continues into it. The book at
        /// choosingIndex is not added, so callers add it first.
        /// </summary>
        private void lookForRight(int choosingIndex, List<Book> _list)
        {
            if (choosingIndex >= books.Count)
            {
                return;
            }

            Book current = books[choosingIndex];
            Book right = current.Right();
            if (right != null && current.IfContinuousRight())
            {
                Book next = right;

                _list.Add(next);

                lookForRight(next.IndexOf(), _list);
            }
        }


        private List<Book> GetNearestGroupOnTheLeft()
        {
            List<Book> l = new List<Book>();
            // handlingGroup must already hold at least one book. A held run that starts at index 0
            // gives nearestIndex -1, so nothing is added, lookForLeft returns at once, and the
            // list is empty.
            int newHandlindSelectedFirstIndex = books.IndexOf(handlingGroup[0]);  //检测新的handling对象的第一个数据位置
            int nearestIndex = newHandlindSelectedFirstIndex - 1;
            if (nearestIndex >= 0)
            {
                l.Add(books[nearestIndex]);
            }
            lookForLeft(nearestIndex, l);

            return l;
        }
        private List<Book> GetNearestGroupOnTheRight()
        {
            List<Book> l = new List<Book>();
            int lastInGroup = handlingGroup.Count - 1;
            int newHandlindSelectedLastIndex = books.IndexOf(handlingGroup[lastInGroup]);  //检测新的handling对象的最后一个数据位置
            // Same at the right end: past the last index the list stays empty and lookForRight
            // returns at once.
            int nearestIndex = newHandlindSelectedLastIndex + 1;
            if (nearestIndex < books.Count)
            {
                l.Add(books[nearestIndex]);
            }

            lookForRight(nearestIndex, l);


            return l;
        }

        /// <summary>
        /// GroupCount total from the previous release, compared by CheckIfNewItemAddInGroup.
        /// </summary>
        private int latestGroupAmount = 0;

        private void CheckIfWin()
        {
            int index = 0;
            int normalBookCount = 0;
            // Counts books reporting IfNotContinuous, up to but not including the first book
            // without a right neighbour.
            for (; books[index].Right() != null; index++)
            {
                if (books[index].IfNotContinuous())
                {
                    normalBookCount++;
                }
            }

            int uncontinuousNumbers = LevelManager.Instance.GetPairs();
            // Counts below 1 are raised to 1, and jigsaw shelves are then forced to 1, so they
            // need zero such books. Example: GetPairs returning 3 ends the level when exactly 2
            // books report IfNotContinuous.
            uncontinuousNumbers = Mathf.Clamp(uncontinuousNumbers, 1, uncontinuousNumbers);
            if (books[0].bookObj.GetType() == typeof(JigsawBookUI))
            {
                uncontinuousNumbers = 1;
            }

            if (normalBookCount == uncontinuousNumbers - 1)
            {
                GameMainLoop.Instance.ChangeToState(new GameEndAnimState());
            }
        }

        public void PassGame()
        {
            // Day 1, level 1 sends the first-level tutorial event before progress is saved.
            if (SaveData.playerData.CurDay == 1 && SaveData.playerData.CurDayLevel == 1)
            {
                EventPush.PushEvent("tutorial_step_pass_first_level");
            }
            SaveData.PassCurDayLevel();
        }

        /// <summary>
        /// Makes minStep - 1 swaps. The first picks a random book; each later swap follows that
        /// same book to its current index. Its index is removed from the candidates, so it is
        /// always swapped with a different index. A minStep of 1 or less leaves the order
        /// unchanged.
        /// </summary>
        private void Shuffle(int minStep)
        {
            Book choosed = null;
            for (int i = 0; i < minStep - 1; i++)
            {
                int amount = books.Count;
                List<int> remainingChoosesingNumbers = Enumerable.Range(0, amount).ToList();
                int choosedIndex;
                if (choosed == null)
                {
                    choosedIndex = UnityEngine.Random.Range(0, amount);
                }
                else
                {
                    choosedIndex = books.Find((x) => x == choosed).IndexOf();
                }
                choosed = books[choosedIndex];
                remainingChoosesingNumbers.RemoveAt(choosedIndex);

                int randomIndexOfReaminingListsIndex = UnityEngine.Random.Range(0, remainingChoosesingNumbers.Count);
                int randomNumberInRemainingList = remainingChoosesingNumbers[randomIndexOfReaminingListsIndex];
                books.Swap(choosedIndex, randomNumberInRemainingList);
            }
        }
    }
}
